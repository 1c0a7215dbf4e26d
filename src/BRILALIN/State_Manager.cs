/*
 * A MonoBehaviour that holds the ordered queue of states. AddState appends a state, and NewGame
 * enters the head and marks the manager as working. Each call to NextState retires the head and
 * enters the state behind it, clearing the working flag once the queue runs out. ClearAllGameFlow
 * disables and drops every queued state without entering any.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BRILALIN
{
    public class State_Manager : MonoBehaviour
    {
        bool m_Work = false;
        public List<State_Base> Game_Flow = new List<State_Base>();
        
        public State_Base GetCommand;

        public bool IsPlay()
        {
            return m_Work;
        }

        public void NextState()
        {

            // Calling this on an empty queue only logs a message and changes nothing.
            if (Game_Flow.Count <= 0)
            {
                Debug.Log("Game_Flow <=0");
                return;
            }
            // The old head is disabled before it is removed. The new head is enabled before its
            // OnEnter runs.
            Game_Flow[0].Disable();

            Game_Flow.RemoveAt(0);

            if (Game_Flow.Count > 0)
            {
                AddText(Game_Flow[0].WhatStateYouAre());
                Game_Flow[0].Enable();
                Game_Flow[0].OnEnter();
            }
            else
            {
                // NO Work .
                m_Work = false;
            }
        }

        public void AddText(string str)
        {
        }

        public void NewGame()
        {
            // Unlike NextState, NewGame does not call Enable on the first state. An empty queue
            // leaves m_Work false.
            if (Game_Flow.Count > 0)
            {
                m_Work = true;
                AddText(Game_Flow[0].WhatStateYouAre());
                Game_Flow[0].OnEnter();
            }
        }

        public void AddState(State_Base newState)
        {
            Game_Flow.Add(newState);
        }

        public void ClearAllGameFlow()
        {
            while (Game_Flow.Count > 0)
            {
                Game_Flow[0].Disable();
                Game_Flow.RemoveAt(0);
            }
            m_Work = false;
        }
    }
}
