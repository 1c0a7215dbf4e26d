/*
 * Runs the screen transitions between the main game, the free-game intro animation and the free
 * game itself. Each public stage method activates this object, whose TweenColor fades over the
 * scene, and starts a coroutine. The coroutine waits, swaps which scene objects are active and
 * registers _init as the fade's finish callback, so the object hides and its tweens rewind once
 * the fade ends. ShowFreeGame also sets the answer sprite and lights the FreeBack cells of the
 * free symbol, and m_bFreeGameState tells other code when the free-game switch has settled.
 */
using UnityEngine;
using System.Collections;

public class Aladdin_ChangeStage : MonoBehaviour
{
    public UnityEngine.GameObject MainGame;
	public UnityEngine.GameObject MainGameSymbol;
	public UnityEngine.GameObject NumMark;
	public UnityEngine.GameObject FreeGame;
	public UnityEngine.GameObject FreeGameUI;
	public UnityEngine.GameObject FreeGameAni;
	public UnityEngine.GameObject FreeGameAniBack;
	public UnityEngine.GameObject ShowFreeGameWord;
	public UILabel FreeCount;
	public UnityEngine.GameObject[] FreeBack;
	private TweenColor m_twBlackGround;
	private TweenScale m_twAnserScale;
	public TweenPosition m_twAnserAni = null;
	public UISprite m_sprAnser;
	private Aladdin_SlotBtnMgr SlotBtnMgr;
	private Aladdin_GlobalResource GlobalResource;
	private Aladdin_SoundMgr SoundMgr;
	private string SymbolName;
	public IG_SlotBar SlotBar;
	/// <summary>
	/// Set false at the start of ShowFreeGame and ShowFreeGameAni and true only after
	/// ShowFreeGame's last wait; SetFreeGameState lets other code change it as well.
	/// </summary>
	private bool m_bFreeGameState;
	/*==============================================
	* 函數名稱：	Start
	*===============================================
	* 程式功能：	初始化		
	*==============================================*/
	void Start () 
	{
		m_twBlackGround = GetComponent<TweenColor>();
		m_twAnserScale = m_twAnserAni.GetComponent<TweenScale>();
		SlotBtnMgr = Aladdin_SlotBtnMgr.Instance;
		GlobalResource = Aladdin_GlobalResource.Instance;
		SoundMgr = GlobalResource.SoundMgr;
	}
	
	/*==============================================
	* 函數名稱：	FreeGameStage
	*===============================================
	* 程式功能：	FreeGame階段
	*==============================================*/
	public void FreeGameStage()
	{
		// The free-game fade runs five seconds; _init puts the duration back to 4, so
		// MainGameStage and FreeGameAniStage use 4 seconds after the first reset.
		m_twBlackGround.duration = 5f;
		gameObject.SetActive(true);
		StartCoroutine(ShowFreeGame());
	}
	IEnumerator ShowFreeGame()
	{
		m_bFreeGameState = false;
		// The answer sprite comes from the same symbol number that the reel loop below matches
		// against.
		m_sprAnser.spriteName = _SymbolName(Aladdin_GameData.m_iFreeSymbol);
		m_twAnserAni.gameObject.SetActive(true);
		// The answer animation stays visible for 2.5 s before the scene under the fade is swapped
		// and it is hidden again.
		yield return new WaitForSeconds(2.5f);		
		SoundMgr.Play(SoundMgr.BGM_FREEGAME_BG,true,1f,-1,1f,true);
		GlobalResource.FGAnimationMgr.init();
		GlobalResource.YouWinHnd._init();
		GlobalResource.NumMarkMgr._init();
		GlobalResource.SymbolAnimationMgr.init();
		GlobalResource.ShowResultMgr.clear();
		m_twAnserAni.gameObject.SetActive(false);
		FreeGame.SetActive(true);
		ShowFreeGameWord.SetActive(false);
		FreeGameUI.SetActive(true);
		MainGameSymbol.SetActive(true);
		NumMark.SetActive(true);
		FreeGameAniBack.SetActive(false);
		FreeGameAni.SetActive(false);
		// Each reel cell (0–14) holding the free symbol lights its FreeBack entry; indexChange
		// gives that entry's position, so FreeBack needs at least 23 entries whenever the last
		// cell can match.
		int index = 0;
		for(int i = 0;i<Aladdin_GameData.m_mainReelFace.Count;i++)
		{
			if(Aladdin_GameData.m_mainReelFace[i] == Aladdin_GameData.m_iFreeSymbol)
			{
				index = indexChange(i);
				FreeBack[index].SetActive(true);
			}
		}
		// Clearing first leaves exactly one _init on the fade; each stage adds it again, and
		// without the Clear repeated switches would stack callbacks.
		m_twBlackGround.onFinished.Clear();
		m_twBlackGround.onFinished.Add(new EventDelegate(new EventDelegate.Callback(_init)));
		// GetFreeGameState reports true only after this further 1.5 s, four seconds after the
		// coroutine began.
		yield return new WaitForSeconds(1.5f);
		m_bFreeGameState = true;
	}
	/*==============================================
	* 函數名稱：	MainGameStage
	*===============================================
	* 程式功能：	MainGame階段
	*==============================================*/
	public void MainGameStage()
	{
		gameObject.SetActive(true);
		StartCoroutine(ShowMainGame());
	}
	IEnumerator ShowMainGame()
	{
		yield return new WaitForSeconds(2f);
		// Puts the reels back to the main-game faces held in m_TempMainReel before the main game
		// is shown again.
		System.Collections.Generic.List<int> vecRes = GlobalResource.MainGameMgr.m_TempMainReel;
		GlobalResource.SpinReelCtrl.setSymbolReelGroupData(vecRes.ToArray());
		SoundMgr.StopMusic();
		FreeGame.SetActive(false);
		FreeGameUI.SetActive(false);
		MainGame.SetActive(true);
		// Hides every free-symbol highlight that ShowFreeGame may have lit.
		for(int i = 0;i<FreeBack.Length;i++)
		{
			FreeBack[i].SetActive(false);
		}
		SlotBtnMgr.setSlotBtnStu(10000 , false);
		m_twBlackGround.onFinished.Clear();
		m_twBlackGround.onFinished.Add(new EventDelegate(new EventDelegate.Callback(_init)));
	}
	/*==============================================
	* 函數名稱：	FreeGameAniStage
	*===============================================
	* 程式功能：	FreeGameAni階段
	*==============================================*/
	public void FreeGameAniStage()
	{
		gameObject.SetActive(true);
		StartCoroutine(ShowFreeGameAni());
	}
	IEnumerator ShowFreeGameAni()
	{
		m_bFreeGameState = false;
		yield return new WaitForSeconds(2f);
		SoundMgr.Play(SoundMgr.VOICE_FREEGAME_GIANT_BG,true,-1f,-1,0f,true);
		GlobalResource.SymbolAnimationMgr.init();
		GlobalResource.ShowResultMgr.HitBox.clear();
		MainGame.SetActive(false);
		MainGameSymbol.SetActive(false);
		NumMark.SetActive(false);
		ShowFreeGameWord.SetActive(false);
		FreeGameAni.SetActive(true);
		FreeGameAniBack.SetActive(true);
		SlotBtnMgr.setSlotBtnStu(10031 , false);
		m_twBlackGround.onFinished.Clear();
		m_twBlackGround.onFinished.Add(new EventDelegate(new EventDelegate.Callback(_init)));
	}
	
	/*==============================================
	* 函數名稱：	_init
	*===============================================
	* 程式功能：	初始化		
	*==============================================*/
	void _init()
	{
		// Runs from the fade's onFinished: it hides this object and rewinds the fade and both
		// answer tweens with enabled set, so the next stage call plays them from their start.
		m_twBlackGround.duration = 4f;
		gameObject.SetActive(false);
		m_twAnserScale.ResetToBeginning();
		m_twAnserScale.enabled = true;
		m_twAnserAni.ResetToBeginning();
		m_twAnserAni.enabled = true;
		m_twBlackGround.ResetToBeginning();
		m_twBlackGround.enabled = true;
	}
	/*==============================================
	* 函數名稱：	GetFreeGameState
	*===============================================
	* 程式功能：	輸出FreeGame狀態
	*==============================================*/
	public bool GetFreeGameState()
	{
		return m_bFreeGameState;
	}
	/*==============================================
	* 函數名稱：	SetFreeGameState
	*===============================================
	* 程式功能：	設定FreeGame狀態
	*==============================================*/
	public void SetFreeGameState(bool flag)
	{
		m_bFreeGameState = flag;
	}
	/*==============================================
	* 函數名稱：	indexChange
	*===============================================
	* 程式功能：	調換圖片順序
	*==============================================*/
	public int indexChange(int i)
	{
		// Maps a reel cell 0–14 to the FreeBack position (i / 3) * 5 + i % 3; for example 7 gives
		// 2 * 5 + 1 = 11. Any other input is returned unchanged.
		switch(i)
		{
		case 0:
			i = 0;
			break;
		case 1:
			i = 1;
			break;
		case 2:
			i = 2;
			break;
		case 3:
			i = 5;
			break;
		case 4:
			i = 6;
			break;
		case 5:
			i = 7;
			break;
		case 6:
			i = 10;
			break;
		case 7:
			i = 11;
			break;
		case 8:
			i = 12;
			break;
		case 9:
			i = 15;
			break;
		case 10:
			i = 16;
			break;
		case 11:
			i = 17;
			break;
		case 12:
			i = 20;
			break;
		case 13:
			i = 21;
			break;
		case 14:
			i = 22;
			break;
		}
		return i;
	}
	/*==============================================
	* 函數名稱：	_SymbolName
	*===============================================
	* 程式功能：	設定Symbol的輸出名稱
	*==============================================*/
	private string _SymbolName(int num)
	{
		// Turns a symbol number into its circle sprite name and keeps it in SymbolName; 1 and 10
		// both give "CircleSymbol_10", and an unlisted number returns whatever the last call
		// stored, or null before any match.
		switch(num)
		{
		case 1:
			SymbolName = "CircleSymbol_10";
			return  SymbolName;
		case 2:
			SymbolName = "CircleSymbol_J";
			return SymbolName;
		case 3:
			SymbolName = "CircleSymbol_Q";
			return SymbolName;
		case 4:
			SymbolName = "CircleSymbol_K";
			return SymbolName;
		case 5:
			SymbolName = "CircleSymbol_A";
			return SymbolName;
		case 6:
			SymbolName = "CircleSymbol_Knife";
			return SymbolName;
		case 7:
			SymbolName = "CircleSymbol_Blankets";
			return SymbolName;
		case 8:
			SymbolName = "CircleSymbol_Thief";
			return SymbolName;
		case 9:
			SymbolName = "CircleSymbol_Aladdin";
			return SymbolName;
		case 10:
			SymbolName = "CircleSymbol_10";
			return SymbolName;
		default:
			return SymbolName;
		}
	}
}
