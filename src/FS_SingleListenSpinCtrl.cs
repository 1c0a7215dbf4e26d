/*
 * Drives one three-reel spin of the listen game, frame by frame. startListenFakeSpin loads the
 * source and changed results, win index and win value, and sets m_RunFakeSpinFlag to 1. Update
 * then steps through phases timed by m_Count: 1 cycles fake-spin frames, 2 stops the reels one by
 * one with sounds, 3 plays smoke and swaps changed symbols, and 4 shows the win. Phase 4 ends by
 * setting every m_StopFlag to 2 and the flag to 99, which getListenSpinIsStop reports as stopped.
 * Symbol sprites are looked up from m_ElementID and a reel result through an 11-column table.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 10_FongShen listen game single reel Spin Control.
 */

public class FS_SingleListenSpinCtrl : MonoBehaviour
{
	public UISprite[] m_UISprite_ForWinCheck;
	public UISpriteAnimation[] m_UISpriteAnim_ForWinCheck;
	public UISprite[] m_UISprite_FakeSpin;
	public UISprite[] m_UISprite_Symbol;
	public UILabel[] m_UILabel_ExtraOdds;
	public UISpriteAnimation[] m_UISpriteAnim_ChgSmoke;
	public GameObject m_goWinInfo;
	public UILabel m_UILabel_WinValue;

	/// <summary>
	/// Picks the 11-entry row of trsFongShenListenGameSymbolSpriteTable, and in phase 4 decides
	/// whether win index 8 counts as a big win.
	/// </summary>
	public int m_ElementID;

	private int[] m_FakeSpinIndex;	// 用來決定該顯示哪個fake spin，-1表示完全停止

	// 控制相關流程
	private int m_RunFakeSpinFlag;	// 用來記錄是否正在轉假輪帶(0=stop)
	/// <summary>
	/// Frame counter for the current phase; every phase change resets it to 0.
	/// </summary>
	private int m_Count;
	/// <summary>
	/// Count at which phase 4 finishes: 20, 50 or 130, depending on the win.
	/// </summary>
	private int m_ExitLimitCount;

	// 輪帶停輪控制
	private int[] m_StopFlag;		// 輪帶sprite的停輸表示指標.
	private int[] m_Result_Source;		// 停輪停止結果
	private int[] m_Result_Change;		// 停輪停止結果轉化
	private int[] m_ChangeFlag;		// 有無做轉換標記
	private int[] m_ShowExtraFlag;	// 有無要顯示額外賠分的標記

	// 獎項控制
	private int m_WinIndex;
	/// <summary>
	/// Points paid by this spin; 0 together with a win index other than -1 selects the blinking
	/// branch of phase 4.
	/// </summary>
	private int m_WinValue;

	// 符號停輪的計數
	private int m_RecElementNum;	// 記錄元素指標
	/// <summary>
	/// Phase 2 counts at which reel 1 stops, reel 2 stops and the phase ends.
	/// </summary>
	private int[] m_StopCnt;

	// 其他用相關
	private FongShen_GlobalResource GlobalResource;

	/// <summary>
	/// Fake-spin frames; each reel cycles through them from its own m_FakeSpinIndex and wraps after
	/// the last.
	/// </summary>
	private string[] strSpecialFakeSpinSpriteName = new string[]
	{ 
		"FakeSpin_SP_01",
		"FakeSpin_SP_02",
		"FakeSpin_SP_03",
		"FakeSpin_SP_04",
		"FakeSpin_SP_05",
		"FakeSpin_SP_06",
		"FakeSpin_SP_07",
		"FakeSpin_SP_08",
		"FakeSpin_SP_09",
		"FakeSpin_SP_10",
		"FakeSpin_SP_11",
		"FakeSpin_SP_12",
		"FakeSpin_SP_13",
		"FakeSpin_SP_14",
		"FakeSpin_SP_15",
		"FakeSpin_SP_16",
		"FakeSpin_SP_17",
		"FakeSpin_SP_18",
		"FakeSpin_SP_19",
		"FakeSpin_SP_20",
		"FakeSpin_SP_21",
		"FakeSpin_SP_22",
		"FakeSpin_SP_23",
		"FakeSpin_SP_24",
		"FakeSpin_SP_25",
		"FakeSpin_SP_26",
		"FakeSpin_SP_27",
		"FakeSpin_SP_28",
		"FakeSpin_SP_29",
		"FakeSpin_SP_30",
		"FakeSpin_SP_31",
		"FakeSpin_SP_32",
		"FakeSpin_SP_33",
		"FakeSpin_SP_34",
		"FakeSpin_SP_35",
		"FakeSpin_SP_36",
		"FakeSpin_SP_37",
		"FakeSpin_SP_38",
		"FakeSpin_SP_39",
		"FakeSpin_SP_40"
	};

	/// <summary>
	/// Sprite names addressed by the values in the table below; entry 0 is empty and some names
	/// repeat.
	/// </summary>
	private string[] strListenSpinSymbol = new string[] 
	{
		"",

		// 賠分牌
		"symbol_SP_01_Peach", // 賠分牌
		"symbol_SP_Token_H1", // 雙倍牌
		"symbol_SP_Token_H2", // 三倍牌
		"symbol_SP_Token_H3", // 五倍牌
		"symbol_SP_Seven_H1", // 777牌
		"symbol_SP_Seven_H2", // 888牌
		"symbol_SP_Seven_H3", // 999牌

		// 相剋符號
		"symbol_09_01_Earth_01", // 土
		"symbol_09_02_Fire_01", // 火
		"symbol_09_03_Water_01", // 水
		"symbol_09_04_Wood_01", // 木
		"symbol_09_05_Gold_01", // 金

		// 封神面面符號
		"symbol_01_Dog",	
		"symbol_01_Dog",
		"symbol_02_Crane",
		"symbol_02_Crane",
		"symbol_03_Phoenix",
		"symbol_04_Kirin",
		"symbol_05_Child",
		"symbol_06_Man",
		"symbol_07_Woman",
		"symbol_08_Taigong",
	};

	/// <summary>
	/// Maps m_ElementID * 11 + result to an index in strListenSpinSymbol, so results run from 0 to
	/// 10. Example: element 2 with result 8 reads slot 30, value 10. Columns 0 to 7 are the same in
	/// every row; columns 8 to 10 differ per element.
	/// </summary>
	private int[] trsFongShenListenGameSymbolSpriteTable = new int[]
	{ 
		// Ele 0, 0 is a dummy for easy compute
		0, 1, 2, 3, 4, 5, 6, 7, 8, 13, 14, 

		// Ele 1
		0, 1, 2, 3, 4, 5, 6, 7, 9, 15, 16, 

		// Ele 2
		0, 1, 2, 3, 4, 5, 6, 7, 10, 17, 18,

		// Ele 3
		0, 1, 2, 3, 4, 5, 6, 7, 11, 19, 20,

		// Ele 4
		0, 1, 2, 3, 4, 5, 6, 7, 12, 21, 22
	};



	////////////////
	//  方法實體  //
	////////////////
	void Awake()
	{
		// Every per-reel array holds three entries, one per reel; they are allocated here so
		// Start's initStartSpin can fill them.
		m_FakeSpinIndex = new int[ 3 ];
		m_StopFlag = new int[ 3 ];
		m_Result_Source = new int[ 3 ];
		m_Result_Change = new int[ 3 ];
		m_ChangeFlag = new int[ 3 ];
		m_ShowExtraFlag = new int[ 3 ];
		m_StopCnt = new int[ 3 ];
	}

	void Start()
	{
		// Sound manager and slot bar calls in Update and startListenFakeSpin go through this
		// reference.
		GlobalResource = FongShen_GlobalResource.Instance;
		
		initStartSpin();

		m_RecElementNum = 0;
		m_ExitLimitCount = 0;

		m_StopCnt[0] = m_StopCnt[1] = m_StopCnt[2] = 0;
	}

	///////////////////////// 按鍵判斷 /////////////////////////////
	void TestKeyProcess()
	{
	}


	void Update()
	{
		// 測試熱鍵
		TestKeyProcess();

		////////////////////////////////////////////////////
		//  runFakeSpinFlag = 1		已開始，直接跳到index=2，初步停止
		//  runFakeSpinFlag = 2		停輪的部分
		////////////////////////////////////////////////////
		if( m_RunFakeSpinFlag == 1 )
		{
			// Frames advance only on even counts, so they change at half the frame rate: 24
			// advances for counts 0 to 46, then phase 2 begins.
			if( ( m_Count % 2 ) == 0 ) setListenFakeSpinSprite( m_StopFlag );

			if( m_Count >= 46 )
			{
				m_RunFakeSpinFlag = 2;
				m_Count = 0;
				return;
			}

			m_Count++;
		}
		else if( m_RunFakeSpinFlag == 2 )
		{
			// Count 0 stops reel 0 at once; a stop flag of 1 keeps setListenFakeSpinSprite from
			// advancing that reel.
			if( m_Count == 0 )
			{
				HideSingleFakeSpin( 0 );
				ShowSingleNormalSymbol( 0 );
				m_StopFlag[ 0 ] = 1;

				// 設定停輪計數
				m_StopCnt[ 0 ] = 26;
				m_StopCnt[ 1 ] = 52;
				m_StopCnt[ 2 ] = 78;

				// A first-reel result of 9 or 10 plays the element stop sound with the number of
				// matching reels so far (1, then 2, then 3); any mismatch or other result plays
				// the normal stop sound.
				if( m_Result_Source[ 0 ] == 9 || m_Result_Source[ 0 ] == 10 )
				{
					GlobalResource.SndMgr.Sound_ListenGameReelStopForElement( 1 ); // 停輪停止
				}
				else
				{
					GlobalResource.SndMgr.Sound_ListenGameReelStopForNormal();
				}
			}
			if( m_Count == m_StopCnt[ 0 ] )
			{
				HideSingleFakeSpin( 1 );
				ShowSingleNormalSymbol( 1 );
				m_StopFlag[ 1 ] = 1;

				if( m_Result_Source[ 0 ] == 9 || m_Result_Source[ 0 ] == 10 )
				{
					if( m_Result_Source[ 0 ] == m_Result_Source[ 1 ] ) // 相同
						GlobalResource.SndMgr.Sound_ListenGameReelStopForElement( 2 ); // 停輪停止
					else
						GlobalResource.SndMgr.Sound_ListenGameReelStopForNormal();
				}
				else
				{
					GlobalResource.SndMgr.Sound_ListenGameReelStopForNormal();
				}
			}
			if( m_Count == m_StopCnt[ 1 ] )
			{
				HideSingleFakeSpin( 2 );
				ShowSingleNormalSymbol( 2 );
				m_StopFlag[ 2 ] = 1;

				if( m_Result_Source[ 0 ] == 9 || m_Result_Source[ 0 ] == 10 )
				{
					if( ( m_Result_Source[ 0 ] == m_Result_Source[ 1 ] ) && ( m_Result_Source[ 0 ] == m_Result_Source[ 2 ] ) ) // 相同
						GlobalResource.SndMgr.Sound_ListenGameReelStopForElement( 3 ); // 停輪停止
					else
						GlobalResource.SndMgr.Sound_ListenGameReelStopForNormal();
				}
				else
				{
					GlobalResource.SndMgr.Sound_ListenGameReelStopForNormal();
				}
			}
			// At count 78 all three reels are stopped and control passes to the change phase.
			if( m_Count == m_StopCnt[ 2 ] )
			{
				m_RunFakeSpinFlag = 3;
				m_Count = 0;
				return;
			}
			
			// Reels not yet stopped advance one fake-spin frame on every update in this phase.
			setListenFakeSpinSprite( m_StopFlag );
			m_Count++;
		}
		///////////////////////////////////////////////////////////////
		//  runFakeSpinFlag = 3		checkChange Result opcode Animation
		///////////////////////////////////////////////////////////////
		else if( m_RunFakeSpinFlag == 3 )
		{
			// 無須做轉化時，直接結束返回
			if( m_Count == 0 && m_ChangeFlag[ 0 ] == 0 && m_ChangeFlag[ 1 ] == 0 && m_ChangeFlag[ 2 ] == 0 )
			{
				m_RunFakeSpinFlag = 4;
				m_Count = 0;
				return;
			}

			// 播放煙塵
			if( m_Count == 1 )
			{
				// When any reel changes, this phase runs 45 frames: smoke on the changed reels at
				// count 1, sprites swapped at 20, smoke hidden at 42, then phase 4 at 45. Count 0
				// does nothing but increment.
				for( int i = 0; i < 3; i++ )
				{
					if( m_ChangeFlag[ i ] == 1 )
					{
						ShowChangeSmoke( i );
					}
				}

				GlobalResource.SndMgr.Sound_ListenGameChange(); // 轉化
			}
			// 轉化符號
			if( m_Count == 20 )
			{
				// Reels whose result did not change get the same sprite again, because their
				// source and changed values are equal.
				ShowAllChangeSourceSymbol();
			}
			if( m_Count == 42 )
			{
				HideAllChangeSmoke();
			}
			if( m_Count == 45 )
			{
				m_RunFakeSpinFlag = 4;
				m_Count = 0;
				return;
			}

			m_Count++;
		}
		/////////////////////////////////////////////////////
		//  runFakeSpinFlag = 4			showing Result
		/////////////////////////////////////////////////////
		else if( m_RunFakeSpinFlag == 4 )
		{
			if( m_Count == 0 )
			{
				// 獎項
				m_ExitLimitCount = 20;	// 一般獎計數結束
				// With no win, the count jumps to 19, so the next update increments it to 20 and
				// the update after that ends the phase.
				if( m_WinIndex == -1 && m_WinValue == 0 )
				{
					GlobalResource.SndMgr.Sound_ListenGame_NoWin(); // iGame_獎項01_未中獎
					m_Count = 19;
					return;
				}
				else
				{
					// A win value with m_WinIndex of -1 shows no marker but still pays at count 3.
					if( m_WinIndex != -1 ) setWinCheck( m_WinIndex );
				}
			}

			if( m_Count == 3 )
			{
				if( m_WinValue > 0 )
				{
					ShowWinValue( m_WinValue );

					// Element 0 treats only index 7 as a big win, while the other elements also
					// treat 8 as one; indices outside these ranges keep the exit count of 20.
					if( m_ElementID == 0 )
					{
						if( m_WinIndex >= 0 && m_WinIndex <= 6 ) // 小獎
						{
							GlobalResource.SndMgr.Sound_ListenGameWin_0(); // iGame_獎項02_小獎不掉分
							m_ExitLimitCount = 20;	// 一般獎計數結束
						}
						else if( m_WinIndex == 7 ) // 大獎
						{
							GlobalResource.SndMgr.Sound_ListenGameWin_1(); // iGame_獎項02_大獎掉分
							m_ExitLimitCount = 110 + 20;	// 額外獎計數結束
						}
					}
					else // 相剋獎項會在這裡
					{
						if( m_WinIndex >= 0 && m_WinIndex <= 6 ) // 小獎
						{
							GlobalResource.SndMgr.Sound_ListenGameWin_0(); // iGame_獎項02_小獎不掉分
							m_ExitLimitCount = 20;	// 一般獎計數結束
						}
						else if( m_WinIndex >= 7 && m_WinIndex <= 8 ) // 大獎 & 中間獎
						{
							GlobalResource.SndMgr.Sound_ListenGameWin_1(); // iGame_獎項02_大獎掉分
							m_ExitLimitCount = 110 + 20;	// 額外獎計數結束
						}
					}

					// Adds to the shared running total instead of replacing it, then shows that
					// total on the slot bar.
					FongShen_GameData.m_TempWinScore += m_WinValue;
					GlobalResource.SlotBar.SetWinMoneyNow( FongShen_GameData.m_TempWinScore );
				}
				else // 賠分獎項的顯示
				{
					GlobalResource.SndMgr.Sound_ListenGameWin_AllSame(); // iGame_獎項03_賠分
					// Ending at 50 lets the blink sequence below reach count 45, where all three
					// symbols are shown again.
					m_ExitLimitCount = 50;	// 賠分獎項計數結束
				}
			}
			// 額外賠分獎項的部分
			if( m_Count >= 10 && m_WinValue == 0 && m_WinIndex != -1 )
			{
				switch( m_Count )
				{
				case 10:
					HideAllSameSingleNormalSymbol( 0 );
					ShowAllSameSingleNormalSymbol( 1 );
					ShowAllSameSingleNormalSymbol( 2 );
					break;
				case 15:
					ShowAllSameSingleNormalSymbol( 0 );
					HideAllSameSingleNormalSymbol( 1 );
					ShowAllSameSingleNormalSymbol( 2 );
					break;
				case 20:
					ShowAllSameSingleNormalSymbol( 0 );
					ShowAllSameSingleNormalSymbol( 1 );
					HideAllSameSingleNormalSymbol( 2 );
					break;
				case 25:
					ShowAllSameSingleNormalSymbol( 0 );
					ShowAllSameSingleNormalSymbol( 1 );
					ShowAllSameSingleNormalSymbol( 2 );
					break;
				case 30:
					HideAllSameSingleNormalSymbol( 0 );
					ShowAllSameSingleNormalSymbol( 1 );
					ShowAllSameSingleNormalSymbol( 2 );
					break;
				case 35:
					ShowAllSameSingleNormalSymbol( 0 );
					HideAllSameSingleNormalSymbol( 1 );
					ShowAllSameSingleNormalSymbol( 2 );
					break;
				case 40:
					ShowAllSameSingleNormalSymbol( 0 );
					ShowAllSameSingleNormalSymbol( 1 );
					HideAllSameSingleNormalSymbol( 2 );
					break;
				case 45:
					ShowAllSameSingleNormalSymbol( 0 );
					ShowAllSameSingleNormalSymbol( 1 );
					ShowAllSameSingleNormalSymbol( 2 );
					break;
				}
			}

			// Stop flags of 2 make getListenSpinIsStop return true; no phase matches 99, so Update
			// does nothing until the next start.
			if( m_Count == m_ExitLimitCount )
			{
				GlobalResource.SndMgr.StopAllMusicChannel();
				m_RunFakeSpinFlag = 99;
				m_StopFlag[ 0 ] = 2;
				m_StopFlag[ 1 ] = 2;
				m_StopFlag[ 2 ] = 2;
				m_Count = 0;
				return;
			}

			m_Count++;
		}
	}






	// WinCheck 相關函數
	public void initWinCheckInfo()
	{
		// Both arrays are indexed in parallel, so the animation array needs at least as many
		// entries as the sprite array.
		for( int i = 0; i < m_UISprite_ForWinCheck.Length; i++ )
		{
			m_UISprite_ForWinCheck[ i ].spriteName = "sp_winCheck_000";
			m_UISpriteAnim_ForWinCheck[ i ].enabled = false;
			m_UISprite_ForWinCheck[ i ].gameObject.SetActive( false );
		}
	}

	public void setWinCheck( int nWinIndex )
	{
		// 先把所有線都藏起來
		initWinCheckInfo();

		// 重新設定
		m_UISprite_ForWinCheck[ nWinIndex ].gameObject.SetActive( true );

		// Resetting before Play makes a repeated win replay from its first frame.
		m_UISpriteAnim_ForWinCheck[ nWinIndex ].ResetToBeginning();
		m_UISpriteAnim_ForWinCheck[ nWinIndex ].Play();
		m_UISpriteAnim_ForWinCheck[ nWinIndex ].enabled = true;
	}

	// 獎金值時的相關函數
	public void initWinValue()
	{
		m_UILabel_WinValue.text = string.Empty;
		m_goWinInfo.SetActive( false );
	}

	public void ShowWinValue( int nValue )
	{
		m_UILabel_WinValue.text = nValue.ToString();
		m_goWinInfo.SetActive( true );
	}

	// Fakespin的相關函數
	public void HideAllFakeSpin()
	{
		for( int i = 0; i < m_UISprite_FakeSpin.Length; i++ )
		{
			m_UISprite_FakeSpin[ i ].gameObject.SetActive( false );
		}
	}
	public void HideSingleFakeSpin( int index )
	{
		m_UISprite_FakeSpin[ index ].gameObject.SetActive( false );
	}

	public void ShowAllFakeSpin()
	{
		for( int i = 0; i < m_UISprite_FakeSpin.Length; i++ )
		{
			m_UISprite_FakeSpin[ i ].gameObject.SetActive( true );
		}
	}

	// 額外賠分的show/hide
	public void HideAllExtraOdds()
	{
		for( int i = 0; i < m_UISprite_FakeSpin.Length; i++ )
		{
			m_UILabel_ExtraOdds[ i ].gameObject.SetActive( false );
		}
	}

	public void ShowExtraOdds( int nIndex )
	{
		m_UILabel_ExtraOdds[ nIndex ].gameObject.SetActive( true );
	}

	// 輪帶轉化煙塵的show/hide
	public void HideAllChangeSmoke()
	{
		for( int i = 0; i < m_UISprite_FakeSpin.Length; i++ )
		{
			m_UISpriteAnim_ChgSmoke[ i ].enabled = false;
			m_UISpriteAnim_ChgSmoke[ i ].gameObject.SetActive( false );
		}
	}

	public void ShowChangeSmoke( int nIndex )
	{
		m_UISpriteAnim_ChgSmoke[ nIndex ].gameObject.SetActive( true );

		// Resetting before Play restarts the smoke from its first frame even if it ran on the
		// previous spin.
		m_UISpriteAnim_ChgSmoke[ nIndex ].ResetToBeginning();
		m_UISpriteAnim_ChgSmoke[ nIndex ].Play();
		m_UISpriteAnim_ChgSmoke[ nIndex ].enabled = true;
	}

	// Symbol的Hide/Show
	public void HideAllNormalSymbol()
	{
		for( int i = 0; i < m_UISprite_Symbol.Length; i++ )
		{
			m_UISprite_Symbol[ i ].gameObject.SetActive( false );
		}
	}

	public void ShowSingleNormalSymbol( int index )
	{
		m_UISprite_Symbol[ index ].gameObject.SetActive( true );
		// Uses the source result, not the changed one; phase 3 later swaps to m_Result_Change. A
		// source of 8 also shows that reel's extra-odds label.
		m_UISprite_Symbol[ index ].spriteName = strListenSpinSymbol[ trsFongShenListenGameSymbolSpriteTable[ m_ElementID * 11 + m_Result_Source[ index ] ] ];

		if( m_ShowExtraFlag[ index ] == 1 ) ShowExtraOdds( index );
	}

	public void ShowAllNormalSymbol()
	{
		for( int i = 0; i < m_UISprite_Symbol.Length; i++ )
		{
			m_UISprite_Symbol[ i ].gameObject.SetActive( true );
		}
	}

	public void ShowAllChangeSourceSymbol()
	{
		for( int i = 0; i < m_UISprite_Symbol.Length; i++ )
		{
			m_UISprite_Symbol[ i ].spriteName = strListenSpinSymbol[ trsFongShenListenGameSymbolSpriteTable[ m_ElementID * 11 + m_Result_Change[ i ] ] ];
		}
	}

	public void ShowAllSameSingleNormalSymbol( int index )
	{
		m_UISprite_Symbol[ index ].enabled = true;
	}
	
	public void HideAllSameSingleNormalSymbol( int index )
	{
		m_UISprite_Symbol[ index ].enabled = false;
	}


	// initStar & FakeSpinFlag 運作相關函數
	public void initFakeSpinVar( bool bShowInitSymbol )
	{
		// Returns every display to idle. Results are cleared to -1, flags to 0, the win index to
		// -1 and the win value to 0. m_FakeSpinIndex is left alone, so the fake-spin frames
		// continue from where the last spin stopped.
		initWinCheckInfo();
		initWinValue();
		HideAllFakeSpin();
		HideAllExtraOdds();
		HideAllChangeSmoke();
		ShowAllNormalSymbol();
		if( bShowInitSymbol )
		{
			// 將個symbol設定為特殊funakespin的sprite名的第一個
			for( int i = 0; i < m_UISprite_Symbol.Length; i++ )
			{
				// Column 10 of the element's row gives the idle symbol that all three reels show
				// before any spin.
				string strName = strListenSpinSymbol[ trsFongShenListenGameSymbolSpriteTable[ m_ElementID * 11 + 10 ] ];
				m_UISprite_Symbol[ i ].spriteName = strName;
			}
		}

		m_RunFakeSpinFlag = 0;
		m_Count = 0;
		for( int i = 0; i < 3; i++ )
		{
			m_StopFlag[ i ] = 0;
			m_Result_Source[ i ] = -1;
			m_Result_Change[ i ] = -1;
			m_ChangeFlag[ i ] = 0;
			m_ShowExtraFlag[ i ] = 0;
		}
		m_WinIndex = -1;
		m_WinValue = 0;
	}

	public void initStartSpin()
	{
		// 先由Random決定三輪完最開始時之stop位置，fakespin的index由這指定
		while( true )
		{
			// Redraws the three start frames until they are pairwise different, so no two reels
			// begin on the same fake-spin frame.
			for( int i = 0; i < 3; i++ )
			{
				m_FakeSpinIndex[ i ] = UnityEngine.Random.Range( 0, strSpecialFakeSpinSpriteName.Length );
			}
			if( ( m_FakeSpinIndex[ 0 ] != m_FakeSpinIndex[ 1 ] ) && ( m_FakeSpinIndex[ 0 ] != m_FakeSpinIndex[ 2 ] ) && ( m_FakeSpinIndex[ 1 ] != m_FakeSpinIndex[ 2 ] ) )
				break;
		}

		initFakeSpinVar( true );
	}

	public void startListenFakeSpin( List<int> result_source, List<int> result_change, int winIndex, int winValue )
	{
		// Passing false keeps the current symbol sprites, while the previous spin's results and
		// flags are cleared before the new ones are copied in.
		initFakeSpinVar( false );

		HideAllNormalSymbol();
		HideAllChangeSmoke();
		HideAllExtraOdds();
		ShowAllFakeSpin();

		// Set runFakeSpinFlag = 1, beginning the fake spin
		m_RunFakeSpinFlag = 1;

		m_Count = 0;

		// result_source and result_change need at least three entries. A source of 8 marks the
		// reel for its extra-odds label, and a source that differs from its changed value marks
		// the reel for phase 3.
		for( int i = 0; i < 3; i++ )
		{
			m_Result_Source[ i ] = result_source[ i ];
			m_Result_Change[ i ] = result_change[ i ];
			if( result_source[ i ] == 8 ) m_ShowExtraFlag[ i ] = 1;
			if( result_source[ i ] != result_change[ i ] ) m_ChangeFlag[ i ] = 1;
		}
		
		m_WinIndex = winIndex;
		m_WinValue = winValue;

		GlobalResource.SndMgr.Music_ListenGameStartSpin(); // xiGame_輪帶啟動

		m_RecElementNum = 0;
		m_ExitLimitCount = 0;
		// Phase 2 sets these same counts again on its first frame.
		m_StopCnt[ 0 ] = 26;
		m_StopCnt[ 1 ] = 52;
		m_StopCnt[ 2 ] = 78;
	}

	/// <summary>
	/// Advances each reel whose stop flag is not 1, wrapping from index 39 to 0. The loop runs to
	/// m_UISprite_Symbol.Length, so stopFlag and m_FakeSpinIndex need that many entries.
	/// </summary>
	public void setListenFakeSpinSprite( params int[] stopFlag )
	{
		// 設定三輪全部的FakeSpin
		for( int i = 0; i < m_UISprite_Symbol.Length; i++ )
		{
			// 沒停止則換下一個
			if( stopFlag[ i ] != 1 )
			{
				m_UISprite_FakeSpin[ i ].spriteName = strSpecialFakeSpinSpriteName[ m_FakeSpinIndex[ i ] ]; // 輪帶開始轉時的軸承
				m_FakeSpinIndex[ i ]++;
				if( m_FakeSpinIndex[ i ] >= strSpecialFakeSpinSpriteName.Length )
				{
					m_FakeSpinIndex[ i ] = 0;
				}
			}
		}
	}

	public bool getListenSpinIsStop()
	{
		// True only after phase 4 has set all three flags to 2; flags of 1 during the stop phase
		// still count as running.
		bool bIsStop = true;
		for( int i = 0; i < 3; i++ )
		{
			if( m_StopFlag[ i ] != 2 )
			{
				bIsStop = false;
			}
		}
		return bIsStop;
	}
}
