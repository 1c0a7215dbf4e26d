/*
 * A scene-wide singleton that holds inspector-assigned references to the bet panel, top and slot
 * bars, stage, wheel, bonus modes and sound manager, and publishes itself through the static
 * Instance when it wakes. Other code resets per-round state through ClearNewTurn or SetBetting,
 * which forward to each mode's own clear routine. It also asks this class to play result voices,
 * which map small result codes to clip fields on the sound manager. The good-luck word card is
 * hidden at Start, on each new turn and by CloseGoodLuckWord.
 */
using UnityEngine;

public class AB3D_GlobalResource : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so reading Instance before this component has woken returns null; a second
    /// instance waking later replaces the first.
    /// </summary>
    static AB3D_GlobalResource m_Instance;

    public AB3D_BetPanelMgr BetPanelMgr;
    public IG_TopBar TopBar;
    public IG_SlotBar SlotBar;

    public AnimalStageControl _animalStageController;
    public StageBackGround _stageBackGround;
    public ExtraOddsControl _extraOddsController;
    public AnimalBand3D_BonusGame _animalBand3D_BonusGame;
    public AB3D_WheelHnd _aB3D_WheelHnd;
    public AnimalBand3D_FreeGame _animalBand3D_FreeGame;
    public AB3D_ResultControl _aB3D_ResultController;
    public AnimalBand3D_ColorGame _animalBand3D_ColorGame;
    public AnimalBand3D_AnimalGame _animalBand3D_AnimalGame;
    public AnimalBand3D_SoundMgr _animalBand3D_SoundMgr;

    public AnimalBand3D_TimeOutChk TimeOutChk;

    public GameObject WaitPanelRoot;
    public GameObject InfoPagePanelRoot;

    public GameObject GoodLuckWordObj;
	public UILabel m_txtRoundNo;

    public static AB3D_GlobalResource Instance {
        get {
            return m_Instance;
        }
    }

    void Awake()
    {
        // Assigned before the reference checks, so Instance is available even when some checks
        // below log errors; Debug.LogError only logs and does not stop Awake.
        m_Instance = this;

        if (BetPanelMgr == null)
        {
            Debug.LogError("請將 BetPanelMgr 拖進來");
        }

        if (TopBar == null)
        {
            Debug.LogError("請將 IG_TopBar 拖進來");
        }

        if (SlotBar == null)
        {
            Debug.LogError("請將 IG_SlotBar 拖進來");
        }

        if (TimeOutChk == null)
        {
            Debug.LogError("請把 Monkey3D_TimeOutChk 拖進來");
        }

        if (_animalStageController == null)
        {
            Debug.LogError("請把 _animalStageController 拖進來");
        }
        if (_stageBackGround == null)
        {
            Debug.LogError("請把 _stageBackGround 拖進來");
        }
        if (_aB3D_WheelHnd == null)
        {
            Debug.LogError("請把 _aB3D_WheelHnd 拖進來");
        }
        if (_extraOddsController == null)
        {
            Debug.LogError("請把 _extraOddsController 拖進來");
        }
        if (_animalBand3D_FreeGame == null)
        {
            Debug.LogError("請把 _animalBand3D_FreeGame 拖進來");
        }
        if (_aB3D_ResultController == null)
        {
            Debug.LogError("請把 _aB3D_ResultController 拖進來");
        }
        if (_animalBand3D_ColorGame == null)
        {
            Debug.LogError("請把 _animalBand3D_ColorGame 拖進來");
        }
        if (_animalBand3D_AnimalGame == null)
        {
            Debug.LogError("請把 _animalBand3D_AnimalGame 拖進來");
        }

        if (_animalBand3D_SoundMgr == null)
        {
           Debug.LogError("請把 _animalBand3D_SoundMgr 拖進來");
        }

        if (GoodLuckWordObj == null)
        {
            Debug.LogError("請把 GoodLuckWordObj 拖進來");
        }
    }

    void Start()
    {
        // Start runs after every Awake in the scene, so the card is hidden before the first round
        // begins.
        GoodLuckWordObj.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
   
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// Resets the stage and background first, then extra odds, bonus, free, color and animal game
    /// state. It also hides the good-luck card. This is a wider reset than SetBetting.
    /// </summary>
    public void ClearNewTurn()
    {
        _animalStageController.ClearNewTurn();

        _stageBackGround.ClearNewTurn(); //3. 背景、轉輪背景控制

        _extraOddsController.ClearResource();

        _animalBand3D_BonusGame.ClearResource();

        _animalBand3D_FreeGame.ClearResource(); //4. FreeGame

        _animalBand3D_ColorGame.ClearResource(); //7.顏色遊戲
        _animalBand3D_AnimalGame.ClearResource(); //8.圖案遊戲

        GoodLuckWordObj.SetActive(false);
    }

    //需要在betting時清掉的trigger
    public void SetBetting()
    {
        // Clears only the stage, background and extra-odds state. The bonus game gets SetBetting
        // rather than ClearResource. The free, color and animal games and the good-luck card are
        // left as they are, unlike in ClearNewTurn.
        _animalStageController.ClearNewTurn();
        _stageBackGround.ClearNewTurn();

        _extraOddsController.ClearResource();
        _animalBand3D_BonusGame.SetBetting();
    }

    //撲克牌轉一轉結束的callback
    public void PokerReelStopCB()
    {
        // The poker prize code selects one clip: 3 plays the wild clip, 0 heart, 1 spade and 2
        // joker; any other value plays nothing.
        if (AnimalBand3D_GameData.m_prizeInfo.m_pokerPrize == 3)
        {
            // Every Play call in this class passes false and -1.0f except the solo clips in
            // PlayWinAnimalSolo, which pass true.
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._wild, false, -1.0f);
        }
        else if (AnimalBand3D_GameData.m_prizeInfo.m_pokerPrize == 0)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._heart, false, -1.0f);
        }
        else if (AnimalBand3D_GameData.m_prizeInfo.m_pokerPrize == 1)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._spade, false, -1.0f);
        }
        else if (AnimalBand3D_GameData.m_prizeInfo.m_pokerPrize == 2)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._joker, false, -1.0f);
        }
    }

    //顏色猜中
    public void PlayWinColorVoice(sbyte m_resultColor)
    {
        // Color codes 1, 2 and 3 map to the red, green and yellow clips; 0 or any other value
        // plays nothing.
        if (m_resultColor == 1)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._red, false, -1.0f);
        }
        else if (m_resultColor == 2)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._green, false, -1.0f);
        }
        else if (m_resultColor == 3)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._yellow, false, -1.0f);
        }
    }

    //動物猜中
    public void PlayWinAnimalVoice(sbyte m_resultAnimal)
    {
        // Animal codes 1 to 4 map to lion, zebra, penguin and squirrel. PlayWinAnimalBark and
        // PlayWinAnimalSolo use the same codes, so one result value can drive all three calls.
        if (m_resultAnimal == 1)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._lion, false, -1.0f);
        }
        else if (m_resultAnimal == 2)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._zebra, false, -1.0f);
        }
        else if (m_resultAnimal == 3)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._penguin, false, -1.0f);
        }
        else if (m_resultAnimal == 4)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._squirrel, false, -1.0f);
        }
    }

    //動物叫聲
    public void PlayWinAnimalBark(sbyte m_resultAnimal)
    {
        if (m_resultAnimal == 1)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._lionVoice,false,-1.0f);
        }
        else if (m_resultAnimal == 2)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._zebraVoice,false, -1.0f);
        }
        else if (m_resultAnimal == 3)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._penguinVoice, false, -1.0f);
        }
        else if (m_resultAnimal == 4)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._squirrelVoice, false, -1.0f);
        }
    }

    //動物演奏聲
    public void PlayWinAnimalSolo(sbyte m_resultAnimal)
    {
        if (m_resultAnimal == 1)
        {
            // Unlike every other Play call here, the solo clips pass true as the second argument.
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._lionSolo,true, -1.0f);
        }
        else if (m_resultAnimal == 2)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._zebraSolo, true, -1.0f);
        }
        else if (m_resultAnimal == 3)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._penguinSolo, true, -1.0f);
        }
        else if (m_resultAnimal == 4)
        {
            _animalBand3D_SoundMgr.Play(_animalBand3D_SoundMgr._squirrelSolo, true, -1.0f);
        }
    }

    //關掉字卡
    public void CloseGoodLuckWord()
    {
        // The tween is rewound before it is disabled, so the next time it is enabled it starts
        // from its beginning rather than from where it was cut off.
        GoodLuckWordObj.GetComponent<TweenAlpha>().ResetToBeginning();
        GoodLuckWordObj.GetComponent<TweenAlpha>().enabled = false;
        GoodLuckWordObj.SetActive(false);
    }

}
