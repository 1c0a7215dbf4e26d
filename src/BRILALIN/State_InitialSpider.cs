/*
 * Prepares the shared Poison object and resets the monkey's tint to white in one step. The poison
 * is placed at (-180, 19), made fully opaque and shrunk to a hundredth of its size. The state then
 * exits at once, hands on only when the auto-next flag is set, and destroys itself.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_InitialSpider : State_Base
    {
        public State_InitialSpider()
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
            FightResourceManager.Instance.GetUIGameObject(UIObjList.Monkey).GetComponent<UITexture>().color = Color.white;

            GameObject ob = FightResourceManager.Instance.GetUIGameObject(UIObjList.Poison);
            ob.transform.localPosition = new Vector3(-180.0f, 19.0f, 0.0f);
            ob.GetComponent<UISprite>().alpha = 1.0f;
            // The object is not hidden here, so the near-zero scale is what keeps it from showing
            // at full size.
            ob.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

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
