/*
 * Plays the full-screen same-symbol message: a frame that opens vertically with a color tween,
 * plus rows of symbol sprites that slide in from both sides while fading in. nMax is taken from
 * the left position array in Awake, and every other per-row array must be at least that long.
 * ShowAllSymbol hides everything, then starts the frame and the symbol rows with the chosen
 * sprite.
 */
using UnityEngine;

public class FS_MsgAllSymbolCtrl : MonoBehaviour {

    public TweenPosition[] twPositionSymbolLeft;
    public TweenPosition[] twPositionSymbolRight;
    public TweenAlpha[] twAlphaSymbolLeft;
    public TweenAlpha[] twAlphaSymbolRight;

    int nMax; 
    /// <summary>
    /// Start raises speed to 0.6 before any later show call reads it. offset adds a growing delay
    /// to each successive row.
    /// </summary>
    float speed = 0.4f;
    float offset = 0.05f;
    public UISprite[] m_SpriteSymbol_Left;
    public UISprite[] m_SpriteSymbol_Right;

    /// <summary>
    /// Index 0 is empty so that symbol IDs 1 to 8 map straight to their names.
    /// </summary>
    string [] strFongShenSymbolSpriteName = new string[]{
        string.Empty, "symbol_01_Dog", "symbol_02_Crane", "symbol_03_Phoenix",
        "symbol_04_Kirin", "symbol_05_Child", "symbol_06_Man", 
        "symbol_07_Woman", "symbol_08_Taigong"
    };

    public TweenScale twScaleForFrame;
    public TweenColor twColorForFrame;

	// Use this for initialization
	void Awake () {
        nMax = twPositionSymbolLeft.Length;
	}
	
    // Use this for initialization
    void Start()
    {
        HideAllSymbol();
        speed = 0.6f;
    }
	// Update is called once per frame
	void Update () {
	
	}

    // 隱藏全螢幕同符號顯示
    public void HideAllSymbol()
    {
        for (int i = 0; i < nMax; i++)
        {
            twPositionSymbolLeft[i].gameObject.SetActive(false);
            twPositionSymbolRight[i].gameObject.SetActive(false);
        }
        twScaleForFrame.gameObject.SetActive(false);
    }

    // 進入須知下的全螢幕相同符號顯示
    public void ShowAllSymbol(int nSymbolID)
    {
        HideAllSymbol();
        ShowFrame();
        ShowSymbol(nSymbolID);

    }

    // 顯示框框(下方大框框)
    public void ShowFrame()
    {
        // The frame starts flattened (y = 0) and stretches to full height over speed seconds. The
        // color tween is rewound so it replays each time.
        Vector3 scale_value;
        scale_value.x = 1;
        scale_value.y = 0;
        scale_value.z = 1;

        twScaleForFrame.value = scale_value;
        twScaleForFrame.method = UITweener.Method.Linear;
        twScaleForFrame.style = UITweener.Style.Once;
        twScaleForFrame.duration = speed;
        twScaleForFrame.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScaleForFrame.ResetToBeginning();
        twScaleForFrame.to = scale_value;
        twScaleForFrame.gameObject.SetActive(true);
        twScaleForFrame.enabled = true;
        twColorForFrame.ResetToBeginning();
        twColorForFrame.enabled = true;
    }

    // 顯示全螢幕相同符號
    public void ShowSymbol(int nSymbolID)
    {
        Vector3 scale_value;
        for (int i = 0; i < nMax; i++)
        {

            // With speed 0.6 and offset 0.05, row 0 slides in over 0.6 s, row 1 over 0.65 s and
            // row 2 over 0.7 s, so later rows land slightly after earlier ones.
            scale_value.x = -630;
            scale_value.y = 0;
            scale_value.z = 0;

            twPositionSymbolLeft[i].value = scale_value;
            twPositionSymbolLeft[i].method = UITweener.Method.Linear;
            twPositionSymbolLeft[i].style = UITweener.Style.Once;
            twPositionSymbolLeft[i].duration = speed + i * offset;
            twPositionSymbolLeft[i].from = scale_value;
            scale_value.x = 0;
            scale_value.y = 0;
            twPositionSymbolLeft[i].ResetToBeginning();
            twPositionSymbolLeft[i].to = scale_value;
            twPositionSymbolLeft[i].gameObject.SetActive(true);
            twPositionSymbolLeft[i].enabled = true;

        }
        for (int i = 0; i < nMax; i++)
        {
            // Right-side rows mirror the left ones, starting at x = 630.
            scale_value.x = 630;
            scale_value.y = 0;
            scale_value.z = 0;
            twPositionSymbolRight[i].value = scale_value;
            twPositionSymbolRight[i].method = UITweener.Method.Linear;
            twPositionSymbolRight[i].style = UITweener.Style.Once;
            twPositionSymbolRight[i].duration = speed + i * offset;
            twPositionSymbolRight[i].from = scale_value;
            scale_value.x = 0;
            scale_value.y = 0;
            twPositionSymbolRight[i].ResetToBeginning();
            twPositionSymbolRight[i].to = scale_value;
            twPositionSymbolRight[i].gameObject.SetActive(true);
            twPositionSymbolRight[i].enabled = true;
        }

        for (int i = 0; i < nMax; i++)
        {
            twAlphaSymbolLeft[i].ResetToBeginning();
            // The fades run on unscaled time, going from 0.1 to full opacity with ease-in-out over
            // the same staggered duration as each row's slide.
            twAlphaSymbolLeft[i].ignoreTimeScale = true;
            twAlphaSymbolLeft[i].style = UITweener.Style.Once;
            twAlphaSymbolLeft[i].method = UITweener.Method.EaseInOut;
            twAlphaSymbolLeft[i].from = 0.1f;
            twAlphaSymbolLeft[i].to = 1.0f;
            twAlphaSymbolLeft[i].duration = speed + i*offset;
            twAlphaSymbolLeft[i].PlayForward();
            twAlphaSymbolRight[i].ResetToBeginning();
            twAlphaSymbolRight[i].ignoreTimeScale = true;
            twAlphaSymbolRight[i].style = UITweener.Style.Once;
            twAlphaSymbolRight[i].method = UITweener.Method.EaseInOut;
            twAlphaSymbolRight[i].from = 0.1f;
            twAlphaSymbolRight[i].to = 1.0f;
            twAlphaSymbolRight[i].duration = speed + i*offset;
            twAlphaSymbolRight[i].PlayForward();
        }

        for (int i = 0; i < nMax; i++)
        {
            // Both sides of every row show the same symbol sprite.
            m_SpriteSymbol_Left[i].spriteName = strFongShenSymbolSpriteName[nSymbolID];
            m_SpriteSymbol_Right[i].spriteName = strFongShenSymbolSpriteName[nSymbolID];
        }
    }


}
