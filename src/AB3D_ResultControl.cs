/*
 * Builds and animates the end-of-round result screen from the prize data held in
 * AnimalBand3D_GameData. ShowResult reads the prize type and turns on one award layout. It fills
 * that layout's animal and poker sprites and odds labels through EditNormalAwardPart,
 * EditAnimalPart and EditPokerPart, and marks the winning bet buttons with SetWinBright. Each
 * branch then starts the ShowWinMoney coroutine, which after a delay slides the bet panel up and,
 * when there is a win, scales in a tiered win label whose digits CountWinMoney rolls through the
 * _onWinRolling and _onWinFinish callbacks. The bet buttons in m_resultBetBtn share one index
 * layout, with twelve animal-colour slots at 0 to 11 and three poker slots at 12 to 14, filled by
 * setOdds and setBetValue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AB3D_ResultControl : MonoBehaviour {
    /// <summary>
    /// One layout row per free-run count: row freeCount - 1 holds freeCount animal slots followed
    /// by one last entry used for the poker card, each with a local position and scale. For example
    /// three free runs use row 2, placing animals at x -330, -110 and 110 at scale 0.8 and the
    /// poker card at x 210. Rows for five or more runs split into an upper line at y 65 and a lower
    /// line at y -90, and the scale shrinks down to 0.5 for twelve runs, the largest count the
    /// table covers.
    /// </summary>
    private List<ResultSymbolInfo[]> _freeResultSymbolInfoList = new List<ResultSymbolInfo[]> {
        new ResultSymbolInfo[]{
            new ResultSymbolInfo(new Vector3(-150f,0,0), new Vector3(1f,1f,1f)),
            new ResultSymbolInfo(new Vector3(0,0,0), new Vector3(1f,1f,1f))},
        new ResultSymbolInfo[]{
            new ResultSymbolInfo(new Vector3(-300f,0,0), new Vector3(1f,1f,1f)),
            new ResultSymbolInfo(new Vector3(0,0,0), new Vector3(1f,1f,1f)),
            new ResultSymbolInfo(new Vector3(170,0,0), new Vector3(1f,1f,1f))},
        new ResultSymbolInfo[]{
            new ResultSymbolInfo(new Vector3(-330,0,0), new Vector3(0.8f,0.8f,1f)),
            new ResultSymbolInfo(new Vector3(-110,0,0), new Vector3(0.8f,0.8f,1f)),
            new ResultSymbolInfo(new Vector3(110,0,0), new Vector3(0.8f,0.8f,1f)),
            new ResultSymbolInfo(new Vector3(210,0,0), new Vector3(0.8f,0.8f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-360,0,0), new Vector3(0.7f,0.7f,1f)),
            new ResultSymbolInfo(new Vector3(-180,0,0), new Vector3(0.7f,0.7f,1f)),
            new ResultSymbolInfo(new Vector3(0,0,0), new Vector3(0.7f,0.7f,1f)),
            new ResultSymbolInfo(new Vector3(180,0,0), new Vector3(0.7f,0.7f,1f)),
            new ResultSymbolInfo(new Vector3(250,0,0), new Vector3(0.7f,0.7f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-240,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(0,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(240,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-240,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(0,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(150,-90,0), new Vector3(0.6f,0.6f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-200,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(0,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(200,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-300,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-100,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(100,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(215,-90,0), new Vector3(0.6f,0.6f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-300,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-100,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(100,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(300,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-300,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-100,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(100,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(215,-90,0), new Vector3(0.6f,0.6f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-270,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-90,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(90,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(270,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-360,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-180,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(0,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(180,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(270,-90,0), new Vector3(0.6f,0.6f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-320,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-160,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(0,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(160,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(320,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-320,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-160,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(0,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(160,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(230,-90,0), new Vector3(0.6f,0.6f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-320,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-160,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(0,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(160,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(320,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-400,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-240,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-80,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(80,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(240,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(310,-90,0), new Vector3(0.6f,0.6f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-400,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-240,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-80,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(80,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(240,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(400,65,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-400,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-240,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(-80,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(80,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(240,-90,0), new Vector3(0.6f,0.6f,1f)),
            new ResultSymbolInfo(new Vector3(310,-90,0), new Vector3(0.6f,0.6f,1f))},
        new ResultSymbolInfo[]{new ResultSymbolInfo(new Vector3(-330,65,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(-200,65,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(-70,65,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(70,65,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(200,65,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(330,65,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(-390,-90,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(-260,-90,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(-130,-90,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(0,-90,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(130,-90,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(260,-90,0), new Vector3(0.5f,0.5f,1f)),
            new ResultSymbolInfo(new Vector3(320,-90,0), new Vector3(0.5f,0.5f,1f))},
    };

    public UITexture _blackMask;
    public iG_UISpriteAnimation _title;
    public GameObject _normalAwardRoot;
    public UISprite _normalAwardAnimal;
    public UILabel _normalAwardAnimalOdds;
    public GameObject _normalAwardPokerSingleOddsRoot;
    public UISprite _normalAwardPokerSingle;
    public UILabel _normalAwardPokerSingleOdds;
    /// <summary>
    /// Shown instead of the single poker root when the poker prize is 3, with one odds label each
    /// for red, joker and black.
    /// </summary>
    public GameObject _normalAwardPokerWildRoot;
    public UILabel _normalAwardPokerWildOdds_Red;
    public UILabel _normalAwardPokerWildOdds_Joker;
    public UILabel _normalAwardPokerWildOdds_Black;
    public GameObject _animalPartRoot;
    public GameObject _pokerPartRoot;

    public GameObject _bonusAwardRoot;
    public UILabel _bonusAwardBonusOdds;

    public GameObject _colorAwardRoot;
    public GameObject _colorGameAnimalPart1;
    public GameObject _colorGameAnimalPart2;
    public GameObject _colorGameAnimalPart3;
    public GameObject _colorGameAnimalPart4;
    public GameObject _colorGamePokerPart;

    public GameObject _animalAwardRoot;
    public GameObject _animalGameAnimalPart1;
    public GameObject _animalGameAnimalPart2;
    public GameObject _animalGameAnimalPart3;
    public GameObject _animalGamePokerPart;

    public GameObject _freeAwardRoot;
    /// <summary>
    /// Card slots for free runs; when there are more runs than slots, only the first runs that fit
    /// are shown.
    /// </summary>
    public GameObject[] _freeGameAnimalPart;
    public GameObject _freeGamePokerPart;

    public GameObject _bigWinBlackMask;
    public GameObject _scaleRoot;

    public UILabel _megaBigWinLabel;
    public UILabel _youWinLabel;

    /// <summary>
    /// Rolls the win amount; it is built in Awake on a new child of the you-win label's parent and
    /// wired to _onWinRolling and _onWinFinish.
    /// </summary>
    private IG_NumberAnimation m_numAni;
    /// <summary>
    /// Kept invisible with alpha 0 on the same object as m_numAni; _onWinRolling copies its text
    /// into the visible tier label, so this label carries the current rolling value.
    /// </summary>
    private UILabel m_txtWinUpd;

    /// <summary>
    /// Set in Start from the singleton; case 5 of ShowResult uses its _extraOddsController, so
    /// ShowResult must not run before Start.
    /// </summary>
    private AB3D_GlobalResource GlobalResource;

    public UIButton m_showBetBtn;
    public UIButton m_closeBetBtn;

    /// <summary>
    /// Bet buttons in result order: for colour c (1 to 3) and animal a (1 to 4) the slot is (c - 1)
    /// * 4 + (4 - a), so colour 2 with animal 1 is slot 7. Slots 12, 13 and 14 take poker prizes 0,
    /// 1 and 2. SetWinBright, setOdds, setBetValue and the mainodds lookups all use this order, so
    /// the list needs at least fifteen entries.
    /// </summary>
    public List<AB3D_BetBtnHnd> m_resultBetBtn;

    public GameObject m_panelShowBet;
    /// <summary>
    /// One position tween shared by ShowResultPanel and CloseResultPanel, which rewrite its
    /// endpoints each time; the panel rests at y -640 when hidden and y 0 when shown.
    /// </summary>
    public TweenPosition m_twPosiPanel;

    /// <summary>
    /// GetAnimalSpriteName maps colour 1 to the red names, 2 to the green names and 3 to the yallow
    /// names, and animals 1 to 4 to lion, horse, penguin and squirrel.
    /// </summary>
    private string _allYallow = "all_yallow";
    private string _allGreen = "all_green";
    private string _allRed = "all_red";
    private string _lionYallow = "lion_yallow";
    private string _lionGreen = "lion_green";
    private string _lionRed = "lion_red";
    private string _horseYallow = "Horse_yallow";
    private string _horseGreen = "Horse_green";
    private string _horseRed = "Horse_red";
    private string _penguinYallow = "Penguin_yallow";
    private string _penguinGreen = "Penguin_green";
    private string _penguinRed = "Penguin_red";
    private string _squirrelYallow = "Squirrel_yallow";
    private string _squirrelGreen = "Squirrel_green";
    private string _squirrelRed = "Squirrel_red";

    /// <summary>
    /// GetPokerSpriteName returns _heart for poker prize 0, _spade for 1 and _joker for 2.
    /// </summary>
    private string _spade = "black_blue";
    private string _heart= "heart_blue";
    private string _joker = "joker_blue";

    /// <summary>
    /// Puts the bet panel at its hidden y of -640 and primes the slide tween so it starts from
    /// there, then creates the hidden rolling-number label and its animation.
    /// </summary>
    private void Awake()
    {
        m_panelShowBet.transform.localPosition = new Vector3(0, -640f, 0);

        m_twPosiPanel.enabled = false;
        m_twPosiPanel.style = UITweener.Style.Once;
        // With eventReceiver on this object, the method names that ShowResultPanel and
        // CloseResultPanel put in callWhenFinished are looked up on this component.
        m_twPosiPanel.eventReceiver = this.gameObject;
        m_twPosiPanel.from = new Vector3(0, -640f, 0);
        // Setting value as well as from places the tweened panel at the hidden start point,
        // matching the position set above.
        m_twPosiPanel.value = new Vector3(0, -640f, 0);
        m_twPosiPanel.to = new Vector3(0, 0, 0);

        // The rolling label sits under the same parent as _youWinLabel; only its text is used, so
        // it starts at "0" and stays transparent.
        GameObject newMoneyObj = NGUITools.AddChild(_youWinLabel.parent.gameObject, true);
        m_txtWinUpd = newMoneyObj.AddComponent<UILabel>();
        m_txtWinUpd.text = "0";
        m_txtWinUpd.alpha = 0;
        m_numAni = newMoneyObj.AddComponent<IG_NumberAnimation>();
        m_numAni.SetRollingCB(_onWinRolling);
        m_numAni.SetFinishRollingCB(_onWinFinish);
    }

    void Start () {
        GlobalResource = AB3D_GlobalResource.Instance;
        // Runs after Awake has set up the tween, so the screen starts hidden with every bet button
        // zeroed and locked.
        ClearResource();
    }
	
	void Update () {
	}

    /// <summary>
    /// Returns the screen to its hidden state. ShowResult only switches on the root it needs, so
    /// this reset is what turns off a layout left on by an earlier prize type.
    /// </summary>
    public void ClearResource()
    {
        _blackMask.gameObject.SetActive(false);
        _title.enabled = false;
        // Puts the title back on frame bb_000 and stops its animation until ShowResult plays it
        // again.
        _title.sprite.spriteName = "bb_000";
        _title.gameObject.SetActive(false);

        _normalAwardRoot.SetActive(false);
        _bonusAwardRoot.SetActive(false);
        _colorAwardRoot.SetActive(false);
        _animalAwardRoot.SetActive(false);
        _freeAwardRoot.SetActive(false);

        _bigWinBlackMask.SetActive(false);
        _megaBigWinLabel.gameObject.SetActive(false);
        _youWinLabel.gameObject.SetActive(false);

        // The scale tween is rewound and stopped, and the root shrunk to 0.01, the same start
        // scale ShowWinMoney uses before playing it.
        _scaleRoot.GetComponent<TweenScale>().ResetToBeginning();
        _scaleRoot.GetComponent<TweenScale>().enabled = false;
        _scaleRoot.transform.localScale = new Vector3(0.01f, 0.01f, 1f);

        // Cancels any ShowWinMoney or ChangeExtraOdds still waiting on its delay, so a delayed
        // reveal cannot fire after the reset.
        StopAllCoroutines();
        m_twPosiPanel.enabled = false;
        m_twPosiPanel.style = UITweener.Style.Once;
        m_twPosiPanel.eventReceiver = this.gameObject;

        m_twPosiPanel.from = new Vector3(0, -640f, 0);
        m_twPosiPanel.value = new Vector3(0, -640f, 0);
        m_twPosiPanel.to = new Vector3(0, 0, 0);


        m_panelShowBet.transform.localPosition = new Vector3(0, -640f, 0);

        // Each button gets its list index as m_iBetIndex and loses its bet, odds and changed-bet
        // sprite; setOdds and setBetValue refill them, and LOCK_RESULT replaces any highlight left
        // by SetWinBright.
        for (int i = 0; i < m_resultBetBtn.Count; i++)
        {
            m_resultBetBtn[i].m_iBetIndex = i;
            m_resultBetBtn[i].Bet = 0;
            m_resultBetBtn[i].Odds = 0;
            m_resultBetBtn[i].SetBetChangeSprite(false);
            m_resultBetBtn[i].setStatus(AB3D_BetBtnHnd.Status.LOCK_RESULT);
        }
    }

    /// <summary>
    /// Loops title frames 19 to 40. ShowResult passes this method as the finish callback of the
    /// one-shot intro of frames 0 to 19, so the loop picks up where the intro ends.
    /// </summary>
    public void PlayTitleLoopAnim()
    {
        _title.m_iStartIndex = 19;
        _title.m_iEndIndex = 40;
        _title.enabled = true;
        _title.PlayFromTo(19, 40, true, null);
    }

    public void ShowResult()
    {
        // The mask fades from alpha 0 to 1 over 0.5 seconds while the title intro plays.
        _blackMask.alpha = 0;
        _blackMask.gameObject.SetActive(true);
        TweenAlpha.Begin(_blackMask.gameObject, 0.5f, 1f);

        _title.gameObject.SetActive(true);
        _title.m_iStartIndex = 0;
        _title.m_iEndIndex = 19;
        _title.enabled = true;
        _title.PlayFromTo(0, 19, false, PlayTitleLoopAnim);

        // mainodds follows the bet button order, index (colour - 1) * 4 + (4 - animal): animal 1
        // of colour 1 is mainodds[3], and animal 4 of colour 3 is mainodds[8].
        List<short> mainodds = AnimalBand3D_GameData.m_mainOddsList;
        iG08_PrizeInfo prizeInfo = AnimalBand3D_GameData.m_prizeInfo;
        iG08_SpecialPrizeInfo specialPrizeInfo = prizeInfo.m_specialPrizeInfo;
        // Prize types 1, 5 and 6 use the normal single-result layout. Each known branch ends by
        // starting ShowWinMoney, and a type outside 1 to 6 leaves only the mask and title showing.
        sbyte Result_Type = prizeInfo.m_prizeType;
        sbyte resultAnimal = prizeInfo.m_resultAnimal;
        sbyte resultColor = prizeInfo.m_resultColor;
        sbyte pokerPrize = prizeInfo.m_pokerPrize;

        //  2 - 多色獎勵遊戲  3 - 多動物獎勵遊戲  4 - 免費遊戲
        switch (Result_Type)
        {
            // Normal prize: one animal in one colour plus the poker result, with both parts
            // centred.
            case 1:
                _normalAwardRoot.SetActive(true);
                _animalPartRoot.transform.localPosition = new Vector3(0, 0, 0);
                _pokerPartRoot.transform.localPosition = new Vector3(0, 0, 0);
                EditNormalAwardPart();

                // Lights the winning animal button and the poker button or buttons for this
                // result.
                SetWinBright(resultAnimal, resultColor, pokerPrize);

                // The bet panel and win label appear two seconds after this call.
                StartCoroutine(ShowWinMoney(2));

                break;
            // All four animals of one colour win, and each card shows odds taken from the four
            // mainodds slots of that colour.
            case 2:
                _colorAwardRoot.SetActive(true);

                int lion_color = 0;
                int horse_color = 0;
                int penguin_color = 0;
                int squirrel_color = 0;
                // For colour 2 the odds come from mainodds 7, 6, 5 and 4 for animals 1 to 4; a
                // colour outside 1 to 3 leaves every odds value at 0.
                if (specialPrizeInfo.m_colorPrizeColor == 1)
                {
                    lion_color = mainodds[3];
                    horse_color = mainodds[2];
                    penguin_color = mainodds[1];
                    squirrel_color = mainodds[0];
                }
                else if (specialPrizeInfo.m_colorPrizeColor == 2)
                {
                    lion_color = mainodds[7];
                    horse_color = mainodds[6];
                    penguin_color = mainodds[5];
                    squirrel_color = mainodds[4];
                }
                else if (specialPrizeInfo.m_colorPrizeColor == 3)
                {
                    lion_color = mainodds[11];
                    horse_color = mainodds[10];
                    penguin_color = mainodds[9];
                    squirrel_color = mainodds[8];
                }

                EditAnimalPart(_colorGameAnimalPart1, 1, specialPrizeInfo.m_colorPrizeColor, lion_color);
                EditAnimalPart(_colorGameAnimalPart2, 2, specialPrizeInfo.m_colorPrizeColor, horse_color);
                EditAnimalPart(_colorGameAnimalPart3, 3, specialPrizeInfo.m_colorPrizeColor, penguin_color);
                EditAnimalPart(_colorGameAnimalPart4, 4, specialPrizeInfo.m_colorPrizeColor, squirrel_color);

                // One call per animal lights the four buttons of the winning colour, and each call
                // also sets the poker buttons to the same status again.
                SetWinBright(1, specialPrizeInfo.m_colorPrizeColor, pokerPrize);
                SetWinBright(2, specialPrizeInfo.m_colorPrizeColor, pokerPrize);
                SetWinBright(3, specialPrizeInfo.m_colorPrizeColor, pokerPrize);
                SetWinBright(4, specialPrizeInfo.m_colorPrizeColor, pokerPrize);

                EditPokerPart(_colorGamePokerPart, pokerPrize);

                StartCoroutine(ShowWinMoney(2));

                break;
            // One animal wins in all three colours. The three locals hold that animal's odds for
            // colours 1, 2 and 3 in order, and the three cards are filled with colours 1, 2 and 3.
            case 3:
                _animalAwardRoot.SetActive(true);

                int lion_animal = 0;
                int horse_animal = 0;
                int penguin_animal = 0;
                // For example animal symbol 2 reads mainodds 2, 6 and 10; a symbol outside 1 to 4
                // leaves all three at 0.
                if (specialPrizeInfo.m_animalPrizeAnimalSymbol == 1)
                {
                    lion_animal = mainodds[3];
                    horse_animal = mainodds[7];
                    penguin_animal = mainodds[11];
                }
                else if (specialPrizeInfo.m_animalPrizeAnimalSymbol == 2)
                {
                    lion_animal = mainodds[2];
                    horse_animal = mainodds[6];
                    penguin_animal = mainodds[10];
                }
                else if (specialPrizeInfo.m_animalPrizeAnimalSymbol == 3)
                {
                    lion_animal = mainodds[1];
                    horse_animal = mainodds[5];
                    penguin_animal = mainodds[9];
                }
                else if (specialPrizeInfo.m_animalPrizeAnimalSymbol == 4)
                {
                    lion_animal = mainodds[0];
                    horse_animal = mainodds[4];
                    penguin_animal = mainodds[8];
                }

                EditAnimalPart(_animalGameAnimalPart1, specialPrizeInfo.m_animalPrizeAnimalSymbol, 1, lion_animal);
                EditAnimalPart(_animalGameAnimalPart2, specialPrizeInfo.m_animalPrizeAnimalSymbol, 2, horse_animal);
                EditAnimalPart(_animalGameAnimalPart3, specialPrizeInfo.m_animalPrizeAnimalSymbol, 3, penguin_animal);
                
                SetWinBright(specialPrizeInfo.m_animalPrizeAnimalSymbol, 1, pokerPrize);
                SetWinBright(specialPrizeInfo.m_animalPrizeAnimalSymbol, 2, pokerPrize);
                SetWinBright(specialPrizeInfo.m_animalPrizeAnimalSymbol, 3, pokerPrize);

                EditPokerPart(_animalGamePokerPart, pokerPrize);

                StartCoroutine(ShowWinMoney(2));

                break;
            // Free runs: each item in m_freeRunList gets its own animal card laid out from
            // _freeResultSymbolInfoList, followed by the poker card.
            case 4:
                _freeAwardRoot.SetActive(true);
                // freeCount selects layout row freeCount - 1, so the table lookups below expect
                // between one and twelve runs.
                int freeCount = specialPrizeInfo.m_freeRunList.Count;
                // Every slot is hidden first, so only the slots switched on below are visible.
                for (int i = 0; i < _freeGameAnimalPart.Length; i++)
                {
                    _freeGameAnimalPart[i].SetActive(false);
                }

                // Stops at whichever is smaller, the number of slots or the number of runs.
                for (int i = 0; i < _freeGameAnimalPart.Length && i < freeCount; i++)
                {
                    _freeGameAnimalPart[i].SetActive(true);
                    // Slot i takes entry i of the chosen row; the last entry of the row is kept
                    // for the poker card.
                    _freeGameAnimalPart[i].transform.localPosition = _freeResultSymbolInfoList[freeCount - 1][i]._posi;
                    _freeGameAnimalPart[i].transform.localScale = _freeResultSymbolInfoList[freeCount - 1][i]._scale;

                    List<iG08_FreeRunItem> itemList = specialPrizeInfo.m_freeRunList;

                    int freeOdds = 0;
                    // Same odds index as elsewhere, (colour - 1) * 4 + (4 - animal): colour 3 with
                    // animal 2 gives mainodds[10]. An unknown colour or animal leaves freeOdds at
                    // 0.
                    if (itemList[i].m_color == 1)
                    {
                        if (itemList[i].m_animalSymbol == 1)
                        {
                            freeOdds = mainodds[3];
                        }
                        else if (itemList[i].m_animalSymbol == 2)
                        {
                            freeOdds = mainodds[2];
                        }
                        else if (itemList[i].m_animalSymbol == 3)
                        {
                            freeOdds = mainodds[1];
                        }
                        else if (itemList[i].m_animalSymbol == 4)
                        {
                            freeOdds = mainodds[0];
                        }
                    }
                    else if (itemList[i].m_color == 2)
                    {
                        if (itemList[i].m_animalSymbol == 1)
                        {
                            freeOdds = mainodds[7];
                        }
                        else if (itemList[i].m_animalSymbol == 2)
                        {
                            freeOdds = mainodds[6];
                        }
                        else if (itemList[i].m_animalSymbol == 3)
                        {
                            freeOdds = mainodds[5];
                        }
                        else if (itemList[i].m_animalSymbol == 4)
                        {
                            freeOdds = mainodds[4];
                        }
                    }
                    else if (itemList[i].m_color == 3)
                    {
                        if (itemList[i].m_animalSymbol == 1)
                        {
                            freeOdds = mainodds[11];
                        }
                        else if (itemList[i].m_animalSymbol == 2)
                        {
                            freeOdds = mainodds[10];
                        }
                        else if (itemList[i].m_animalSymbol == 3)
                        {
                            freeOdds = mainodds[9];
                        }
                        else if (itemList[i].m_animalSymbol == 4)
                        {
                            freeOdds = mainodds[8];
                        }
                    }

                    EditAnimalPart(_freeGameAnimalPart[i], itemList[i].m_animalSymbol, itemList[i].m_color, freeOdds);
                    // Lights the winning button of each run; runs that share an animal and colour
                    // land on the same button.
                    SetWinBright(itemList[i].m_animalSymbol, itemList[i].m_color, pokerPrize);
                }

                // The poker card takes the last entry of the row, for example x 210 at scale 0.8
                // for three runs.
                _freeGamePokerPart.transform.localPosition = _freeResultSymbolInfoList[freeCount - 1][_freeResultSymbolInfoList[freeCount - 1].Length - 1]._posi;
                _freeGamePokerPart.transform.localScale = _freeResultSymbolInfoList[freeCount - 1][_freeResultSymbolInfoList[freeCount - 1].Length - 1]._scale;
                EditPokerPart(_freeGamePokerPart, pokerPrize);

                StartCoroutine(ShowWinMoney(2));

                break;
            // Extra-odds prize: a normal result where m_resultOdds already includes the multiplier
            // m_extraOddsPrizeOdds.
            case 5:
                _normalAwardRoot.SetActive(true);
                _animalPartRoot.transform.localPosition = new Vector3(0, 0, 0);
                _pokerPartRoot.transform.localPosition = new Vector3(0, 0, 0);


                int changeRes = AnimalBand3D_GameData.m_prizeInfo.m_resultOdds;

                // The winning button gets the full odds and the LOCK_CHANGE_ODDS status instead of
                // LOCK_BRIGHT.
                SetWinBright(resultAnimal, resultColor, pokerPrize,changeRes);

                // EditNormalAwardPart writes the full odds, and the next lines replace the label
                // with the value before the multiplier; ChangeExtraOdds puts the full value back
                // 1.5 seconds later.
                EditNormalAwardPart();
                // Integer division: resultOdds 60 with extra odds 3 shows *20 first and *60 after
                // the delay. With 61 the label still shows *20, because the remainder is dropped.
                int baseOdds = changeRes / specialPrizeInfo.m_extraOddsPrizeOdds;
                _normalAwardAnimalOdds.text = "*" + baseOdds.ToString();
                // The extra-odds animation starts at one second, the label switch at 1.5 seconds
                // and the win panel at three, one second later than the other types.
                StartCoroutine(GlobalResource._extraOddsController.ExtraOddsJumpToResult(1f));
                StartCoroutine(ChangeExtraOdds(1.5f));
                StartCoroutine(ShowWinMoney(3));
                break;
            // Bonus prize: the normal layout plus a bonus card, with the animal part moved 100
            // units left and the poker part 100 units right to make room.
            case 6:
                _normalAwardRoot.SetActive(true);
                _bonusAwardRoot.SetActive(true);
                _animalPartRoot.transform.localPosition = new Vector3(-100, 0, 0);
                _pokerPartRoot.transform.localPosition = new Vector3(100, 0, 0);

                // Sums every bonus item, so items of 5 and 3 show *8; an empty list shows *0.
                int iBonusTotal = 0;
                for (int i = 0, cnt = specialPrizeInfo.m_bonusPrizeItem.Count; i < cnt; i++)
                {
                    iBonusTotal += specialPrizeInfo.m_bonusPrizeItem[i].m_bonusOdds;
                }
                _bonusAwardBonusOdds.text = "*" + iBonusTotal.ToString();

                // The winning button shows base odds plus bonus: resultOdds 10 with bonus 8 gives
                // 18. If the sum is not above 0, SetWinBright falls back to a plain highlight.
                int changeResLine = AnimalBand3D_GameData.m_prizeInfo.m_resultOdds + iBonusTotal;

                SetWinBright(resultAnimal, resultColor, pokerPrize, changeResLine);
                
                EditNormalAwardPart();
                StartCoroutine(ShowWinMoney(2));
                break;
        }
    }

    /// <summary>
    /// Waits, then redraws the normal award part, which sets the animal odds label back to the full
    /// m_resultOdds after case 5 showed the base value.
    /// </summary>
    IEnumerator ChangeExtraOdds(float delaytime) {
        yield return new WaitForSeconds(delaytime);

        EditNormalAwardPart();
    }

    /// <summary>
    /// Fills the normal layout from the current prize info: the animal sprite and odds, then either
    /// the three wild poker odds for prize 3 or the single poker sprite and its odds.
    /// </summary>
    public void EditNormalAwardPart()
    {
        iG08_PrizeInfo prizeInfo = AnimalBand3D_GameData.m_prizeInfo;
        List<short> pokerOdds = AnimalBand3D_GameData.m_pokerOddsList;

        _normalAwardAnimal.spriteName = GetAnimalSpriteName(prizeInfo.m_resultAnimal, prizeInfo.m_resultColor);
        _normalAwardAnimalOdds.text = "*" + prizeInfo.m_resultOdds.ToString();

        // Prize 3 shows all three poker odds: red from pokerOdds[0], black from [1] and joker from
        // [2].
        if (prizeInfo.m_pokerPrize == 3)
        {
            _normalAwardPokerSingleOddsRoot.SetActive(false);
            _normalAwardPokerWildRoot.SetActive(true);

            _normalAwardPokerWildOdds_Red.text = "*" + pokerOdds[0].ToString();
            _normalAwardPokerWildOdds_Joker.text = "*" + pokerOdds[2].ToString();
            _normalAwardPokerWildOdds_Black.text = "*" + pokerOdds[1].ToString();
        }
        else
        {
            _normalAwardPokerSingleOddsRoot.SetActive(true);
            _normalAwardPokerWildRoot.SetActive(false);

            _normalAwardPokerSingle.spriteName = GetPokerSpriteName(prizeInfo.m_pokerPrize);

            // Prizes 0, 1 and 2 take pokerOdds[0], [1] and [2]; any other value keeps the label's
            // old text.
            if (prizeInfo.m_pokerPrize == 0)
            {
                _normalAwardPokerSingleOdds.text = "*" + pokerOdds[0].ToString();
            }
            else if (prizeInfo.m_pokerPrize == 1)
            {
                _normalAwardPokerSingleOdds.text = "*" + pokerOdds[1].ToString();
            }
            else if (prizeInfo.m_pokerPrize == 2)
            {
                _normalAwardPokerSingleOdds.text = "*" + pokerOdds[2].ToString();
            }
        }
    }

    /// <summary>
    /// Colour picks the set (1 red, 2 green, 3 yallow) and animal 1 to 4 picks lion, horse, penguin
    /// or squirrel; any other pair returns an empty name.
    /// </summary>
    public string GetAnimalSpriteName(sbyte m_resultAnimal, sbyte m_resultColor)
    {
        if (m_resultColor == 1)
        {
            if (m_resultAnimal == 1)
            {
                return _lionRed;
            }
            else if (m_resultAnimal == 2)
            {
                return _horseRed;
            }
            else if (m_resultAnimal == 3)
            {
                return _penguinRed;
            }
            else if (m_resultAnimal == 4)
            {
                return _squirrelRed;
            }

            return string.Empty;
        }
        else if (m_resultColor == 2)
        {
            if(m_resultAnimal == 1)
            {
                return _lionGreen;
            }
            else if(m_resultAnimal == 2)
            {
                return _horseGreen;
            }
            else if(m_resultAnimal == 3)
            {
                return _penguinGreen;
            }
            else if(m_resultAnimal == 4)
            {
                return _squirrelGreen;
            }

            return string.Empty;
        }
        else if (m_resultColor == 3)
        {
            if (m_resultAnimal == 1)
            {
                return _lionYallow;
            }
            else if (m_resultAnimal == 2)
            {
                return _horseYallow;
            }
            else if (m_resultAnimal == 3)
            {
                return _penguinYallow;
            }
            else if (m_resultAnimal == 4)
            {
                return _squirrelYallow;
            }


            return string.Empty;
        }



        return string.Empty;
    }

    /// <summary>
    /// Poker prize 3 and any other value return empty; the wild case uses its own layout with no
    /// single sprite.
    /// </summary>
    public string GetPokerSpriteName(sbyte m_pokerPrize)
    {
        if (m_pokerPrize == 1)
        {
            return _spade;
        }
        else if (m_pokerPrize == 0)
        {
            return _heart;
        }
        else if (m_pokerPrize == 2)
        {
            return _joker;
        }

        return string.Empty;
    }

    /// <summary>
    /// Writes the sprite and the *odds label into the direct children named Animal and AnimalOdds
    /// of the given card; a child that is not found is skipped.
    /// </summary>
    public void EditAnimalPart(GameObject pAnimalPartRoot, sbyte m_resultAnimal, sbyte m_resultColor, int resultOdds)
    {
        GameObject go_animal = FindChild(pAnimalPartRoot, "Animal");
        if (go_animal != null)
        {
            go_animal.GetComponent<UISprite>().spriteName = GetAnimalSpriteName(m_resultAnimal, m_resultColor);
        }

        GameObject go_animalOdds = FindChild(pAnimalPartRoot, "AnimalOdds");
        if (go_animalOdds != null)
        {
            go_animalOdds.GetComponent<UILabel>().text = "*" + resultOdds.ToString();
        }
    }

    /// <summary>
    /// Fills a poker card through its direct children PokerOddsSingleUse and PokerOddsWildUse. It
    /// does nothing unless both are found, then shows one and hides the other by prize, with the
    /// same odds indices as EditNormalAwardPart.
    /// </summary>
    public void EditPokerPart(GameObject pPokerPartRoot, sbyte pPokerPrize)
    {
        GameObject go_pokerSingle = FindChild(pPokerPartRoot, "PokerOddsSingleUse");
        GameObject go_pokerWild = FindChild(pPokerPartRoot, "PokerOddsWildUse");
        List<short> pokerOdds = AnimalBand3D_GameData.m_pokerOddsList;

        if (go_pokerSingle != null && go_pokerWild != null)
        {
            if (pPokerPrize == 3)
            {
                go_pokerSingle.SetActive(false);
                go_pokerWild.SetActive(true);

                GameObject go_redOdds = FindChild(go_pokerWild, "RedOdds");
                GameObject go_jokerOdds = FindChild(go_pokerWild, "JokerOdds");
                GameObject go_blackOdds = FindChild(go_pokerWild, "BlackOdds");

                if (go_redOdds != null)
                {
                    go_redOdds.GetComponent<UILabel>().text = "*" + pokerOdds[0].ToString();
                }
                if (go_jokerOdds != null)
                {
                    go_jokerOdds.GetComponent<UILabel>().text = "*" + pokerOdds[2].ToString();
                }
                if (go_blackOdds != null)
                {
                    go_blackOdds.GetComponent<UILabel>().text = "*" + pokerOdds[1].ToString();
                }
            }
            else
            {
                go_pokerSingle.SetActive(true);
                go_pokerWild.SetActive(false);

                GameObject go_poker = FindChild(go_pokerSingle, "Poker");
                if (go_poker != null)
                {
                    go_poker.GetComponent<UISprite>().spriteName = GetPokerSpriteName(pPokerPrize);
                }

                GameObject go_pokerOdds = FindChild(go_pokerSingle, "PokerOdds");
                if (go_pokerOdds != null)
                {
                    if (pPokerPrize == 0)
                    {
                        go_pokerOdds.GetComponent<UILabel>().text = "*" + pokerOdds[0].ToString();
                    }
                    else if (pPokerPrize == 1)
                    {
                        go_pokerOdds.GetComponent<UILabel>().text = "*" + pokerOdds[1].ToString();
                    }
                    else if (pPokerPrize == 2)
                    {
                        go_pokerOdds.GetComponent<UILabel>().text = "*" + pokerOdds[2].ToString();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs after the delay set by each prize type: slides the bet panel up, then, only for a
    /// positive total win, shows the dark mask and the tier label at 0 and plays the scale-in
    /// tween.
    /// </summary>
    IEnumerator ShowWinMoney(float delaytime)
    {
        yield return new WaitForSeconds(delaytime);

        ShowResultPanel();

        if (AnimalBand3D_GameData.m_iTotalWin > 0)
        {
            _bigWinBlackMask.SetActive(true);
            // Starting from 0.01 lets the tween grow the label in from almost nothing.
            _scaleRoot.transform.localScale = new Vector3(0.01f, 0.01f, 1f);

            // Tiers: up to YouWinOdds shows Y, above that up to BigWinOdds shows B on the same
            // label, and anything larger shows M on the mega label.
            if (AnimalBand3D_GameData.m_iTotalWin <= AnimalBand3D_GameData.YouWinOdds)
            {
                _youWinLabel.gameObject.SetActive(true);
                _youWinLabel.text = "Y 0";
            }
            else if (AnimalBand3D_GameData.m_iTotalWin > AnimalBand3D_GameData.YouWinOdds && AnimalBand3D_GameData.m_iTotalWin <= AnimalBand3D_GameData.BigWinOdds)
            {
                _youWinLabel.gameObject.SetActive(true);
                _youWinLabel.text = "B 0";
            }
            else
            {
                _megaBigWinLabel.gameObject.SetActive(true);
                _megaBigWinLabel.text = "M 0";
            }

            // ResetToBeginning rewinds the tween so it replays from its start for each result.
            TweenScale twScale = _scaleRoot.GetComponent<TweenScale>();
            if (twScale != null)
            {
                twScale.ResetToBeginning();
                twScale.enabled = true;
                twScale.Play();
            }
        }
    }

    /// <summary>
    /// Starts the number roll toward the win converted by CreditToCent, taking two seconds for the
    /// Y tier and three for the larger tiers; with no win nothing rolls.
    /// </summary>
    public void CountWinMoney()
    {
        if (AnimalBand3D_GameData.m_iTotalWin > 0)
        {
            if (AnimalBand3D_GameData.m_iTotalWin <= AnimalBand3D_GameData.YouWinOdds)
            {
                m_numAni.SetRollingTime(2);
            }
            else
            {
                m_numAni.SetRollingTime(3);
            }
            // Putting the counter at zero first makes each roll start from nothing rather than
            // from the last result.
            m_numAni.SetTargetNumberNow(0);
            m_numAni.SetTargetNumber(iG_RatioCtrl.Instance.CreditToCent(AnimalBand3D_GameData.m_iTotalWin));
        }
    }

    /// <summary>
    /// Called on each rolling step: picks the tier with the same thresholds as ShowWinMoney and
    /// copies the hidden label's current text into that tier's label.
    /// </summary>
    private void _onWinRolling()
    {
        float fCredit = AnimalBand3D_GameData.m_iTotalWin;
        if (fCredit > 0)
        {
            // The Y and B labels are only updated while they do not yet show the final
            // CreditToCent value.
            if (fCredit <= AnimalBand3D_GameData.YouWinOdds && _youWinLabel.text != "Y " + iG_RatioCtrl.Instance.CreditToCent(fCredit))
            {
                _youWinLabel.text = "Y " + m_txtWinUpd.text;
            }
            else if (fCredit > AnimalBand3D_GameData.YouWinOdds && fCredit <= AnimalBand3D_GameData.BigWinOdds && _youWinLabel.text != "B " + iG_RatioCtrl.Instance.CreditToCent(fCredit))
            {
                _youWinLabel.text = "B " + m_txtWinUpd.text;
            }
            else if (_megaBigWinLabel.text != "M " + iG_RatioCtrl.Instance.CreditToCent(fCredit))
            {
                _megaBigWinLabel.text = "M " + m_txtWinUpd.text;
            }
        }
    }

    /// <summary>
    /// At the end of the roll, writes the exact converted total into the tier label, so the shown
    /// amount ends on the CreditToCent result.
    /// </summary>
    private void _onWinFinish()
    {
        if (AnimalBand3D_GameData.m_iTotalWin > 0)
        {
            int finishValue = iG_RatioCtrl.Instance.CreditToCent(AnimalBand3D_GameData.m_iTotalWin);
            if (AnimalBand3D_GameData.m_iTotalWin <= AnimalBand3D_GameData.YouWinOdds)
            {
                _youWinLabel.text = "Y " + finishValue;
            }
            else if (AnimalBand3D_GameData.m_iTotalWin > AnimalBand3D_GameData.YouWinOdds && AnimalBand3D_GameData.m_iTotalWin <= AnimalBand3D_GameData.BigWinOdds)
            {
                _youWinLabel.text = "B " + finishValue;
            }
            else
            {
                _megaBigWinLabel.text = "M " + finishValue;
            }
        }
    }

    /// <summary>
    /// Copies the main odds into buttons 0 to count - 1 and the three poker odds into 12, 13 and
    /// 14; null input is logged and nothing changes. More than twelve main odds would reach the
    /// poker slots and then be overwritten.
    /// </summary>
    public void setOdds(List<short> vecMainOdds, List<short> vecPokerOdds)
    {
        if (vecMainOdds == null || vecPokerOdds == null)
        {
            DebugConsole.LogError("err: vecMainOdds or vecPokerOdds is null");
            return;
        }

        int iBtnCount = vecMainOdds.Count;
        for (int i = 0; i < iBtnCount; ++i)
        {
            m_resultBetBtn[i].Odds = vecMainOdds[i];
        }

        // poker, 3 bets
        m_resultBetBtn[12].Odds = vecPokerOdds[0];
        m_resultBetBtn[13].Odds = vecPokerOdds[1];
        m_resultBetBtn[14].Odds = vecPokerOdds[2];
    }

    /// <summary>
    /// Each stored bet is shown divided by 10, so 250 becomes 25.0, and buttons with a bet above 0
    /// switch to the changed-bet sprite. Buttons with no bet keep the sprite state ClearResource
    /// left them in.
    /// </summary>
    public void setBetValue(List<int> vecMainbet, List<int> vecPokerbet)
    {
        int iBtnCount = vecMainbet.Count;
        for (int i = 0; i < iBtnCount; ++i)
        {
            m_resultBetBtn[i].Bet = vecMainbet[i] / 10f;
            if (m_resultBetBtn[i].Bet > 0)
            {
                m_resultBetBtn[i].SetBetChangeSprite(true);
            }
        }

        // poker, 3 bets
        m_resultBetBtn[12].Bet = vecPokerbet[0] / 10f;
        if (m_resultBetBtn[12].Bet > 0)
        {
            m_resultBetBtn[12].SetBetChangeSprite(true);
        }
        m_resultBetBtn[13].Bet = vecPokerbet[1] / 10f;
        if (m_resultBetBtn[13].Bet > 0)
        {
            m_resultBetBtn[13].SetBetChangeSprite(true);
        }
        m_resultBetBtn[14].Bet = vecPokerbet[2] / 10f;
        if (m_resultBetBtn[14].Bet > 0)
        {
            m_resultBetBtn[14].SetBetChangeSprite(true);
        }
    }

    //斜拉式呼叫
    public void ShowResultPanel()
    {
        // The slide tween is reused in both directions, so from, value and to are rewritten before
        // each play, and ResetToBeginning rewinds it to the start of the new path.
        m_twPosiPanel.from = new Vector3(0, -640, 0);
        m_twPosiPanel.value = new Vector3(0, -640, 0);
        m_twPosiPanel.ResetToBeginning();
        m_twPosiPanel.to = new Vector3(0, 0, 0);
        // The finish method is named by string and looked up on eventReceiver, which Awake and
        // ClearResource set to this object.
        m_twPosiPanel.callWhenFinished = "ShowResultPanelOK";
        m_twPosiPanel.enabled = true;
    }

    //結束後呼叫的東東
    public void ShowResultPanelOK()
    {
    }

    //斜拉式呼叫
    public void CloseResultPanel()
    {
        // Reverse of ShowResultPanel: slides from y 0 down to the hidden y of -640.
        m_twPosiPanel.from = new Vector3(0, 0, 0);
        m_twPosiPanel.value = new Vector3(0, 0, 0);
        m_twPosiPanel.ResetToBeginning();
        m_twPosiPanel.to = new Vector3(0, -640, 0);
        m_twPosiPanel.callWhenFinished = "CloseResultPanelOK";
        m_twPosiPanel.enabled = true;
    }

    //結束後呼叫的東東
    public void CloseResultPanelOK()
    {
    }

    #region Result Highlight

    /// <summary>
    /// Lights the button for one animal and colour through the shared index layout (animal 3 with
    /// colour 2 gives slot 5), then the poker buttons for m_pokerPrize. A positive iChgOdds
    /// replaces that button's odds and uses LOCK_CHANGE_ODDS; the default -1 keeps the odds set by
    /// setOdds.
    /// </summary>
    public void SetWinBright(sbyte m_resultAnimal, sbyte m_resultColor, sbyte m_pokerPrize, int iChgOdds = -1)
    {
        AB3D_BetBtnHnd winHnd = null;

        if (m_resultColor == 1)
        {
            if (m_resultAnimal == 1)
            {
                winHnd = m_resultBetBtn[3];
            }
            else if (m_resultAnimal == 2)
            {
                winHnd = m_resultBetBtn[2];
            }
            else if (m_resultAnimal == 3)
            {
                winHnd = m_resultBetBtn[1];
            }
            else if (m_resultAnimal == 4)
            {
                winHnd = m_resultBetBtn[0];
            }
        }
        else if (m_resultColor == 2)
        {
            if (m_resultAnimal == 1)
            {
                winHnd = m_resultBetBtn[7];
            }
            else if (m_resultAnimal == 2)
            {
                winHnd = m_resultBetBtn[6];
            }
            else if (m_resultAnimal == 3)
            {
                winHnd = m_resultBetBtn[5];
            }
            else if (m_resultAnimal == 4)
            {
                winHnd = m_resultBetBtn[4];
            }
        }
        else if (m_resultColor == 3)
        {
            if (m_resultAnimal == 1)
            {
                winHnd = m_resultBetBtn[11];
            }
            else if (m_resultAnimal == 2)
            {
                winHnd = m_resultBetBtn[10];
            }
            else if (m_resultAnimal == 3)
            {
                winHnd = m_resultBetBtn[9];
            }
            else if (m_resultAnimal == 4)
            {
                winHnd = m_resultBetBtn[8];
            }
        }

        // An animal or colour outside the known values finds no button, so only the poker
        // highlight below applies.
        if (winHnd != null)
        {
            if (iChgOdds > 0)
            {
                winHnd.Odds = iChgOdds;
                winHnd.setStatus(AB3D_BetBtnHnd.Status.LOCK_CHANGE_ODDS);
            }
            else
            {
                winHnd.setStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
            }
        }

        // Prizes 0, 1 and 2 light slots 12, 13 and 14, prize 3 lights all three, and any other
        // value lights none.
        if (m_pokerPrize == 1)
        {
            m_resultBetBtn[13].setStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
        }
        else if (m_pokerPrize == 0)
        {
            m_resultBetBtn[12].setStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
        }
        else if (m_pokerPrize == 2)
        {
            m_resultBetBtn[14].setStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
        }
        else if (m_pokerPrize == 3)
        {
            m_resultBetBtn[12].setStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
            m_resultBetBtn[13].setStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
            m_resultBetBtn[14].setStatus(AB3D_BetBtnHnd.Status.LOCK_BRIGHT);
        }
    }

    #endregion

    /// <summary>
    /// Looks up the root object by name, then returns the first direct child whose name matches
    /// exactly, or null; deeper descendants are not searched.
    /// </summary>
    private GameObject FindChild(string pRoot, string pName)
    {
        if (pRoot == null)
        {
            return null;
        }

        Transform e = GameObject.Find(pRoot).GetComponent<Transform>();
        foreach (Transform child in e)
        {
            if (child.gameObject.name == pName)
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search, starting from a GameObject already at hand; EditAnimalPart and EditPokerPart
    /// rely on their labels being direct children of the card roots.
    /// </summary>
    private GameObject FindChild(GameObject pRoot, string pName)
    {
        if (pRoot == null)
        {
            return null;
        }

        Transform e = pRoot.GetComponent<Transform>();
        foreach (Transform child in e)
        {
            if (child.gameObject.name == pName)
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Local position and scale for one slot in the free-run layout table.
    /// </summary>
    private class ResultSymbolInfo {
        public Vector3 _posi;
        public Vector3 _scale;

        public ResultSymbolInfo(Vector3 posi, Vector3 scale) {
            _posi = posi;
            _scale = scale;
        }
    }
}
