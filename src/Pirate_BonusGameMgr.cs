/*
 * Coordinates four bonus scenes behind a white alpha fade. switchBonusScene records a 1-based
 * scene id and fades up to full alpha. Only when that tween finishes are the scenes swapped, the
 * matching controller initialised, the tip shown and the caller's callback run, while the fade
 * back out begins. The stored id then routes score, target and result calls to the right
 * controller. Scene 4 has two chained result sequences ending in one stored callback, and the
 * controllers' selection and finish events are forwarded through m_cbBtnSel and
 * m_cbBonusSceneOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pirate_BonusGameMgr : MonoBehaviour
{

    /// <summary>
    /// No-argument callback, used for scene completion and the scene 4 result sequences.
    /// </summary>
    public delegate void cbFunc();
    /// <summary>
    /// Int callback, used both for a selected index and for the id of a scene just switched to.
    /// </summary>
    public delegate void cbFuncScel(int selIndex);

    public Pirate_BonusScene1Crl m_BonusS1Crl;
    public Pirate_BonusScene2Crl m_BonusS2Crl;
    public Pirate_BonusScene3Crl m_BonusS3Crl;
    public Pirate_BonusScene4Crl m_BonusS4Crl;

    public GameObject[] m_vecBonusScene;
    public GameObject m_objCommon;
    public TweenAlpha m_twAlphaWhite;
    public GameObject[] m_tipsWord;
    public GameObject m_bonusInfo;

    /// <summary>
    /// 1-based id of the current scene, or -1 after init; with -1 the dispatchers below match no
    /// case and no scene or tip is shown.
    /// </summary>
    private int m_iCurScene;
    private int m_iS4CurTurn;

    public cbFunc m_cbBonusSceneOver;
    public cbFuncScel m_cbSwitchSceneOK;
    public cbFuncScel m_cbBtnSel;

    /// <summary>
    /// Built once in Awake so the same instances can be given to SetOnFinished and later to
    /// RemoveOnFinished.
    /// </summary>
    private EventDelegate m_eventFadeOut;
    private EventDelegate m_eventFadeIn;


    /// <summary>
    /// Shared by showScene4Result and showWinGift; starting one while the other is pending replaces
    /// the callback.
    /// </summary>
    private cbFunc m_CbScene4ResultOK;
    private int m_iGiftItem;
    private int m_iGiftWinType;
    private int m_iGiftWin;

    void Awake()
    {
        if (m_BonusS1Crl == null)
        {
            Debug.LogError("請把BounsScene1Crl拖進來");
        }
        if (m_BonusS2Crl == null)
        {
            Debug.LogError("請把BounsScene2Crl拖進來");
        }
        if (m_BonusS3Crl == null)
        {
            Debug.LogError("請把BounsScene3Crl拖進來");
        }
        if (m_BonusS4Crl == null)
        {
            Debug.LogError("請把BounsScene4Crl拖進來");
        }

        if (m_vecBonusScene.Length == 0)
        {
            Debug.LogError("請把四個scene放進來");
        }
        if (m_twAlphaWhite == null)
        {
            Debug.LogError("m_twAlphaWhite is null");
        }
        if (m_objCommon == null)
        {
            Debug.LogError("請把800 CommonObj拖進來");
        }
        if (m_tipsWord.Length == 0)
        {
            Debug.LogError("請把800 CommonObj/+0 TipsWord/下物件拖進來");
        }
        if (m_bonusInfo == null)
        {
            Debug.LogError("請把1000 InfoPage拖進來");
        }

        // Every scene controller reports selections and completion to the same two handlers, which
        // forward them to this class's public callbacks.
        m_BonusS1Crl.m_cbBtnSel = _cbSceneSelIndex;
        m_BonusS2Crl.m_cbBtnSel = _cbSceneSelIndex;
        m_BonusS3Crl.m_cbBtnSel = _cbSceneSelIndex;
        m_BonusS4Crl.m_cbBtnSel = _cbSceneSelIndex;

        m_BonusS1Crl.m_cbSceneFinish = _bonusSceneFinish;
        m_BonusS2Crl.m_cbSceneFinish = _bonusSceneFinish;
        m_BonusS3Crl.m_cbSceneFinish = _bonusSceneFinish;
        m_BonusS4Crl.m_cbSceneFinish = _bonusSceneFinish;

        m_twAlphaWhite.enabled = false;
        m_eventFadeOut = new EventDelegate(_fadeOutWhiteFinish);
        m_eventFadeIn = new EventDelegate(_fadeInWhiteFinish);
    }

    public void init()
    {
        for (int i = 0; i < m_vecBonusScene.Length; ++i)
        {
            m_vecBonusScene[i].SetActive(false);
        }

        setBonusInfo(false);
        m_twAlphaWhite.enabled = false;
        m_objCommon.SetActive(false);
        m_iS4CurTurn = 0;

        //預設-1 避免切換到畫面process走到
        m_iCurScene = -1;
    }

    public void clear()
    {
        init();
        // Also stops the scene 4 wait coroutines so their delayed callbacks cannot fire after a
        // reset.
        StopAllCoroutines();
    }

    void Start()
    {}

    /// <summary>
    /// Fades alpha from 1 to 0 over 0.5 seconds; the tween is disabled while its values change and
    /// then reset so it starts from the new start value.
    /// </summary>
    private void _fadeOutWhite()
    {
        m_twAlphaWhite.enabled = false;
        m_twAlphaWhite.from = 1.0f;
        m_twAlphaWhite.value = 1.0f;
        m_twAlphaWhite.to = 0.0f;
        m_twAlphaWhite.duration = 0.5f;
        m_twAlphaWhite.ResetToBeginning();

        m_twAlphaWhite.SetOnFinished(m_eventFadeOut);
        m_twAlphaWhite.enabled = true;
    }

    private void _fadeOutWhiteFinish()
    {
        m_twAlphaWhite.RemoveOnFinished(m_eventFadeOut);
    }



    /// <summary>
    /// Fades alpha from 0 to 1 over one second; the scene change waits for _fadeInWhiteFinish.
    /// </summary>
    private void _fadeInWhite()
    {
        m_twAlphaWhite.enabled = false;
        m_twAlphaWhite.from = 0.0f;
        m_twAlphaWhite.value = 0.0f;
        m_twAlphaWhite.to = 1.0f;
        m_twAlphaWhite.duration = 1.0f;
        m_twAlphaWhite.ResetToBeginning();

        m_twAlphaWhite.SetOnFinished(m_eventFadeIn);
        m_twAlphaWhite.enabled = true;
    }

    private void _fadeInWhiteFinish()
    {
        // The fade back out starts first, so the scene changes below happen at full alpha and are
        // revealed over the next 0.5 seconds.
        _fadeOutWhite();
        m_twAlphaWhite.RemoveOnFinished(m_eventFadeIn);

        for (int i = 0; i < m_vecBonusScene.Length; ++i)
        {
            // Scene ids are 1-based: id 2 shows element 1 and hides the rest, and an id of -1 or
            // beyond the array hides all.
            if (i + 1 == m_iCurScene)
            {
                m_vecBonusScene[i].SetActive(true);
            }
            else
            {
                m_vecBonusScene[i].SetActive(false);
            }
        }

        if (!m_objCommon.activeInHierarchy)
            m_objCommon.SetActive(true);

        switch (m_iCurScene)
        {
            // Only scene 1 also shows the info page.
            case 1:
                {
                    setBonusInfo(true);
                    m_BonusS1Crl.Init();
                }
                break;
            case 2:
                {
                    m_BonusS2Crl.Init();
                }
                break;
            case 3:
                {
                    m_BonusS3Crl.Init();
                }
                break;
            case 4:
                {
                    m_BonusS4Crl.Init();
                }
                break;
            default:
                break;
        }

        switchSceneTips(m_iCurScene);

        // The callback given to switchBonusScene receives the new id once the scene is active.
        if (m_cbSwitchSceneOK != null)
        {
            m_cbSwitchSceneOK(m_iCurScene);
        }
    }

    /***************************對外介面****************************/
    public void startBonusGame()
    {
        // Resets to a clean state, then reaches scene 1 through the usual fade.
        init();
        switchBonusScene(1);
    }

    public void switchBonusScene(int sceneId, cbFuncScel cb = null)
    {
        // Nothing is shown yet; each call replaces the stored callback, so passing null clears an
        // earlier one.
        m_iCurScene = sceneId;
        m_cbSwitchSceneOK = cb;
        _fadeInWhite();
        Debug.LogError("switchBonusScene" + sceneId);
    }

    public void switchSceneTips(int sceneId)
    {
        // Same 1-based matching as the scenes: element sceneId - 1 is shown and all others hidden.
        for (int i = 0; i < m_tipsWord.Length; ++i)
        {
            if (i + 1 == sceneId)
            {
                m_tipsWord[i].SetActive(true);
            }
            else
            {
                m_tipsWord[i].SetActive(false);
            }
        }
    }

    public void setBonusInfo(bool isShow)
    {
        m_bonusInfo.SetActive(isShow);
    }


  



    /// <summary>
    /// Result sequence: show the attack state icon, hide the button and icon one second after it is
    /// shown, play the action one second later, then show the turn score, play the life loss and
    /// finally call Cb.
    /// </summary>
    public void showScene4Result(cbFunc Cb)
    {
        m_CbScene4ResultOK = Cb;
        showScene4AtkStateIcon(_onIconShowOK);
    }
    private void _onIconShowOK()
    {
        StopCoroutine("_waitToHidIcon");
        StartCoroutine(_waitToHidIcon());
       
    }
    IEnumerator _waitToHidIcon()
    {
        yield return new WaitForSeconds(1.0f);
        hideScene4AtkButton();
        yield return new WaitForSeconds(1.0f);
        m_BonusS4Crl.doAction(_onActionOK);
    }
    private void _onActionOK()
    {
        m_BonusS4Crl.showTurnScore();
        m_BonusS4Crl.liveLose(new EventDelegate(_onSetLiveOK));
      
    }

    private void _onSetLiveOK()
    {
    
        if (m_CbScene4ResultOK != null)
        {
            m_CbScene4ResultOK();
        }
    }



    public void showWinGift(cbFunc Cb,int giftItem,int winType,int GiftWin)
    {
		// A non-positive win skips the treasure entirely and calls Cb at once.
		if (GiftWin<=0)
        {
            if (Cb != null)
            {
                Cb();
            }
			return;
		}
		
        m_BonusS4Crl.hideTurnScore();
        m_CbScene4ResultOK = Cb;

        // Kept for _onTreasureOpen, which runs only after the treasure animation.
        m_iGiftItem = giftItem;
        m_iGiftWinType = winType;
        m_iGiftWin = GiftWin;

        m_BonusS4Crl.showTreasureAnim(_onTreasureOpen);
    }

    private void _onTreasureOpen()
    {
        m_BonusS4Crl.showTreasure(m_iGiftItem, m_iGiftWinType, m_iGiftWin);

        StopCoroutine("_waitShowGift");
        StartCoroutine(_waitShowGift());
    }

    IEnumerator _waitShowGift()
    {
        // Holds the shown treasure for two seconds before handing control back.
        yield return new WaitForSeconds(2.0f);
        
        if (m_CbScene4ResultOK != null)
        {
            m_CbScene4ResultOK();
        }
    }






    /// <summary>
    /// From here to showScene4Gift the methods pass straight through to the scene 4 controller.
    /// </summary>
    public void setScene4TurnScore(int score)
    {

        m_BonusS4Crl.setTurnScore(score);
    }
    public void showTurnScore()
    {
        m_BonusS4Crl.showTurnScore();
    }
    public void showScene4AtkStateIcon(iG_UISpriteAnimation.cbFunc cb)
    {
        m_BonusS4Crl.showAtkStateIcon(cb);
    }
    public void hideScene4AtkButton()
    {
        m_BonusS4Crl.setButtonActive(false);
        m_BonusS4Crl.hideAtkStateIcon();
    }

    public void playScene4Result(iG_UISpriteAnimation.cbFunc cb)
    {
        m_BonusS4Crl.doAction(cb);
    }

    public void setScene4RoleLife(int role_type, int live)
    {
        m_BonusS4Crl.setLife(role_type, live);
    }

    public int getLife(int role_type)
    {
        return m_BonusS4Crl.getLife(role_type);
    }


    public void liveLose(EventDelegate edCB)
    {
        m_BonusS4Crl.liveLose(edCB);
    }

    public void showScene4GiftAnim(iG_UISpriteAnimation.cbFunc cb)
    {
        m_BonusS4Crl.showTreasureAnim(cb);
    }

    public void showScene4Gift(int giftItem, int winType, int GiftWin)
    {
        m_BonusS4Crl.showTreasure(giftItem, winType, GiftWin);
    }

    /// <summary>
    /// Routes by the scene stored at the last switch; scene 4 treats the value as its turn score,
    /// and any other id does nothing.
    /// </summary>
    public void setSceneScore(int score)
    {
        switch (m_iCurScene)
        {
            case 1:
                {
                    m_BonusS1Crl.setScore(score);
                }
                break;
            case 2:
                {
                    m_BonusS2Crl.setScore(score);
                }
                break;
            case 3:
                {
                    m_BonusS3Crl.setScore(score);
                }
                break;
            case 4:
                {
                    m_BonusS4Crl.setTurnScore(score);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Scene 4 has no score list, so the list is ignored there.
    /// </summary>
    public void setSceneScoreList(List<int> vetScore)
    {
        switch (m_iCurScene)
        {
            case 1:
                {
                    m_BonusS1Crl.setScoreList(vetScore);
                }
                break;
            case 2:
                {
                    m_BonusS2Crl.setScoreList(vetScore);
                }
                break;
            case 3:
                {
                    m_BonusS3Crl.setScoreList(vetScore);
                }
                break;
            case 4:
                {
                }
                break;
            default:
                break;
        }
    }

    public void callShowTarget()
    {
        switch (m_iCurScene)
        {
            case 1:
                {
                    m_BonusS1Crl.showTarget();
                }
                break;
            case 2:
                {
                    m_BonusS2Crl.showTarget();
                }
                break;
            case 3:
                {
                    m_BonusS3Crl.showTarget();
                }
                break;
            case 4:
                {
                    // Scene 4 additionally calls doActionIdle after showing its target.
                    m_BonusS4Crl.showTarget();
                    m_BonusS4Crl.doActionIdle();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unlike the other dispatchers this uses the scene argument rather than the stored scene, and
    /// scene 4 does nothing.
    /// </summary>
    public void playResult(int scene, int selIndex)
    {
        switch (scene)
        {
            case 1:
                {
                    m_BonusS1Crl.showKnife(selIndex);
                }
                break;
            case 2:
                {
                    m_BonusS2Crl.shoot(selIndex);
                }
                break;
            case 3:
                {
                    m_BonusS3Crl.swing(selIndex);
                }
                break;
            case 4:
                {
                }
                break;
            default:
                break;
        }
    }

    /***************************夥伴事件****************************/
    private void _cbSceneSelIndex(int selIndex)
    {
        Debug.LogError("select index = " + selIndex);
        if (m_cbBtnSel != null)
        {
            m_cbBtnSel(selIndex);
        }
    }


    /// <summary>
    /// Scene id and win flag are ignored; every finished scene raises the same m_cbBonusSceneOver.
    /// </summary>
    private void _bonusSceneFinish(int sceneID, bool isWin)
    {
        if (m_cbBonusSceneOver != null)
        {
            m_cbBonusSceneOver();
        }
    }
}
