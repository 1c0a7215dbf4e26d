/*
 * Runs a queue of child states one after another. OnEnter starts the head of the queue. Update
 * then polls the head each frame, and once it reports inactive, disables and removes it and starts
 * the next child. When the queue empties, the list exits.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BRILALIN
{
    public class State_List : State_Base
    {
        public List<State_Base> Game_Flow = new List<State_Base>();

        public State_List()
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
                if (Game_Flow.Count > 0)
                {
                    // A child that finishes inside its own OnEnter is only noticed on the
                    // following frame, so each instant step costs one frame.
                    if (!Game_Flow[0].isNowActive())
                    {
                        Game_Flow[0].Disable();
                        Game_Flow.RemoveAt(0);

						if (Game_Flow.Count > 0) {
							// Each child has SetAutoModal(false) applied before it is entered, and
							// the list advances by polling rather than waiting on the child.
							Game_Flow [0].SetAutoModal (false);
                            Game_Flow[0].OnEnter();
                        }
                        else
                        {
                            OnExit();
                        }
                    }
                }
                else
                {
                    // An empty list exits on the first Update after OnEnter.
                    OnExit();
                }
            }
        }

        public override void OnEnter()
        {
            if (Game_Flow.Count > 0)
            {
				Game_Flow [0].SetAutoModal (false);
                Game_Flow[0].OnEnter();
            }

            isActive = true;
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
            return "State_List";
        }
    }
}
