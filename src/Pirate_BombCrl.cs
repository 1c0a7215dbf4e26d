/*
 * Drives bomb sprite animations on a grid of numbered cells. Awake indexes each animation by an
 * integer parsed from its object's name. callMainBombAnimPlay starts the first explosion and
 * records its key. The other two play calls depend on that recorded key, so it must run first:
 * they play conversion animations on the other cells and spawn rotated fire-line clones from two
 * templates. clear resets every animation and destroys the clones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pirate_BombCrl : MonoBehaviour
{
    public List<GameObject> m_listBomb;

    public GameObject m_fireLineBase_straight;
    public GameObject m_fireLineBase_slash;

    /// <summary>
    /// Keys must be unique, since Dictionary.Add throws on a duplicate parsed from two names.
    /// </summary>
    private Dictionary<int, iG_UISpriteAnimation> m_dicBomb = new Dictionary<int, iG_UISpriteAnimation>();
    /// <summary>
    /// Key of the bomb started by callMainBombAnimPlay; 0 means none, so a bomb keyed 0 can never
    /// serve as the main bomb for the later calls.
    /// </summary>
    private int m_iMainBombKey;
    /// <summary>
    /// Fire-line clones made by callBombFireLinePlay, kept only so clear can destroy them.
    /// </summary>
    private List<GameObject> m_aryDelete = new List<GameObject>();

    void Awake()
    {
        if (m_listBomb.Count == 0)
        {
            Debug.LogError("請依順序拖進bombAnim gameobject!");
        }
        if (m_fireLineBase_straight == null)
        {
            Debug.LogError("請把m_fireLineBase_straight拖進來");
        }
        if (m_fireLineBase_slash == null)
        {
            Debug.LogError("請把m_fireLineBase_slash拖進來");
        }

        for (int i = 0, count = m_listBomb.Count; i < count; ++i)
        {
            // The key is the object name from its ninth character on, which must parse as an
            // integer or int.Parse throws.
            int i2 = int.Parse(m_listBomb[i].name.Substring(8));
            m_listBomb[i].SetActive(false);
            m_dicBomb.Add(i2, m_listBomb[i].GetComponent<iG_UISpriteAnimation>());
        }

        // The templates stay hidden; only their clones are shown.
        m_fireLineBase_straight.SetActive(false);
        m_fireLineBase_slash.SetActive(false);

        init();
    }

    /// <summary>
    /// Shared by Awake and clear: each animation goes back to start index 0, is reset, disabled and
    /// hidden, and the main key returns to 0.
    /// </summary>
    void init()
    {
        m_iMainBombKey = 0;
        Dictionary<int, iG_UISpriteAnimation> dic = m_dicBomb;
        foreach (int k1 in dic.Keys)
        {
            iG_UISpriteAnimation bomb = dic[k1];
            bomb.enabled = false;
            bomb.m_iStartIndex = 0;
            bomb.ResetToBeginning();
            bomb.gameObject.SetActive(false);
        }
    }

    public void clear()
    {
        init();

        for (int i = 0, up = m_aryDelete.Count; i < up; ++i)
        {
            Destroy(m_aryDelete[i]);
        }
        m_aryDelete.Clear();
    }

    //首個bomb(wild爆炸)動畫
    public void callMainBombAnimPlay(int key)
    {
        // An unknown key throws KeyNotFoundException; the key is stored so the follow-up calls can
        // skip this cell and measure offsets from it.
        iG_UISpriteAnimation bomb = m_dicBomb[key];
        bomb.gameObject.SetActive(true);
        bomb.enabled = true;
        m_iMainBombKey = key;

        Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_BOMB);
    }

    //其他bomb(轉變成wild)動畫
    public void callBombAnimPlay(List<int> listKeys)
    {
        // Without a main bomb this logs and returns, playing nothing.
        if (m_iMainBombKey == 0)
        {
            Debug.LogError("m_iMainBombKey == 0");
            return;
        }

        for (int i = 0, count = listKeys.Count; i < count; ++i)
        {
            int key = listKeys[i];
            if (key != m_iMainBombKey)
            {
                iG_UISpriteAnimation bomb = m_dicBomb[key];
                bomb.gameObject.SetActive(true);
                // Conversions start at index 15 rather than 0, and the sound plays once per
                // converted bomb, so three keys besides the main one play it three times.
                bomb.m_iStartIndex = 15;
                bomb.ResetToBeginning();
                bomb.enabled = true;

                Pirate_UIMgr.Instance.SndMgr.Play(Pirate_UIMgr.Instance.SndMgr.SE_CHANGE_WILD);
            }
        }
    }

    //bomb 裡面的火線動畫
    public void callBombFireLinePlay(List<int> listKeys)
    {
        if (m_iMainBombKey == 0)
        {
            Debug.LogError("m_iMainBombKey == 0");
            return;
        }

        for (int i = 0, count = listKeys.Count; i < count; ++i)
        {
            int key = listKeys[i];
            if (key != m_iMainBombKey)
            {
                GameObject obj;
                // Offsets follow the direction labels below: 1 is a horizontal neighbour and 5 a
                // vertical one, both using the straight template, and everything else uses the
                // slash template. Example: main key 8 and key 13 give -5, a straight line at 90
                // degrees.
                if (Mathf.Abs(m_iMainBombKey - key) == 1 ||
                    Mathf.Abs(m_iMainBombKey - key) == 5)
                {
                    obj = (GameObject)GameObject.Instantiate(m_fireLineBase_straight);

                    Vector3 vEW = Vector3.zero;
                    // Each clone shares the template's parent and sits at x 0, 4.5 units below the
                    // main bomb's local y.
                    obj.transform.parent = m_fireLineBase_straight.transform.parent;
                    obj.transform.localScale = Vector3.one;

                    obj.transform.localPosition = new Vector3(0,
                        m_dicBomb[m_iMainBombKey].transform.localPosition.y - 4.5f,
                        0);

                    obj.SetActive(true);
                    if (m_iMainBombKey - key == 1) // 右
                    {
                        vEW.z = -180;
                    }
                    else if (m_iMainBombKey - key == -1) // 左
                    {
                        vEW.z = 0;
                    }
                    else if (m_iMainBombKey - key == 5) // 上
                    {
                        vEW.z = 270;
                    }
                    else if (m_iMainBombKey - key == -5)// 下
                    {
                        vEW.z = 90;
                    }
                    obj.transform.localEulerAngles = vEW;
                }
                else
                {
                    obj = (GameObject)GameObject.Instantiate(m_fireLineBase_slash);

                    Vector3 vEW = Vector3.zero;
                    obj.transform.parent = m_fireLineBase_slash.transform.parent;
                    obj.transform.localScale = Vector3.one;

                    obj.transform.localPosition = new Vector3(0,
                        m_dicBomb[m_iMainBombKey].transform.localPosition.y - 4.5f,
                        0);

                    obj.SetActive(true);

                    // An offset matching none of these four cases, such as 2, leaves the rotation
                    // at zero.
                    if (m_iMainBombKey - key == 6) // 右上 
                    {
                        vEW.z = 170;
                    }
                    else if (m_iMainBombKey - key == 4) // 左上
                    {
                        vEW.z = -80;
                    }
                    else if (m_iMainBombKey - key == -4) // 右下
                    {
                        vEW.z = 90;
                    }
                    else if (m_iMainBombKey - key == -6)// 左下
                    {
                        vEW.z = 0;
                    }
                    obj.transform.localEulerAngles = vEW;
                }
                m_aryDelete.Add(obj);
            }
        }
    }
}
