/*
 * Gathers the fight scene's UI objects into a table indexed by UIObjList and reports when every
 * one is present. Update runs a per-frame state machine: one idle frame, then a pass that resolves
 * each empty slot by walking a slash path under "UI Root" and hides what it finds, then a check
 * that either finishes or returns to searching. The work state is static and shared, so Instance
 * returns null and IsFinish false until every slot is filled.
 */
using UnityEngine;

namespace BRILALIN
{
    public class FightResourceManager : MonoBehaviour
    {
        private GameObject m_UI;

        private static FightResourceManager m_Instance;

        private enum WorkStatus {
            Initial,
            GetGameObject,
            WaitGameObject,
            Finish
        }

        /// <summary>
        /// Entry order is the lookup index, so it must match the numbering of UIObjList;
        /// UIGameObjectList has one slot per entry of UIObjList (Total).
        /// </summary>
        private string[] UIObjectNameList = {
            "65_Fight/Right",
            "65_Fight/Right/Fire",
            "65_Fight/Right/IcePanel",
            "65_Fight/Left",
            "65_Fight/Left/Star1",
            "65_Fight/Left/Star2",
            "65_Fight/Left/Star3",
            "65_Fight/Left/Star4",
            "65_Fight/Left/Star5",
            "65_Fight/Left/Star6",
            "65_Fight/Right/Star1",
            "65_Fight/Right/Star2",
            "65_Fight/Right/Star3",
            "65_Fight/Right/Star4",
            "65_Fight/Right/Star5",
            "65_Fight/Right/Star6",
            "65_Fight/Right/Star7",
            "65_Fight/VS",
            "65_Fight/StickPanel",
            "65_Fight/Poison",
            "65_Fight",
            "65_Fight/Wind",
            "65_Fight/Left/Rift",
            "65_Fight/Right/Rift",
            "65_Fight/MonkeyCollision",
            "65_Fight/EnemyCollision",
            "65_Fight/Right/ThreePanel",
            "65_Fight/Left/Flash",
            "65_Fight/Right/Flash",
            "65_Fight/WinPanel",
            "65_Fight/Right/MadMonkey",
            "65_Fight/Left/Scratch/Scratch1",
            "65_Fight/Left/Scratch/Scratch2",
            "65_Fight/Normal1",
            "65_Fight/Normal2",
            "65_Fight/Normal3",
            "65_Fight/Normal4",
            "65_Fight/Normal5",
            "65_Fight/Normal6",
            "65_Fight/Normal7",
            "65_Fight/EffectNormal1",
            "65_Fight/EffectNormal2",
            "65_Fight/EffectNormal3",
            "65_Fight/EffectNormal4",
            "65_Fight/EffectNormal5",
            "65_Fight/EffectNormal6"
        };
        /// <summary>
        /// Filled lazily by Update; a null slot means that object has not been found yet, and
        /// GetUIGameObject returns that null as is.
        /// </summary>
        private GameObject[] UIGameObjectList = new GameObject[(int)UIObjList.Total];

        /// <summary>
        /// Static, so every instance shares it and it outlives a scene until Awake resets it.
        /// </summary>
        private static WorkStatus m_WorkStatus = WorkStatus.Initial;

        public static FightResourceManager Instance {
            get {
                // Returns null while loading is in progress, even if a cached instance exists, so
                // callers must null-check or poll IsFinish first.
                if (m_WorkStatus != WorkStatus.Finish) {
                    return null;
                }

                if (m_Instance == null) {
                    // Looks the component up on the scene object named "FightScript", not on this;
                    // if that is missing, null is returned and the lookup repeats on the next
                    // read.
                    GameObject obj = GameObject.Find("FightScript");
                    if (obj != null) {
                        m_Instance = obj.GetComponent<FightResourceManager>();
                    }
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// 依路徑逐層找對應名字的子物件
        /// </summary>
        public GameObject FindChild(GameObject pRoot, string pName) {
            // A path is split at each slash and resolved one level at a time through the
            // single-name branch below; for "65_Fight/Left/Star1" the result is Star1 under Left
            // under 65_Fight under pRoot. Once a level is not found, pRoot becomes null and every
            // later segment also yields null.
            if (pName.IndexOf("/") != -1) {
                string[] name = pName.Split ('/');
                for (int i = 0; i < name.Length; i++) {
                    pRoot = FindChild (pRoot, name [i]);
                }
                return pRoot;
            }
            if (pRoot == null) {
                return null;
            }
            Transform pTransform = pRoot.GetComponent<Transform> ();
            // Searches direct children only, not deeper descendants, and returns the first child
            // whose name matches exactly.
            foreach (Transform pChild in pTransform) {
                if (pChild.gameObject.name == pName) {
                    return pChild.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// 左物件不動右邊物件為產生的情況下 旋轉正確位置不會改變
        /// </summary>
        public GameObject CreateZeroObject(GameObject traget, float distance) {
            // The holder sits distance units left of the target and the clone distance units right
            // inside it, so with an unrotated holder the clone lands on the target's spot: target
            // at x 5 with distance 2 gives holder at 3 and clone at 3 + 2 = 5, and the holder's
            // origin becomes the pivot for rotating it.
            GameObject pWholePanel = new GameObject ();
            pWholePanel.transform.parent = traget.transform.parent;
            pWholePanel.transform.localPosition = new Vector3 (traget.transform.localPosition.x - distance, traget.transform.localPosition.y, traget.transform.localPosition.z);
            pWholePanel.transform.localScale = Vector3.one;

            GameObject pCreateObject = Object.Instantiate (traget) as GameObject;
            pCreateObject.transform.parent = pWholePanel.transform;
            pCreateObject.transform.localScale = Vector3.one;
            pCreateObject.transform.localPosition = new Vector3 (distance, 0, 0);    
            // The clone is forced active even if the target was hidden, so it shows as soon as the
            // caller activates the holder, which is returned inactive.
            pCreateObject.SetActive (true);

            pWholePanel.SetActive (false);

            return pWholePanel;
        }

        void Awake()
        {
            // Static state would otherwise carry over from an earlier scene, letting Instance
            // report Finish and hand back a stale cached reference.
            m_WorkStatus = WorkStatus.Initial;
            m_Instance = null;
        }

        void Start()
        {

        }

        public GameObject GetUIGameObject(UIObjList name) {
            if ((int)name < UIGameObjectList.Length) {
                return UIGameObjectList [ (int)name];
            }
            return null;
        }

        public bool IsFinish()
        {
            if (m_WorkStatus == WorkStatus.Finish)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        void Update() {
            switch (m_WorkStatus)
            {
            case WorkStatus.Initial:
                m_WorkStatus = WorkStatus.GetGameObject;
                break;

            case WorkStatus.GetGameObject:
                    m_UI = GameObject.Find ("UI Root");

                    for (int i = 0; i < UIGameObjectList.Length; i++)
                    {
                        // Filled slots are skipped, so objects found on an earlier pass are not
                        // searched for or hidden again.
                        if (UIGameObjectList [i] == null)
                        {
                            UIGameObjectList [i] = FindChild (m_UI,UIObjectNameList [i]);
                            if (UIGameObjectList [i] != null)
                            {
                                UIGameObjectList [i].SetActive (false);                                
                            }
                        
                        }
                    }
                        
                    m_WorkStatus = WorkStatus.WaitGameObject;
                break;
            case WorkStatus.WaitGameObject:
                    bool bEnd = true;
                    for (int i = 0; i < UIGameObjectList.Length; i++)
                    {
                        if (UIGameObjectList [i] == null)
                        {
                            bEnd = false;
                        }
                    }
            
                    if (bEnd == true)
                    {
                        m_WorkStatus = WorkStatus.Finish;
                    }
                    else
                    {
                    // Anything missing sends the state back to search again next frame. This
                    // repeats every frame until all are found, and Finish is never reached if
                    // one never appears.
                    m_WorkStatus = WorkStatus.GetGameObject;
                    }
                
                break;
            }
        }
    }
}
