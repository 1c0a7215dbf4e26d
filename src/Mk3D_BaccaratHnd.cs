/*
 * Cycles one sprite through three baccarat outcome images (banker, tie, player) as a spinning
 * display, fading the sprite in when it is first shown, and lets the caller freeze it on a chosen
 * outcome. Awake builds the name list and a disabled alpha tween. init hides the sprite and
 * rewinds the tween, callers call runUpdate repeatedly to advance, and stopUpdate fixes the
 * result.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mk3D_BaccaratHnd : MonoBehaviour {

    public UISprite                         m_spt;                      // 百家樂的sprite
    public string                           m_szBank;                   // 百家樂的sprite [庄]
    public string                           m_szTie;                    // 百家樂的sprite [和]
    public string                           m_szPlayer;                 // 百家樂的sprite [閒]
    public float                            DEF_SHOW_TIME = 0.3f;       // 顯示緩慢出現的明滅效果時間

    int                                     m_iIndex;                   // 當前顯示的index
    List<string>                            m_vecName;                  // 要顯示的名稱
    GameObject                              m_go;
    TweenAlpha                              m_twAlpha;

    void Awake()
    {
        if (m_spt == null)
        { Debug.LogError("請先把負責顯示[庄和閑]的圖片元件拖進來"); }

        if (m_szBank == string.Empty)
        { Debug.LogError("請先設定[庄]的圖片名"); }

        if (m_szTie == string.Empty)
        { Debug.LogError("請先設定[和]的圖片名"); }

        if (m_szPlayer == string.Empty)
        { Debug.LogError("請先設定[閑]的圖片名"); }

        m_go    = m_spt.gameObject;
        // Order matters because runUpdate and stopUpdate index this list: 0 is banker, 1 is tie
        // and 2 is player.
        m_vecName = new List<string>() { m_szBank, m_szTie, m_szPlayer };

        // 緩慢出現明滅效果
        m_twAlpha = m_spt.gameObject.AddComponent<TweenAlpha>();
        m_twAlpha.enabled = false;
        m_twAlpha.from = 0.0f;
        m_twAlpha.to = 1.0f;
        m_twAlpha.duration = DEF_SHOW_TIME;
        m_twAlpha.style = UITweener.Style.Once;
    }

    void Start()
    {
        // The class has no Update of its own, so callers drive the cycle through runUpdate.
        enabled = false;
    }

    // 初始化
    public void init()
    {
        m_iIndex            = 0;
        m_spt.spriteName    = m_vecName[0];

        if (m_go != null)
        {
            m_go.SetActive(false);
        }

        m_twAlpha.ResetToBeginning();

    }

    // 清除
    public void clear()
    {
        init();
    }

    // 執行baccarat更新
    public void runUpdate()
    {
        if(m_go.activeInHierarchy == false)
        {
            // The tween is enabled only on the hidden-to-shown transition, so the fade-in plays
            // once after each init.
            m_twAlpha.enabled = true;
            m_go.SetActive(true);
        }

        m_spt.spriteName = m_vecName[m_iIndex];
        // Shows the current index and then advances modulo 3; for example, index 2 shows player
        // and wraps to 0.
        m_iIndex = (m_iIndex + 1) % 3;
    }

    // 停止baccarat更新
    public void stopUpdate(int index)
    {
        // index must be 0 to 2. m_iIndex is left unchanged, so a later runUpdate resumes the cycle
        // from where it was.
        m_spt.spriteName = m_vecName[index];
    }
}
