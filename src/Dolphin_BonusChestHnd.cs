/*
 * Plays one bonus chest reveal. OpenChest stores the symbol, odds and two callbacks, then starts
 * the chest animation, whose finish calls onChestOpenOK. Shark and star symbols go to their
 * handlers, which get onSymbolShowOK as their completion; any other symbol is animated here as a
 * rise and then a bounce that ends in onSymbolShowOK. onSymbolShowOK plays a sound, waits 1.5 s,
 * clears the display and fires the symbol callback. Because these steps share fields, calling
 * OpenChest again mid-sequence replaces the stored symbol, odds and callbacks.
 */
using UnityEngine;
using System.Collections;

public class Dolphin_BonusChestHnd : MonoBehaviour 
{
    public iG_UISpriteAnimation m_aniChest;
    public UISprite m_sptSymbol;
    public UILabel m_txt;
    public ParticleSystem m_psStar;
    public Dolphin_BonusSharkHnd m_sharkHnd;
    public Dolphin_BonusStarHnd m_starHnd;

    public string m_szChest_a;
    public string m_szChest_b;

    /// <summary>
    /// Joined with the symbol number to form the sprite name, e.g. symbol 3 gives bonusSymbol_3.
    /// </summary>
    string m_szBonusSymbol = "bonusSymbol_"; //symbol prefix

    UISprite        m_sptChest;
    Dolphin_BonusChestBtn m_btnChest;
    Dolphin_UIButtonDelegate m_btnDgChest;

    TweenPosition   m_tweenSymbol;
    TweenScale      m_tweenSymbolScale;
    Transform       m_tfSymbol;

    Dolphin_BonusSoundMgr m_sndMgr;

    /// <summary>
    /// 0 and 6 go to the shark and star handlers; every other value is shown as a sprite here.
    /// </summary>
    int             m_iBonusSymbol;
    int             m_iBonusOdds;

    /// <summary>
    /// Scratch vector for tween endpoints; Vector3 is a struct, so each assignment to from or to
    /// stores a copy and later edits of m_V3 leave it unchanged.
    /// </summary>
    Vector3         m_V3 = new Vector3();

    public Dolphin_BonusChestBtn btnChest { get { return m_btnChest; } }
    public Dolphin_UIButtonDelegate btnDgChest { get { return m_btnDgChest; } }

    public delegate void dgCallback();
    public dgCallback m_cbOpen;
    public dgCallback m_cbSymbol;

    void Awake()
	{
        m_sptChest = m_aniChest.GetComponent<UISprite>();
        m_btnChest = m_aniChest.GetComponent<Dolphin_BonusChestBtn>();
        m_btnDgChest = m_aniChest.GetComponent<Dolphin_UIButtonDelegate>();
        m_tweenSymbol = m_sptSymbol.GetComponent<TweenPosition>();
        m_tweenSymbolScale = m_sptSymbol.GetComponent<TweenScale>();
        // The symbol's parent, not the sprite itself, is the anchor passed to the shark and star
        // handlers.
        m_tfSymbol = m_sptSymbol.transform.parent;
        m_aniChest.framesPerSecond = 5;
        m_aniChest.namePrefix = m_szChest_a;
        m_aniChest.loop = false;
        // The chest plays once at 5 frames per second, and its end is what advances the sequence.
        m_aniChest.callWhenFinished = onChestOpenOK;
        m_tweenSymbol.eventReceiver = this.gameObject;
        // The finish is reported by method name to this object; onChestOpenOK and onSymbolJumpUp
        // rewrite this name to chain the two legs.
        m_tweenSymbol.callWhenFinished = "onSymbolShowOK";
        m_tweenSymbolScale.eventReceiver = this.gameObject;
	}
    void Start()
    {
        m_sndMgr = Dolphin_BonusSoundMgr.Instance;
        Init();
    } 

    #region public
    public void Init()
    {
        m_aniChest.Reset();
        // Frame 01 of the first chest set is shown while the animation is disabled, so the chest
        // looks closed.
        m_sptChest.spriteName = m_szChest_a + "01";
        m_aniChest.enabled = false;

        m_sptSymbol.gameObject.SetActive(false);
        m_tweenSymbol.ResetToBeginning();
        m_tweenSymbol.enabled = false;
        m_tweenSymbolScale.ResetToBeginning();
        m_tweenSymbolScale.enabled = false;
        m_txt.text = string.Empty;

        m_psStar.Stop();

        if (!m_sharkHnd.gameObject.activeInHierarchy)
            m_sharkHnd.gameObject.SetActive(true);

        m_sharkHnd.init();

        if (!m_starHnd.gameObject.activeInHierarchy)
            m_starHnd.gameObject.SetActive(true);

        m_starHnd.init();
    }
    public void Clear()
    {
        Init();
    }

    //player open the chest
    public void OpenChest(int bonusSymbol, int bonusOdds, dgCallback cbOpenOK = null, dgCallback cbSymbolOK = null)
    {
        m_cbOpen = cbOpenOK;
        m_cbSymbol = cbSymbolOK;
        m_iBonusSymbol = bonusSymbol;
        m_iBonusOdds = bonusOdds;
        // Symbol 0 plays the second chest set; every other symbol plays the first.
        m_aniChest.namePrefix = (bonusSymbol != 0) ? m_szChest_a : m_szChest_b;
		m_aniChest.enabled = true;
    }
    public void onChestOpenOK()
    {
        // The open callback fires before any symbol appears, while the reveal is still running.
        if (m_cbOpen != null)
            m_cbOpen();

        //the symbol pop
        switch(m_iBonusSymbol)
        {
            case 0: //shark
                m_sharkHnd.showSharkTurn(this.transform, m_tfSymbol, onSymbolShowOK);
                break;
            case 6: //star
                
                m_starHnd.showStarJomp(this.transform, m_tfSymbol, m_iBonusOdds, onSymbolShowOK);
                m_psStar.Play(); 
               
                break;
            default:
                m_sptSymbol.spriteName = m_szBonusSymbol + m_iBonusSymbol;
                m_sptSymbol.gameObject.SetActive(true);
                m_tweenSymbol.ResetToBeginning();
                m_tweenSymbol.method = UITweener.Method.Linear;
                m_tweenSymbol.style = UITweener.Style.Once;                
                m_tweenSymbol.duration = 0.5f;
                m_tweenSymbol.callWhenFinished = "onSymbolJumpUp";

                // First leg: rise from y -40 to y 100 while scaling x and y from 0 to 1 over the
                // same 0.5 s; z scale stays 1.
                m_V3.x = 0; m_V3.y = -40; m_V3.z = 0;
                m_tweenSymbol.from = m_V3;
                m_V3.y = 100;
                m_tweenSymbol.to = m_V3;

                m_tweenSymbolScale.ResetToBeginning();
                m_tweenSymbolScale.method = UITweener.Method.Linear;
                m_tweenSymbolScale.style = UITweener.Style.Once;
                m_tweenSymbolScale.duration = m_tweenSymbol.duration;

                m_V3.x= 0;m_V3.y=0; m_V3.z = 1;
                m_tweenSymbolScale.from = m_V3;
                m_V3.x = 1; m_V3.y = 1;
                m_tweenSymbolScale.to = m_V3;

                m_tweenSymbol.enabled = true;
                m_tweenSymbolScale.enabled = true;
                

                m_psStar.Play();
                // Odds shown as a multiplier, e.g. odds 5 gives x5.
                m_txt.text = "x" + m_iBonusOdds.ToString();
                break;
        }        
    }
    /// <summary>
    /// Second leg, reached by name from the rise: drops the symbol from y 100 to 0 with a bounce in
    /// 0.5 s, then finishes into onSymbolShowOK.
    /// </summary>
    public void onSymbolJumpUp()
    {
        m_tweenSymbol.method = UITweener.Method.BounceIn;
        m_tweenSymbol.style = UITweener.Style.Once;
        m_tweenSymbol.duration = 0.5f;
        m_tweenSymbol.callWhenFinished = "onSymbolShowOK";

        m_V3.x = 0; m_V3.y = 100; m_V3.z = 0;
        m_tweenSymbol.from = m_V3;
        // Setting value places the symbol at y 100 at once, matching the new from point, before
        // the tween is rewound and re-enabled.
        m_tweenSymbol.value = m_V3;
        m_tweenSymbol.ResetToBeginning();
        m_V3.y = 0;
        m_tweenSymbol.to = m_V3;

        m_tweenSymbol.enabled = true;
    }
    public void onSymbolShowOK()
    {
        // Switches on the shared game data's symbol, not m_iBonusSymbol; 0 plays nothing here and
        // any value other than 0, 4, 5 and 6 plays the largen sound.
        switch(Dolphin_GameData.m_bonusSymbol)
        {
            case 0: //shark
                break;
            case 4:
                m_sndMgr.Play((int)DOLPHIN_BONUS_SOUND.bonus_dolphin); //shark play in shark handle
                break;
            case 5:
                m_sndMgr.Play((int)DOLPHIN_BONUS_SOUND.bonus_lobster);
                break;
            case 6:
                m_sndMgr.Play((int)DOLPHIN_BONUS_SOUND.bonus_star);
                break;
            default:
                m_sndMgr.Play((int)DOLPHIN_BONUS_SOUND.bonus_largen);
                break;
        }

        StartCoroutine(onWaitDelayOK(1.5f));
    }    
    IEnumerator onWaitDelayOK(float waitTime)
	{
        yield return new WaitForSeconds(waitTime);

        // Only the star handler is reset here; the shark handler waits for the next Init.
        if (m_iBonusSymbol == 6) //star handle is border of all of symbols
        {
            m_starHnd.init();
        }

        m_psStar.Stop();
        m_txt.text = string.Empty;
        m_sptSymbol.gameObject.SetActive(false);

        // Last step of the whole sequence, after the symbol is hidden and the particles stopped.
        if (m_cbSymbol != null)
            m_cbSymbol();
    }

    #endregion
}
