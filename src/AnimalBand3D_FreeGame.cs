/*
 * Runs the free-game bonus sequence as a state machine advanced once per FixedUpdate. RunFreeGame
 * copies the server's free-run list into JackpotGameFour and starts the drum drop. Animation
 * events then call SetAnimation, and each knock advances the drum digit until the last run. After
 * that, each run sets target angles on the shared stage controller, waits for both rotate tools to
 * stop, shows the win for FreeGameWaitWinTime seconds and moves the cursor on. When the list is
 * used up, dgRunFreeGameComplete fires and the drum objects are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AnimalBand3D_FreeGame : MonoBehaviour
{
	#region Public Variable
	public Camera MainCamera;
	private AB3D_GlobalResource GlobalResource;		/// <summary> 所有 Stage 物件繼承總類 </summary>
	/// <summary>
	/// Number of slots on the animal and pointer wheels. Indices are turned into angles by
	/// multiplying by 15, and 24 × 15 = 360.
	/// </summary>
	static int AnimalMaxNum = 24;
	public delegate void dgCallback();				/// <summary> For FreeGame Complete </summary>
	public dgCallback dgRunFreeGameComplete;		/// <summary> For FreeGame Complete </summary>
	/// <summary>
	/// History icons, one per free run, indexed by the run cursor in UpdateFreeGameHistory, so the
	/// array needs at least as many entries as there are free runs.
	/// </summary>
	public GameObject[] _historySpriteObj;
	/// <summary>
	/// Lets the win-colour voice play only once per run: set true when a spin starts, cleared the
	/// first time the pointer is seen stopped.
	/// </summary>
	private bool _bCanPlayWinColorVoice;
	#endregion
	
	/// <summary>
	/// Free Game 的各種輪盤轉動資料
	/// </summary>
	private struct JackPotGameFreeDataStruct
	{
		/// <summary>
		/// Already mirrored from the server value by SetNetData; multiplied by 15 to give the
		/// pointer angle.
		/// </summary>
		public byte m_arrowIndex;			//轉盤停止的位置
		public byte m_animalPosOffset;		//動物與箭頭的偏移
		public eWheelAni m_animalSymbol;			//oall 的幾號動物
		public eColor m_color;				//顏色
		public int m_odds;
	};

	//狀態
	enum eJackPotGameFree
	{
		//初始
		None=0,				// Default
		Initial,
		SetStageIn,			// 設置 樂器,大小鼓 前 Stage
        WaitShowObjectIn,

        WaitShowCamera,
        WaitShowLion,
        WaitShowLionPrepare,
        WaitShowAnimaion,
        ShowAnimalFinishPlay,
		SetCountNumberIn,		//進行鼓面上升
		WaitCountNumberEffect,	//等鼓面上升效果版
        


        //繞動物轉盤,繞顏色轉盤

        WaitStageIn,			// 娃娃機移動到定位

        //第一輪
        SetShowFreeNumber,
        WaitShowFreeNumber,

        //繞動物轉盤,繞顏色轉盤
        WaitTurnStop,
        WaitWheelTurnStop,

        //秀 中獎
        SetShowWin,
        WaitShowWin,
        SubWinShowNumber,

        //Stage 退出, 結束
        StageOut,


        WaitShowWinPage,
	};

	public enum ModalKind
	{
		Low,
		High,
		New,
		Empty,
		toal
	};

	/// <summary>
	/// Holds the parsed free runs and the cursor of the run currently shown; shared by every state
	/// in JackPotGameFreeWork.
	/// </summary>
	JackPotGameFree JackpotGameFour = new JackPotGameFree();

	/// <summary>
	/// The static FreeGameMaxNum below is initialised before instance field initialisers run, so
	/// this array gets 12 slots even though it is declared first.
	/// </summary>
	GameObject[] FreeGameShowNumber = new GameObject[FreeGameMaxNum];
	static int FreeGameMaxNum=12;
	/// <summary>
	/// Index of the drum digit currently shown. SetStageIn resets it to -1 so the first knock shows
	/// digit 0.
	/// </summary>
	int m_nShowTaikoNumberCount=-1;	

	
	public enum eColor
	{
		Black,
		Yellow,
		Green,
		Red,
		total
	};

	public enum eNetColor
	{
		Black,
		Red,
		Green,
		Yellow,
		total
	};

	/// <summary>
	/// One colour per wheel slot, filled from the server's pre-turn colours in SetNetData.
	/// </summary>
	eColor [] LightColorDishTable = new eColor[AnimalMaxNum];

	public enum eNetAni
	{
		None=0,
		Lion,
		Zebra,
		Penguin,
		Raccoon,

	};
	
	public enum eWheelAni
	{
		None=-1,
		Lion=0,
		Zebra,
		Penguin,
		Raccoon,
		AnimalTotal,

	};
		
	public enum eWinKind
	{
		None=-1,
		Lion=0,
		Zebra,
		Penguin,
		Raccoon,
		Aisin,
		spades,
		Ghost,
		Wild
	};
	
	/// <summary>
	/// Animal at each of the 24 wheel slots, in wheel order.
	/// </summary>
	public static eWheelAni[] WheelAniTable = new eWheelAni[]
	{
          eWheelAni.Lion,
          eWheelAni.Zebra,
		  eWheelAni.Raccoon,
          eWheelAni.Penguin,
		  eWheelAni.Raccoon,
          eWheelAni.Lion,
		  eWheelAni.Raccoon,
		  eWheelAni.Penguin,

		  eWheelAni.Raccoon,
		  eWheelAni.Zebra,
		  eWheelAni.Raccoon,
		  eWheelAni.Penguin,
          eWheelAni.Lion,
          eWheelAni.Zebra,
		  eWheelAni.Penguin, 
		  eWheelAni.Raccoon,
		  
		  eWheelAni.Penguin,
		  eWheelAni.Lion,
		  eWheelAni.Raccoon,
		  eWheelAni.Penguin,
		  eWheelAni.Raccoon,
		  eWheelAni.Zebra,
		  eWheelAni.Raccoon,
		  eWheelAni.Penguin,

	};


	/// <summary>
	/// Maps the server's animal numbering (Lion = 1 to Raccoon = 4) onto the wheel numbering (Lion
	/// = 0 to Raccoon = 3). None and any unknown value give eWheelAni.None (-1).
	/// </summary>
	eWheelAni ChangeNetAnimal(eNetAni ani)
	{
		switch(ani)
		{
		case eNetAni.Lion:
			return eWheelAni.Lion;
		case eNetAni.Zebra:
			return eWheelAni.Zebra;
		case eNetAni.Penguin:
			return eWheelAni.Penguin;
		case eNetAni.Raccoon:
			return eWheelAni.Raccoon;
		}
		return eWheelAni.None;
	}

	/// <summary>
	/// The server's colour order (Black, Red, Green, Yellow) differs from eColor (Black, Yellow,
	/// Green, Red), so each colour is mapped by name. Any unknown value falls back to Black.
	/// </summary>
	eColor ChangeNetColor(eNetColor eNC)
	{
		switch(eNC)
		{

		case eNetColor.Red:
			return eColor.Red;
		case eNetColor.Green:
			return eColor.Green;
		case eNetColor.Yellow:
			return eColor.Yellow;
		default:
			return eColor.Black;
			
		}
	}

	public enum AnimationEventWorkKind
	{
		ObjectIn,
		ObjectOut,
		ShowEffect,
	};

	
	//桌面顯示的中獎資料
	public struct sWinPos
	{
		public eWheelAni ani;
		public eWinKind Win;
		public eColor color;

		public eWheelAni BonusAni;
		
		public int MainDeskPos; //轉輪位置
		public int PokerDeskPos;
		public int BonusNum;
	};

	struct TurnWheelWinPos
	{
		public int Ani;
		public int color;
	};



	float fChangeTime = 0.300f;
	
	private eJackPotGameFree JackPotGameFreeWorkStatus = eJackPotGameFree.Initial;

	struct DestoryObjectStruct
	{
		public GameObject gObject;
		public float fTime;
	};
	
	private List<DestoryObjectStruct> m_DestroyGameObject = new List<DestoryObjectStruct>();
	private GameObject m_ConfusionBombEffect;

	float fShowNumberChangeNumberTime=0.0f;

	float m_fSubNumberEffectTime;
	float m_fWaitWinTimeCount;
	//動物轉動停止後的等待時間
	public static float FreeGameWaitWinTime = 2.5f;
	//是否要開始播特效
	static bool m_bShowEffect = false;
	/// <summary>
	/// Static flags set by SetAnimation from animation events and consumed on the next
	/// JackPotGameFreeWork call. Being static, they are shared by every instance.
	/// </summary>
	static bool m_bBoomKind = false;

	public GameObject Boom;
	public GameObject Taiko;
	public GameObject TaikoRoot;
	public GameObject TaikoLion;
	public GameObject[] TaikoDigital;
	
	//for animation MessageEvent
	public void SetAnimation(AnimationEventWorkKind nKind)
	{
		switch(nKind)
		{
		case AnimationEventWorkKind.ObjectIn:
			m_bBoomKind = true;
			break;
		case AnimationEventWorkKind.ObjectOut:
			m_bBoomKind = true;
			break;
		case AnimationEventWorkKind.ShowEffect:
			m_bShowEffect = true;
			break;
		}
	}
	
	void Start()
	{
		GlobalResource = AB3D_GlobalResource.Instance;

		for(int i=0;i<_historySpriteObj.Length;i++)
		{
			_historySpriteObj[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
        
	}
	
	/// <summary>
	/// The free-game state machine is advanced here, so its timers use Time.deltaTime inside
	/// FixedUpdate steps.
	/// </summary>
	void FixedUpdate()
	{

		//暫時處理
		JackPotGameFreeWork();

	}
	
	/// <summary>
	/// Resets the component after a free game. The stage controller's angles are set to the last
	/// run's stored positions, so the next normal spin starts where the free game stopped. The
	/// state goes back to None and the completion callback is dropped.
	/// </summary>
	public void ClearResource()
	{
		//初始物件
		
		TaikoRoot.SetActive(false);

		if(JackpotGameFour.DataList.Count!=0)
		{
			GlobalResource._animalStageController._animalRotateAngle = JackpotGameFour.DataList[JackpotGameFour.DataList.Count-1].m_animalPosOffset*15;
			GlobalResource._animalStageController._pointRotateAngle = JackpotGameFour.DataList[JackpotGameFour.DataList.Count-1].m_arrowIndex*15;
		}
		JackPotGameFreeWorkStatus = eJackPotGameFree.None;
		dgRunFreeGameComplete = null;

		for(int i=0;i<_historySpriteObj.Length;i++)
		{
			_historySpriteObj[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Entry point. It expects the Initial state to have already run once so that the drum number
	/// objects are cached, because it overwrites the status with SetStageIn.
	/// </summary>
	public void RunFreeGame()
	{
		SetNetData();
		_bCanPlayWinColorVoice = true;

		JackPotGameFreeWorkStatus = eJackPotGameFree.SetStageIn;

	}


	/// <summary>
	/// Rebuilds the free-run list from the prize info held in AnimalBand3D_GameData. The arrow
	/// index is mirrored as (24 − x) % 24, so a server value of 5 becomes 19 and 0 stays 0. The
	/// animal offset is kept as sent.
	/// </summary>
	public void SetNetData()
	{
		JackpotGameFour.Clear();

		for (int i = 0; i < AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList.Count; i++)
		{
			JackPotGameFreeDataStruct Data = new JackPotGameFreeDataStruct();
			DebugConsole.Log(("Free Run Net : " + AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[i].m_arrowIndex.ToString() + " " + AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[i].m_animalPosOffset.ToString()));
			Data.m_arrowIndex = (byte)((AnimalMaxNum - AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[i].m_arrowIndex) % AnimalMaxNum);
			Data.m_animalPosOffset = (byte)AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[i].m_animalPosOffset;
			
			DebugConsole.Log(("Free Run Change:" + Data.m_arrowIndex.ToString() + " " + Data.m_animalPosOffset.ToString()));
			Data.m_animalSymbol = ChangeNetAnimal((eNetAni)AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[i].m_animalSymbol);
			Data.m_color = ChangeNetColor((eNetColor)AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[i].m_color);
			JackpotGameFour.DataList.Add(Data);
		}
		
		// m_preTurnListColor should hold at most AnimalMaxNum (24) entries; a longer list would
		// index past the table.
		for (int i = 0; i < AnimalBand3D_GameData.m_preTurnListColor.Count; i++)
		{
			LightColorDishTable[i] = ChangeNetColor((eNetColor)AnimalBand3D_GameData.m_preTurnListColor[i]);
		}
	}
	
	/// <summary>
	/// Run list plus a cursor (ShowCount). Next moves the cursor forward; IsOver, HaveBonus,
	/// GetShowFreeNumber and GetWinPos all read the list relative to it.
	/// </summary>
	private class JackPotGameFree
	{
		/// <summary>
		/// Returned by ShowSlot only while the cursor is still at the first run.
		/// </summary>
		public int SlotWin;//隨便的ㄅㄨㄅㄨ

		private int ShowCount;
		public List<JackPotGameFreeDataStruct> DataList = new List<JackPotGameFreeDataStruct>();

		public void Clear()
		{
			ShowCount = 0;
			DataList.Clear();
		}

		//可以秀隨機中獎ㄅㄨㄅㄨ
		public int ShowSlot()
		{
			if (ShowCount == 0)
				return SlotWin;

			return -1;
		}

		//現在秀哪一個
		public int NowCount()
		{
			return ShowCount;
		}

		//還有嗎
		public bool HaveBonus()
		{
			
			if (DataList.Count > 0)
			{
				if (ShowCount < DataList.Count)
					return true;
				else
				    return false;
			}
			return false;
		}

		
		


		//取得鼓面數字
		public int GetShowFreeNumber()
		{
			// Counts the runs not yet finished. For example, with 5 runs and ShowCount 1 it
			// returns 4.
			int Number = DataList.Count - ShowCount;

			
			return Number;
		}

		//取得現在轉盤的停止位置
		public TurnWheelWinPos GetWinPos()
		{
			TurnWheelWinPos Pos = new TurnWheelWinPos();

			// Past the end of the list, the default position (0, 0) is returned instead of
			// throwing.
			if (ShowCount < DataList.Count)
			{
				// Ani carries the animal offset and color carries the mirrored arrow index. Both
				// are multiplied by 15 to give rotation angles.
				Pos.Ani = DataList[ShowCount].m_animalPosOffset;
				Pos.color = DataList[ShowCount].m_arrowIndex;

				return Pos;
			}

			return Pos;
		}
		//秀別隻動物
		public void Next()
		{
			ShowCount++;
		}
		//秀完了嗎
		public bool IsOver()
		{
			if (ShowCount >= DataList.Count)
				return true;
			else
				return false;
		}

		//桌面上要秀幾隻
		public List<TurnWheelWinPos> GetDeskShowPos()
		{
			List<TurnWheelWinPos> PosList = new List<TurnWheelWinPos>();

			// Includes the current run (<=), so it needs ShowCount < DataList.Count or the index
			// goes out of range.
			for (int i = 0; i <= ShowCount; i++)
			{
				TurnWheelWinPos Pos = new TurnWheelWinPos();

				Pos.Ani = DataList[i].m_animalPosOffset;
				Pos.color = DataList[i].m_arrowIndex;

				PosList.Add(Pos);
			}
			return PosList;
		}
	};

	private void JackPotGameFreeWork()
	{
		// The ShowEffect event plays the drum-done sound and the boom flash without changing the
		// digit.
		if(m_bShowEffect)
		{
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._freeDrumDone, false, -1);			
			m_bShowEffect = false;
			Boom.SetActive(true);
			Taiko.animation.Play("BoomColor");
		}
		// A knock event plays the knock sound, flashes the boom and shows the next drum digit. The
		// last knock also switches the state to ShowAnimalFinishPlay.
		if(m_bBoomKind)
		{
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._freeDrumKnock, false, -1);			
			m_bBoomKind = false;
			Boom.SetActive(true);
			Taiko.animation.Play("BoomColor");
			ChangeFreeGameTaikoNumber();
		}	
		else
		{
			// With no new knock, the boom flash is hidden once the drum's BoomColor animation has
			// finished.
			if(Boom.activeSelf && !Taiko.animation.isPlaying)
			{
				Boom.SetActive(false);
			}
		}
		
		switch (JackPotGameFreeWorkStatus)
		{
		// Default starting status, so this runs on the first FixedUpdate. It caches Digital001 to
		// Digital012 from TaikoRoot's direct children; for example, i = 0 gives "Digital0" + "01"
		// and i = 9 gives "Digital0" + "10".
		case eJackPotGameFree.Initial:
			for(int i=0;i<FreeGameMaxNum;i++)
			{
				string strName = "Digital0";
				if(i+1<10)
				{
					strName += ("0" + (i+1).ToString());
				}
				else
				{
					strName += ((i+1).ToString());
				}
				
				FreeGameShowNumber[i] = FindChild(TaikoRoot, strName);				
			}
			
			Taiko.animation.playAutomatically = false;
			TaikoLion.animation.playAutomatically = false;
			
			JackPotGameFreeWorkStatus = eJackPotGameFree.None;
			break;
			
		// Hides every drum digit and starts the drum, lion and camera-shake animations together
		// with the drop sound.
		case eJackPotGameFree.SetStageIn:
			m_nShowTaikoNumberCount = -1;	
			for(int i=0;i<TaikoDigital.Length;i++)
			{
				TaikoDigital[i].SetActive(false);
			}
			TaikoRoot.SetActive(true);
			Taiko.SetActive(true);
			TaikoLion.SetActive(true);
			Taiko.animation.Play("Drop");
			TaikoLion.animation.Play("Drop");
			MainCamera.animation.Play("camara_Vibration");
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._freeDrumDrop, false, -1);
			
			fShowNumberChangeNumberTime = 0.0f;
			
			fChangeTime = 0.300f;
			JackPotGameFreeWorkStatus = eJackPotGameFree.WaitShowObjectIn;
			break;
		case eJackPotGameFree.WaitShowObjectIn:
			if(TaikoLion.animation.isPlaying == false)
			{
				JackPotGameFreeWorkStatus = eJackPotGameFree.WaitShowCamera;
			}
			break;
		// The lion's Prepare2, then Prepare1, then _EvenKnock are chained, each one starting only
		// after the previous animation has stopped.
		case eJackPotGameFree.WaitShowCamera:
			if(MainCamera.animation.isPlaying == false)
			{
				TaikoLion.animation.Play("Prepare2");
				JackPotGameFreeWorkStatus = eJackPotGameFree.WaitShowLion;
			}
			break;
		case eJackPotGameFree.WaitShowLion:
			if(TaikoLion.animation.isPlaying == false)
			{
				TaikoLion.animation.Play("Prepare1");
				JackPotGameFreeWorkStatus = eJackPotGameFree.WaitShowLionPrepare;
			}
			break;
		case eJackPotGameFree.WaitShowLionPrepare:
			if(TaikoLion.animation.isPlaying == false)
			{
				TaikoLion.animation.Play("_EvenKnock");
				// No case handles WaitShowAnimaion. The machine stays here until knock events
				// reach the last run and ChangeFreeGameTaikoNumber moves it to
				// ShowAnimalFinishPlay.
				JackPotGameFreeWorkStatus = eJackPotGameFree.WaitShowAnimaion;
			}
			break;  
		case eJackPotGameFree.ShowAnimalFinishPlay:
			if(TaikoLion.animation.isPlaying == false)
			{
				JackPotGameFreeWorkStatus = eJackPotGameFree.SetCountNumberIn;
			}			
			break;
		// Runs once. It spawns the drum particle for 5 seconds and, 0.3 s later, hides the drum
		// and lion and shows the remaining-run number. It also starts a 2-second wait.
		case eJackPotGameFree.SetCountNumberIn:
			LoadEffect("TaikoParticle", TaikoRoot, null, 5.0f);
			Invoke("SetFreeGameSubNumberIn",0.3f);
			
			m_fSubNumberEffectTime = 2;
			
			JackPotGameFreeWorkStatus = eJackPotGameFree.WaitCountNumberEffect;
			break;
			
		case eJackPotGameFree.WaitCountNumberEffect:
			
			m_fSubNumberEffectTime -= Time.deltaTime;
			
			// After the wait, the poker reel is stopped on the single poker prize via a coroutine,
			// and the flow goes straight to SubWinShowNumber to spin the first run.
			if (m_fSubNumberEffectTime < 0.0f)
			{	
				List<sbyte> ResultPokers = new List<sbyte>();
				ResultPokers.Add(AnimalBand3D_GameData.m_prizeInfo.m_pokerPrize);
				
				StartCoroutine( GlobalResource._aB3D_WheelHnd.StopSpin(6.0f, ResultPokers, new AB3D_WheelHnd.cbFunc(GlobalResource.PokerReelStopCB)) );
				JackPotGameFreeWorkStatus = eJackPotGameFree.SubWinShowNumber;
			}	
			
			break;
			
		case eJackPotGameFree.WaitStageIn:
			SetFreeGameShowNumber(JackpotGameFour.GetShowFreeNumber() - 1);
			
			JackPotGameFreeWorkStatus = eJackPotGameFree.WaitTurnStop;
			break;
			
		// Pointer stop and animal-wheel stop are checked separately. The dish flash and the colour
		// voice start as soon as the pointer stops, even if the animal wheel is still turning.
		case eJackPotGameFree.WaitTurnStop:
			
			if (GlobalResource._animalStageController._pointRotateTool.isPlay() == false)
			{
				GlobalResource._animalStageController.LightDishFlash(true);
				
				if (_bCanPlayWinColorVoice)
				{
					GlobalResource.PlayWinColorVoice(AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[JackpotGameFour.NowCount()].m_color);
					_bCanPlayWinColorVoice = false;
				}
			}
			
			// Once both rotate tools are idle, the run's colour is shown on the background, the
			// run is added to the history and the win animal is lit.
			if (GlobalResource._animalStageController._animalRotateTool.isPlay() == false  
			    && GlobalResource._animalStageController._pointRotateTool.isPlay() == false)
			{
				GlobalResource._stageBackGround.RotateStop(AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[JackpotGameFour.NowCount()].m_color);
				GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._freePointStop, false, -1);
				UpdateFreeGameHistory();
				GlobalResource._animalStageController.FreeGameShowAnimalLight();
				JackPotGameFreeWorkStatus = eJackPotGameFree.SetShowWin;
			}
			
			break;
			
		case eJackPotGameFree.SetShowWin:
			//改成一定秒數
			m_fWaitWinTimeCount = 0.0f;

			JackPotGameFreeWorkStatus = eJackPotGameFree.WaitShowWin;
			
			break;
		case eJackPotGameFree.WaitShowWin:
			
    		// 動物秀中獎的時間
			m_fWaitWinTimeCount += Time.deltaTime;
			

			// After FreeGameWaitWinTime seconds the cursor advances. The drum number is only
			// updated while runs remain, since GetShowFreeNumber() − 1 would be −1 after the last
			// one.
			if (m_fWaitWinTimeCount > FreeGameWaitWinTime)
			{
				m_fWaitWinTimeCount = 0.0f;
				JackpotGameFour.Next();

				if (JackpotGameFour.IsOver() == false)
					SetFreeGameShowNumber(JackpotGameFour.GetShowFreeNumber() - 1);
				GlobalResource._animalStageController.LightDishFlash(false);
				JackPotGameFreeWorkStatus = eJackPotGameFree.SubWinShowNumber;
			}
			
			break;
		case eJackPotGameFree.SubWinShowNumber:			

			// Sets the next run's target angles. If both tools are idle, the background is reset
			// for a new turn and both tools get SetVirtualPlay before SetPlay starts them. The
			// flow then waits in WaitTurnStop.
			if (JackpotGameFour.IsOver() == false)
			{
				JackPotGameFreeWorkStatus = eJackPotGameFree.WaitTurnStop;
				//此次停止輪盤的位置
				
				TurnWheelWinPos Pos = JackpotGameFour.GetWinPos();
				GlobalResource._animalStageController._animalRotateAngle = Pos.Ani*15;
				GlobalResource._animalStageController._pointRotateAngle = Pos.color*15;						

				if (GlobalResource._animalStageController._animalRotateTool.isPlay() == false  
				    && GlobalResource._animalStageController._pointRotateTool.isPlay() == false)
				{
					GlobalResource._stageBackGround.ClearNewTurn();
					GlobalResource._stageBackGround.StopBetting();
					GlobalResource._stageBackGround.SetDrawing();			
					GlobalResource._animalStageController._animalRotateTool.SetVirtualPlay();
					GlobalResource._animalStageController._pointRotateTool.SetVirtualPlay();
				}

				_bCanPlayWinColorVoice = true;
				GlobalResource._animalStageController._animalRotateTool.SetPlay(true);
				GlobalResource._animalStageController._pointRotateTool.SetPlay(true);
			}
			else
			{
				// The callback is invoked before StageOut, so whatever it triggers sees the status
				// still at SubWinShowNumber.
				if (dgRunFreeGameComplete != null)
				{
					dgRunFreeGameComplete();
				}
				
				JackPotGameFreeWorkStatus = eJackPotGameFree.StageOut;
			}
			
			break;
			
		case eJackPotGameFree.StageOut:
			
			// Hides all drum numbers, the lion, the boom and the drum. Afterwards the machine
			// idles in WaitShowWinPage until ClearResource or RunFreeGame changes the status.
			for(int i=0;i<FreeGameMaxNum;i++)
			{
				FreeGameShowNumber[i].SetActive(false);
			}
			TaikoLion.SetActive(false);
			Boom.SetActive(false);
			Taiko.SetActive(false);
			
			for (int i = 0; i < JackpotGameFour.DataList.Count; i++)
			{
				sWinPos Pos = new sWinPos();
				Pos.ani = JackpotGameFour.DataList[i].m_animalSymbol;
				Pos.Win = (eWinKind)Pos.ani;
				Pos.BonusAni = eWheelAni.None;
				Pos.color = JackpotGameFour.DataList[i].m_color;
			}

			//動物顯示管理
			SetFreeGameShowNumberKind(false);

			JackPotGameFreeWorkStatus = eJackPotGameFree.WaitShowWinPage;
			
			Debug.Log("Free Run status work over");
			break;

		case eJackPotGameFree.WaitShowWinPage:
			break;

		}
		
	}
	
	//暫時秀特效
	private void LoadEffect(string strName, GameObject ParentObject, GameObject TargetObject, float fDestroyTime)
	{
		// Only one effect instance is tracked at a time; any earlier one is destroyed first.
		if (m_ConfusionBombEffect != null)
			GameObject.Destroy(m_ConfusionBombEffect);
		
		m_ConfusionBombEffect = (GameObject)GameObject.Instantiate(Resources.Load(strName));
		m_ConfusionBombEffect.name = strName;
		
		// The prefab's local scale is saved before re-parenting and restored afterwards, because
		// assigning transform.parent keeps the world transform and would otherwise change the
		// local scale.
		Vector3 vScale = new Vector3(m_ConfusionBombEffect.transform.localScale.x,
		                             m_ConfusionBombEffect.transform.localScale.y,
		                             m_ConfusionBombEffect.transform.localScale.z);
		
		m_ConfusionBombEffect.transform.parent = ParentObject.transform;
		m_ConfusionBombEffect.transform.localPosition = new Vector3(0, 0.2f, -0.1f);
		m_ConfusionBombEffect.transform.localScale = vScale;
		
		if (m_ConfusionBombEffect != null)
		{
			m_ConfusionBombEffect.SetActive(true);
			
			// A lifetime of −1 means the effect is not queued in m_DestroyGameObject.
			if (fDestroyTime != -1)
			{
				DestoryObjectStruct Data = new DestoryObjectStruct();
				Data.gObject = m_ConfusionBombEffect;
				Data.fTime = fDestroyTime;
				m_DestroyGameObject.Add(Data);
			}
			
		}
		else
		{
			Debug.LogError("Load Effect Error:" + strName);
		}
	}
	//設定 減數
	private void SetFreeGameSubNumberIn()
	{
		Taiko.SetActive(false);
		TaikoLion.SetActive(false);
		
		SetFreeGameShowNumber(JackpotGameFour.GetShowFreeNumber() - 1);
	}
	//設定 顯示第幾隻動物
	private void SetFreeGameShowNumber(int Num)
	{
		// Num is the remaining-run count minus one. For example, 5 runs left shows
		// FreeGameShowNumber[4], and the last run shows index 0. Values of 12 or more are logged
		// and ignored, leaving the current number visible.
		if (Num >= FreeGameMaxNum)
		{
			Debug.LogError("SetFreeGameShowNumber Error");
			return;
		}
		
		for (int i = 0; i < FreeGameMaxNum; i++)
		{
			FreeGameShowNumber[i].SetActive(false);
		}
		FreeGameShowNumber[Num].SetActive(true);			
	}
	
	//設定中獎後 桌面的顏色模式 bShiny = 0:結算滿後 (末尾), 1:結算中
	private void SetDeskWinColorKind(List<sWinPos> WinList, bool bShiny, bool bShowSlotShiny = false, bool bAll = false)
	{
		
	}
	
			
	private void SetFreeGameShowNumberKind(bool bKind)
	{
		for (int i = 0; i<FreeGameMaxNum; i++)
		{
			FreeGameShowNumber[i].SetActive(bKind);
		}
		
	}
	
	#region 鼓面數字轉換及鼓面動畫播放
	/// <summary>
	/// The digit index wraps modulo TaikoDigital.Length. When it equals the run count minus one,
	/// this knock is the last: _FinalKnock is played and the state becomes ShowAnimalFinishPlay.
	/// For example, with 3 runs, the knocks show digits 0, 1 and 2, and the third one ends the
	/// knocking.
	/// </summary>
	private void ChangeFreeGameTaikoNumber()
	{
		m_nShowTaikoNumberCount++;
		m_nShowTaikoNumberCount = m_nShowTaikoNumberCount % TaikoDigital.Length;
		for(int i=0;i<TaikoDigital.Length;i++)
		{
			TaikoDigital[i].SetActive(false);
		}
		
		TaikoDigital[m_nShowTaikoNumberCount].SetActive(true);
		
		if(JackpotGameFour.DataList.Count - 1 == m_nShowTaikoNumberCount)
		{
			TaikoLion.animation.Play("_FinalKnock");
			JackPotGameFreeWorkStatus = eJackPotGameFree.ShowAnimalFinishPlay;
		}
	}
	#endregion
	
	#region 動物歷史記錄更新
	/// <summary>
	/// Uses the cursor as the index into both the history icons and the server's run list. It
	/// passes the server's raw animal and colour values, which GetAnimalSpriteName compares against
	/// the eNet enums.
	/// </summary>
	private void UpdateFreeGameHistory()
	{
		_historySpriteObj[JackpotGameFour.NowCount()].SetActive(true);
		_historySpriteObj[JackpotGameFour.NowCount()].GetComponent<UISprite>().spriteName = 
			GetAnimalSpriteName(AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[JackpotGameFour.NowCount()].m_animalSymbol,
				                    AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[JackpotGameFour.NowCount()].m_color);

		GlobalResource.PlayWinAnimalVoice(AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_freeRunList[JackpotGameFour.NowCount()].m_animalSymbol);
	}
	#endregion
	
	#region 秀中獎動物 : GetAnimalSpriteName
	/// <summary>
	/// Expects server numbering (eNetAni and eNetColor values). Black, or any unmatched animal or
	/// colour, gives string.Empty.
	/// </summary>
	public string GetAnimalSpriteName(sbyte m_resultAnimal, sbyte m_resultColor)
	{
		string m_aniTexLionY = "lion_yallow";
		string m_aniTexLionG = "lion_green";
		string m_aniTexLionR = "lion_red";
		
		string m_aniTexTigerY = "Horse_yallow";
		string m_aniTexTigerG = "Horse_green";
		string m_aniTexTigerR = "Horse_red";
		
		string m_aniTexPenguinY = "Penguin_yallow";
		string m_aniTexPenguinG = "Penguin_green";
		string m_aniTexPenguinR = "Penguin_red";

		string m_aniTexSquirrelY = "Squirrel_yallow";
		string m_aniTexSquirrelG = "Squirrel_green";
		string m_aniTexSquirrelR = "Squirrel_red";


		if (m_resultColor == (int)eNetColor.Red)
		{
			if (m_resultAnimal == (int)eNetAni.Lion)
				return m_aniTexLionR;
			else if (m_resultAnimal == (int)eNetAni.Zebra)
				return m_aniTexTigerR;
			else if (m_resultAnimal == (int)eNetAni.Penguin)
				return m_aniTexPenguinR;
			else if (m_resultAnimal == (int)eNetAni.Raccoon)
				return m_aniTexSquirrelR;

			return string.Empty;
		}
		else if (m_resultColor == (int)eNetColor.Green)
		{
			if (m_resultAnimal == (int)eNetAni.Lion)
				return m_aniTexLionG;
			else if (m_resultAnimal == (int)eNetAni.Zebra)
				return m_aniTexTigerG;
			else if (m_resultAnimal == (int)eNetAni.Penguin)
				return m_aniTexPenguinG;
			else if (m_resultAnimal == (int)eNetAni.Raccoon)
				return m_aniTexSquirrelG;

			return string.Empty;
		}
		else if (m_resultColor == (int)eNetColor.Yellow)
		{
			if (m_resultAnimal == (int)eNetAni.Lion)
				return m_aniTexLionY;
			else if (m_resultAnimal == (int)eNetAni.Zebra)
				return m_aniTexTigerY;
			else if (m_resultAnimal == (int)eNetAni.Penguin)
				return m_aniTexPenguinY;
			else if (m_resultAnimal == (int)eNetAni.Raccoon)
				return m_aniTexSquirrelY;

			return string.Empty;
		}
		return string.Empty;
	}
	#endregion
	
	#region 用來方便找Stage底下物件的Function
	/// <summary> 搜尋某物件下的子物件 </summary>
	private GameObject FindChild(string pRoot, string pName)
	{
		if (pRoot == null)	return null;
		
		// 先找出root底下全部子物件
		Transform AllTransform = GameObject.Find(pRoot).GetComponent<Transform>();
		foreach (var subItem in AllTransform)
		{
			if (((Transform)subItem).gameObject.name == pName)
			{
				return ((Transform)subItem).gameObject;
			}
			
		}
		
		return null;
	}
	/// <summary> 搜尋某物件下的子物件 </summary>
	private GameObject FindChild(GameObject pRoot, string pName)
	{
		if (pRoot == null)	return null;
		
		// 先找出root底下全部子物件
		Transform AllTransform = pRoot.GetComponent<Transform>();
		foreach (var subItem in AllTransform)
		{
			if (((Transform)subItem).gameObject.name == pName)
			{
				return ((Transform)subItem).gameObject;
			}
			
		}
		
		return null;
	}
	#endregion
		

	
}
