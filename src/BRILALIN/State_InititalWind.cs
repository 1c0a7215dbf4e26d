/*
 * Resets the shared Wind object in one step: it is hidden, moved to (-200, 0), given an alpha of
 * 0.1 and doubled in scale. The state then exits at once, hands on only when the auto-next flag is
 * set, and destroys itself.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_InititalWind : State_Base
    {
        public State_InititalWind()
        {
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public override void OnEnter()
        {
            GameObject ob = FightResourceManager.Instance.GetUIGameObject(UIObjList.Wind);
            // These values are set while the object is hidden, so whichever later step activates
            // it shows it with them.
            ob.SetActive(false);
            ob.transform.localPosition = new Vector3(-200.0f, 0.0f, 0.0f);
            ob.GetComponent<UISprite>().alpha = 0.1f;
            ob.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);

            enabled = true;

            isActive = true;
            OnExit();
        }

        public override void OnExit()
        {
            isActive = false;

            if (bAutoNextModal) // 提供自動下一程序的方法,但需要設定。
                NextStatus();
            
            DestroyImmediate(this);
        }

        public override string WhatStateYouAre()
        {
            return "State_Initial";
        }
    }
}
