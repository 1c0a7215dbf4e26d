/*
 * Shows one object and exits in the same call. If m_TargetObject is set, it just activates that
 * object. Otherwise it works on the shared fight objects: for one of the four enemies it loads the
 * matching enemy texture and flash sprite. It then activates the enemy, the monkey or the VS
 * object, as m_ObjectName says. OnExit hands on only when the auto-next flag is set, then destroys
 * the component.
 */
using UnityEngine;

namespace BRILALIN
{
    public class State_OpenGameObject : State_Base
    {
        /// <summary>
        /// The numeric values are explicit and out of declaration order, so casting an int maps by
        /// value. For example, 2 is Dragon, not Spider.
        /// </summary>
        public enum ObjectName
        {
            ThreeEye = 1,
            Spider = 4,
            Princess = 3,
            Dragon = 2,
            Monkey = 0,
            VS = -1,
        }

        public ObjectName m_ObjectName;

        public GameObject m_TargetObject;

        public State_OpenGameObject()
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
            

            if (m_TargetObject != null)
            {
                m_TargetObject.SetActive(true);
            }
            else
            {
                // The enemy and its flash are looked up even for Monkey and VS, so both objects
                // must exist for any name or the next lines throw.
                GameObject enemy = FightResourceManager.Instance.GetUIGameObject(UIObjList.Enemy);
                UISprite flash = FightResourceManager.Instance.GetUIGameObject(UIObjList.EnemyFlash).GetComponent<UISprite>();

                UITexture text = enemy.GetComponent<UITexture>();
                // Resources.Load returns null for a missing name, and the as cast gives null for
                // something that is not a texture. Either case leaves the enemy with no texture.
                // VS has no case here and changes nothing.
                switch (m_ObjectName)
                {
                    case ObjectName.Dragon: text.mainTexture = Resources.Load("BRILALIN_people_04") as Texture2D;
                        flash.spriteName = "people_04c";

                        break;
                    case ObjectName.Princess: text.mainTexture = Resources.Load("BRILALIN_people_05") as Texture2D;
                        flash.spriteName = "people_05c";

                        break;
                    case ObjectName.Spider: text.mainTexture = Resources.Load("BRILALIN_people_03") as Texture2D;
                        flash.spriteName = "people_03c";

                        break;
                    case ObjectName.ThreeEye: text.mainTexture = Resources.Load("BRILALIN_people_02") as Texture2D;
                        flash.spriteName = "people_02c";

                        break;
                    case ObjectName.Monkey:
                        break;
                }

                // The texture and sprite are set before the enemy is activated, so it appears
                // already dressed.
                switch (m_ObjectName)
                {
                    case ObjectName.ThreeEye:
                    case ObjectName.Dragon:
                    case ObjectName.Princess:
                    case ObjectName.Spider:
                    enemy.SetActive(true);
                        break;
                    case ObjectName.Monkey: FightResourceManager.Instance.GetUIGameObject(UIObjList.Monkey).SetActive(true);
                        break;
                    case ObjectName.VS: FightResourceManager.Instance.GetUIGameObject(UIObjList.VS).SetActive(true);
                        break;
                }
                
            }

            // isActive is never set to true here, so the state is inactive from the start and
            // OnExit runs straight away.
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
            return "State_OpenGameObject";
        }
    }
}
