/*
 * Runs a set of child states at the same time. OnEnter starts every child with auto-modal turned
 * off. Update checks each frame whether any child still reports active, and once none does, the
 * group exits. Exit always calls NextStatus and destroys the component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BRILALIN
{
    public class State_Multi : State_Base
    {
        public List<State_Base> Game_Flow = new List<State_Base>();

        public State_Multi()
        {

        }

        void Start()
        {

        }

        public void AddState(State_Base newState)
        {
            Game_Flow.Add(newState);
        }

        void Update()
        {

            if (isActive)
            {
                bool finfish = true;
                // An empty list counts as finished, so the group exits on its first Update.
                for (int i = 0; i < Game_Flow.Count; ++i)
                {
                    if (Game_Flow[i].isNowActive())
                    {
                        finfish = false;
                    }
                }

                if (finfish)
                {
					if (Game_Flow.Count == 7) {
						Debug.Log ("Clear StickMore");
					}

                    OnExit();
                }

            }
        }

        public override void OnEnter()
        {
            // Children are entered in list order within a single frame. Instant children finish
            // during this loop.
            for (int i = 0; i < Game_Flow.Count; ++i)
            {
                DebugConsole.Log("Multi:" + Game_Flow[i].WhatStateYouAre());
                Game_Flow[i].SetAutoModal(false);
                Game_Flow[i].OnEnter();
            }

            isActive = true;
        }

        public override void OnExit()
        {
            isActive = false;

            NextStatus(); // Multi need have next modal.
            DestroyImmediate(this);
        }

        public override string WhatStateYouAre()
        {
            return "State_Multi";
        }
    }
}
