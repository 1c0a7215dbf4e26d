/*
 * Plays one fight sound effect through FightGameFlow and finishes in the same call. It always
 * calls NextStatus and destroys itself, whatever the auto-next flag is set to.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_Sound : State_Base
    {

        public enum eSoundKind
        {
            FightIn,
            Ice,
            Fire,
            SpeiderPosison,
            Normal,
            LoseS,
            LoseP,
            LoseD,
            LoseT,
            LoseM,
            Wind,
            EnemyHit,
            MonkeyHit,
            ThreeWind,
            Stick,
            MonkeyMad,
            MonkeyMadRewind,
			MonkeyScratch,
			MonkeyScratchVoice,
            Total
        }
        /// <summary>
        /// The kind is passed to PlaySound unchanged. Which clip plays is decided there.
        /// </summary>
        eSoundKind m_Sound;

        public State_Sound()
        {

        }

        public void SetInitialData(eSoundKind kind)
        {
            m_Sound = kind;
        }

        void Start()
        {

        }

        void Update()
        {

        }

        public override void OnEnter()
        {
            FightGameFlow.Instance().PlaySound(m_Sound);

            // isActive is set and cleared within OnEnter, so a list or group polling this state
            // sees it finished on its next check.
            isActive = true;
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
            return "State_Sound";
        }
    }
}
