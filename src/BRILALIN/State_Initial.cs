/*
 * Returns the fight's shared Monkey, Enemy and VS objects to their starting look in one step. The
 * monkey's tint goes back to white, the enemy moves to x -152 and the monkey to x 386, and all
 * three are hidden. The state then exits at once, hands on only when the auto-next flag is set,
 * and destroys itself.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_Initial : State_Base
    {
        public State_Initial()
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
            GameObject mk = FightResourceManager.Instance.GetUIGameObject(UIObjList.Monkey);
            GameObject en = FightResourceManager.Instance.GetUIGameObject(UIObjList.Enemy);

            // The monkey object must carry a UITexture, or this line throws.
            mk.GetComponent<UITexture>().color = Color.white;

            en.transform.localPosition = new Vector3(-152.0f, 25.0f, 0.0f);
            mk.transform.localPosition = new Vector3(386.0f, 25.0f, 0.0f);

            en.SetActive(false);
            mk.SetActive(false);

            FightResourceManager.Instance.GetUIGameObject(UIObjList.VS).SetActive(false);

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
