/*
 * Places the shared Enemy and Monkey UI objects at fixed local positions and finishes straight
 * away. It always calls NextStatus and destroys itself, whatever the auto-next flag says.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_HitInit : State_Base
    {

        public State_HitInit()
        {

        }

        public override void OnEnter()
        {
            isActive = true;

            FightResourceManager.Instance.GetUIGameObject(UIObjList.Enemy).transform.localPosition = new Vector3(-15.0f, 25.0f, 0.0f);
            FightResourceManager.Instance.GetUIGameObject(UIObjList.Monkey).transform.localPosition = new Vector3(250.0f, 25.0f, 0.0f);

            // The state is active only for the length of this call, so anything polling it sees it
            // finished on its next check.
            OnExit();
        }
        
        public override void OnExit()
        {
            isActive = false;

            NextStatus();
            DestroyImmediate(this);
        }

        public override string WhatStateYouAre()
        {
            return "State_HitInit";
        }
    }
}
