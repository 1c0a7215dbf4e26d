/*
 * Drives a group of reel objects, three consecutive objects per reel, so index / 3 gives the reel
 * number. A spin runs in order: startAllReelFakeSpin starts every object, and
 * setFakeSpinAllReelAutoStop records the result and hands each object its stop symbol. Update then
 * calls UpdateProcess on each object every frame, plays stop sounds and per-symbol effects, and
 * clears bStartMainSpinFlag once all objects report state 0. A separate fever re-spin path, set up
 * by setFeverRealSpin and setFeverReSpinInfo, re-spins only the objects still marked in
 * m_FeverReSpinFlag, and Update drives it while no main spin runs. Result values become symbol IDs
 * through a per-reel table, and each object's FS_BaseSingleReelCtrl is fetched by name at every
 * use.
 */
using UnityEngine;
using System.Timers;
using DG.Tweening;

public class FS_SpinReelGroupCtrl : MonoBehaviour {

	/// <summary>
	/// Every entry must carry an FS_BaseSingleReelCtrl; the per-object arrays below are sized from
	/// this length in Awake.
	/// </summary>
	public GameObject[]		goReelGroupData;

    /// <summary>
    /// Raw result value per object, stored as passed in before the table lookup; Update reads 9 and
    /// 10 from it to choose effects.
    /// </summary>
    private int[] m_ReelSymbolData;



	/// <summary>
	/// Per object, true once the state-3 effect has run for the current result;
	/// copyResultSymbolToRecord resets it.
	/// </summary>
	private bool[]			m_ReelEffectPlay;

	/// <summary>
	/// Set by startAllReelFakeSpin and cleared by Update once every object is back in state 0;
	/// while it is set, Update drives the main spin.
	/// </summary>
	private bool			bStartMainSpinFlag;
	private bool			bPressDirectStop;
	/// <summary>
	/// Makes the all-reels stop sound play only once per spin after a direct stop;
	/// startAllReelFakeSpin resets it.
	/// </summary>
	private bool			bDirectStopReelSound;
	private bool			bDirectStopReelBonusSound;

	private bool			bFeverTriggerFlag;
    /// <summary>
    /// While this is true and no main spin runs, Update keeps calling UpdateProcess so fever
    /// re-spins advance.
    /// </summary>
    private bool            bEntryFeverRealSpin;

    /// <summary>
    /// These IDs index the sprite name arrays below, and Symbol_MAX (15) gives their length.
    /// </summary>
    public enum emFongShenSymbolID
    {
        Symbol_Null = 0,    
        Symbol_Dog ,         
        Symbol_Crane ,      
        Symbol_Phoenix ,    
        Symbol_Kirin ,      
        Symbol_Child ,       
        Symbol_Man ,        
        Symbol_Woman,       
        Symbol_Taigong,      
        Symbol_Earth ,    
        Symbol_Fire	 ,    
        Symbol_Water ,      
        Symbol_Wood ,       
        Symbol_Gold ,
        Symbol_Wild ,
        Symbol_MAX
    }

    private string[] strFongShenSymbolSpriteName = new string[(int)emFongShenSymbolID.Symbol_MAX] {
        string.Empty,           // Symbol_Null         
        "symbol_01_Dog",        // Symbol_Dog             
        "symbol_02_Crane" ,     // Symbol_Crane      	
        "symbol_03_Phoenix" ,   // Symbol_Phoenix     	
        "symbol_04_Kirin" ,     // Symbol_Kirin       	
        "symbol_05_Child",      // Symbol_Child       	
        "symbol_06_Man" ,       // Symbol_Man         	
        "symbol_07_Woman",      // Symbol_Woman       	
        "symbol_08_Taigong",    // Symbol_Taigong     	
        "symbol_09_01_Earth_01",// Symbol_Earth        	
        "symbol_09_02_Fire_01", // Symbol_Fire         		
        "symbol_09_03_Water_01",// Symbol_Water       	
        "symbol_09_04_Wood_01", // Symbol_Wood        	
        "symbol_09_05_Gold_01", // Symbol_Gold 		 
        "symbol_10_Wild_01"     // Symbol_Wild 		
    };

    private string[] strNormalFakeSpinSpriteName = new string[28] {

        "FakeSpin_SP_01",
        "FakeSpin_SP_02",
        "FakeSpin_SP_03",
        "FakeSpin_SP_04",
        "FakeSpin_Normal_05",

        "FakeSpin_SP_08",
        "FakeSpin_SP_09",
        "FakeSpin_SP_10",
        "FakeSpin_Normal_09",

        "FakeSpin_SP_14",
        "FakeSpin_SP_15",
        "FakeSpin_SP_16",
        "FakeSpin_Normal_13",

        "FakeSpin_SP_20",
        "FakeSpin_SP_21",
        "FakeSpin_SP_22",
        "FakeSpin_Normal_17",

        "FakeSpin_SP_26",
        "FakeSpin_SP_27",
        "FakeSpin_SP_28",
        "FakeSpin_Normal_21",

        "FakeSpin_SP_32",
        "FakeSpin_Normal_23",
        "FakeSpin_Normal_24",
        "FakeSpin_Normal_25",

        "FakeSpin_SP_36",
        "FakeSpin_Normal_27",
        "FakeSpin_SP_40"
    };

    /// <summary>
    /// Holds the same names as strFongShenSymbolSpriteName, but Start passes it to each object
    /// separately as the real-spin list.
    /// </summary>
    private string[] strFongShenFeverRealSpinSymbolList = new string[(int)emFongShenSymbolID.Symbol_MAX] {
        string.Empty,           // Symbol_Null         
        "symbol_01_Dog",        // Symbol_Dog             
        "symbol_02_Crane" ,     // Symbol_Crane      	
        "symbol_03_Phoenix" ,   // Symbol_Phoenix     	
        "symbol_04_Kirin" ,     // Symbol_Kirin       	
        "symbol_05_Child",      // Symbol_Child       	
        "symbol_06_Man" ,       // Symbol_Man         	
        "symbol_07_Woman",      // Symbol_Woman       	
        "symbol_08_Taigong",    // Symbol_Taigong     	
        "symbol_09_01_Earth_01",// Symbol_Earth        	
        "symbol_09_02_Fire_01", // Symbol_Fire         		
        "symbol_09_03_Water_01",// Symbol_Water       	
        "symbol_09_04_Wood_01", // Symbol_Wood        	
        "symbol_09_05_Gold_01", // Symbol_Gold 		 
        "symbol_10_Wild_01"     // Symbol_Wild 		
    };

    /// <summary>
    /// The array is sized by Symbol_Earth, so only IDs 0 to 8 have a hit sprite; the element and
    /// Wild IDs lie past its end.
    /// </summary>
    private string[] strFongShenHitSymbolSpriteName = new string[(int)emFongShenSymbolID.Symbol_Earth] {
        string.Empty,               // Symbol_Null         
        "symbol_01_Dog_HitFull",    // Symbol_Dog             
        "symbol_02_Crane_HitFull",  // Symbol_Crane      	
        "symbol_03_Phoenix_HitFull",// Symbol_Phoenix     	
        "symbol_04_Kirin_HitFull",  // Symbol_Kirin       	
        "symbol_05_Child_HitFull",  // Symbol_Child       	
        "symbol_06_Man_HitFull",    // Symbol_Man         	
        "symbol_07_Woman_HitFull",  // Symbol_Woman       	
        "symbol_08_Taigong_HitFull",// Symbol_Taigong    
    };

    // symbol id per reel ( 11 entries per reel )
	private int[] trsFongShenSymbolSpriteTable = new int [] {
		0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 14,   // reel 1 : Earth
		0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 14,  // reel 2 : Fire
		0, 1, 2, 3, 4, 5, 6, 7, 8, 11, 14,  // reel 3 : Water
		0, 1, 2, 3, 4, 5, 6, 7, 8, 12, 14,  // reel 4 : Wood
		0, 1, 2, 3, 4, 5, 6, 7, 8, 13, 14   // reel 5 : Gold
	};

	private enum emSingleReelSymbolPosition
	{
		SYMBOL_POS_01 = 0 ,
		SYMBOL_POS_02 = 1 ,
		SYMBOL_POS_03 = 2 ,
		SYMBOL_POS_04 = 3 ,
		SYMBOL_POS_05 = 4 ,
		SYMBOL_POS_MAX = 5
	}


    // ---  FeverReSpin  --- // 
    private bool[]          m_FeverReSpinFlag;
    /// <summary>
    /// Symbol ID that ends fever re-spins for an object, or -1 when none is set; m_FeverReSpinFlag
    /// above marks which objects still re-spin.
    /// </summary>
    private int             m_FeverSymbolIndex;
    // ---  FeverReSpin  --- // 

    // ---  BonusSymbolClearProcess  --- //
    private bool			bRunBonusSymbolClearProcess;
    private bool[]          m_BonusSymbolPlayFlag;
    // ---  BonusSymbolClearProcess  --- //

    private int             m_MainSpinElementNum;

    private int             nTestFeverReSpinTimes;

	// Use this for initialization
	void Awake () {
		Debug.Log("FS_SpinReelGroupCtrl Awake");
		
		// The per-object arrays are built in Awake, so they exist before any Start or public call
		// uses them.
		m_ReelSymbolData = new int[goReelGroupData.Length];
		
		m_ReelEffectPlay = new bool[goReelGroupData.Length];
		
		
		
		bStartMainSpinFlag = false;
		bPressDirectStop = false;
		bDirectStopReelSound = false;
		bDirectStopReelBonusSound = false;

        bFeverTriggerFlag = false;
        bEntryFeverRealSpin = false;

        // -1 means no trigger symbol, and setFeverReSpinInfo rejects it with -2.
        m_FeverSymbolIndex = -1;
        m_FeverReSpinFlag = new bool[goReelGroupData.Length];


		m_BonusSymbolPlayFlag = new bool[goReelGroupData.Length];

        nTestFeverReSpinTimes = 0;
		
		Debug.Log(m_ReelSymbolData.Length);

        m_MainSpinElementNum = 0;
        
	}

    // Use this for initialization
    void Start()
    {
        Debug.Log("FS_SpinReelGroupCtrl Start");
        
        for (int ii = 0; ii < goReelGroupData.Length; ii++)
        {
            FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent("FS_BaseSingleReelCtrl");

            // Objects 0 to 2 get reel number 0, objects 3 to 5 get reel number 1, and so on.
            scriptSingleReel.setReelNumber(ii / 3);

            scriptSingleReel.setFakeSpinSpriteName( strNormalFakeSpinSpriteName );

            scriptSingleReel.setAllSymbolSpriteName(strFongShenSymbolSpriteName);

            scriptSingleReel.setRealSpinSymbolSpriteName(strFongShenFeverRealSpinSymbolList);

			scriptSingleReel.setAllHitSymbolSpriteName(strFongShenHitSymbolSpriteName);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
		if( bStartMainSpinFlag )
		{
			for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
			{
				FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
				
				// Each object is advanced once per frame before its stop and state checks.
				scriptSingleReel.UpdateProcess();

                // A direct stop plays one all-reel stop sound per spin, guarded by
                // bDirectStopReelSound. Otherwise a normal stop plays a per-reel sound only for
                // the last object of each group (ii % 3 == 2); for example, ii = 5 plays reel 1.
                if (scriptSingleReel.bIsFakeSpinDirectStopReel())
                {
                    if (!bDirectStopReelSound)
                    {
                        bDirectStopReelSound = true;

                        FongShen_GlobalResource.Instance.SndMgr.Sound_StopAllMainSpinReel();
                    }
                }
                else if ( scriptSingleReel.bIsFakeSpinStopReel() )
                {
                    if (ii % 3 == 2)
                    {
                        FongShen_GlobalResource.Instance.SndMgr.Sound_StopSingleMainSpinReel(ii / 3);
                    }
                }
				// State 3 triggers the result effect once per object per result. Values 9 (the
				// element column of the table) and 10 (the Wild column) flash white, but only 9
				// raises the element count and plays its sound; for example, the third 9 in a spin
				// plays Sound_MainSpinElement(3).
				if( scriptSingleReel.getSpinState() == 3 )
				{
					if( !m_ReelEffectPlay[ii] )
					{
						m_ReelEffectPlay[ii] = true;
						
						if	(
								m_ReelSymbolData[ii] == 9 ||

								m_ReelSymbolData[ii] == 10        
							)
						{
							scriptSingleReel.setFlashWhiteSprite();


                            if( m_ReelSymbolData[ii] == 9 )
                            {
                                m_MainSpinElementNum++;

                                FongShen_GlobalResource.Instance.SndMgr.Sound_MainSpinElement( m_MainSpinElementNum );
                            }

						}
					}
				}
			}
			
			
			// The spin counts as finished only when every object is in state 0; an object in state
			// 3 keeps the flag set.
			bool bFinishSpinFlag = true;
			
			for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
			{
				FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
				
				if( scriptSingleReel.getSpinState() != 0 )
				{
					bFinishSpinFlag = false;
				}
			}

			
			if( bFinishSpinFlag )
			{
				bStartMainSpinFlag = false;
			}
		
		}
		
        // Fever re-spins use the same per-frame UpdateProcess, but only once the main spin flag is
        // clear.
        if( bEntryFeverRealSpin && !bStartMainSpinFlag )
		{
			for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
			{
				FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
				
				scriptSingleReel.UpdateProcess();
				
			}
		}
	}
	
	
    private void TestSpinKeyEvent()
    {
    }

    /// <summary>
    /// Returns -1 with a log for an out-of-range index, and 0 after toggling the object.
    /// </summary>
    public int setReelVisible( int nReelIndex , bool bFlag )
    {
		if( nReelIndex < 0 || nReelIndex >= goReelGroupData.Length )
		{
			Debug.LogError( "setReelVisible para error !!!" );
			return -1;
		}

		goReelGroupData[ nReelIndex ].SetActive( bFlag );

        return 0;
    }

    /// <summary>
    /// Uses the same index check and return codes as setReelVisible.
    /// </summary>
    public int setReelDarkSymbol( int nReelIndex , bool bFlag )
    {
		if( nReelIndex < 0 || nReelIndex >= goReelGroupData.Length )
		{
			Debug.LogError( "setReelDarkSymbol para error !!!" );
			return -1;
		}

		FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ nReelIndex ].GetComponent( "FS_BaseSingleReelCtrl" );
		
		scriptSingleReel.setSymbolDarkColor( bFlag );

		return 0;
    }


    public void setReelAllDarkSymbol()
    {
        for (int ii = 0; ii < goReelGroupData.Length; ii++)
        {
            FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent("FS_BaseSingleReelCtrl");

            scriptSingleReel.setSymbolDarkColor(true);
        }
    }

    public void setReelLightSymbol()
    {
        for (int ii = 0; ii < goReelGroupData.Length; ii++)
        {
            FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent("FS_BaseSingleReelCtrl");

            scriptSingleReel.setSymbolDarkColor(false);
        }
    }	

	/// <summary>
	/// 設置線盤的結果圖案
	/// </summary>
	public int setSymbolReelGroupData( params int[] list )
	{
		// Exactly one value per object is needed; otherwise nothing is shown and -1 is returned.
		if( list.Length != goReelGroupData.Length )
		{
			Debug.LogError( "list.Length != goReelGroupData.Length , Error !!! , list.Length = " + 
			                list.Length + 
			                " goReelGroupData.Length = " + 
			                goReelGroupData.Length );
			return -1;
		}
			
		for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
		{
			FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
			
			// Each value picks a column in its reel's 11-entry row. For example, object 7 is reel
			// number 2, so value 9 reads table[9 + 22] = 11, which is Symbol_Water. Values outside
			// 0 to 10 read another reel's row or run past the end of the table.
			scriptSingleReel.DirectShowNormalSymbol( trsFongShenSymbolSpriteTable[ list[ ii ] + (int)ii / 3 * 11 ] );
		}
		
		// Recording the raw values also resets the effect flags, so Update replays the state-3
		// effects for this result.
		copyResultSymbolToRecord( list );

        return 0;
	}

	private void copyResultSymbolToRecord( params int[] result_symbol_list )
	{
        // Every record and effect flag is zeroed first, so entries beyond a shorter list stay 0; a
        // list longer than the record throws.
        for( int ii = 0 ; ii < m_ReelSymbolData.Length ; ii++ )
        {
            m_ReelSymbolData[ ii ] = 0;

			m_ReelEffectPlay[ ii ] = false;
			
        }
		
        for( int ii = 0 ; ii < result_symbol_list.Length ; ii++ )
        {
            m_ReelSymbolData[ ii ] = result_symbol_list[ ii ];
        }
	}
	
	/// <summary>
	/// Starts a new spin only when every object is in state 0 or 3, and returns -1 without any
	/// change otherwise. The result is supplied afterwards through setFakeSpinAllReelAutoStop.
	/// </summary>
	public int startAllReelFakeSpin()
	{
		bool bStateCorrect = true;
		for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
		{
			FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
			
			int nNowSpinState = scriptSingleReel.getSpinState();
			
			if( nNowSpinState != 0 && nNowSpinState != 3 )
			{
				bStateCorrect = false;
				break;
			}
		}
		
		if( !bStateCorrect )
		{
			Debug.LogError( "startAllReelFakeSpin --> bStateCorrect is false !!!" );
			return -1;
		}
		
		// The effects of the previous result are cleared before the reels start moving.
		ClearAllWildSymbolEftActive();
		ClearAllElementSymbolEftActive();
		

		for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
		{
			FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
			
			scriptSingleReel.startFakeSpin( 0 );
		}
		
		// Per-spin flags and counters are reset here so sounds and element counting start fresh;
		// m_ReelEffectPlay is reset later, when the result is recorded.
		bStartMainSpinFlag = true;
		bPressDirectStop = false;
		bDirectStopReelSound = false;
		bDirectStopReelBonusSound = false;
        bFeverTriggerFlag = false;
        bEntryFeverRealSpin = false;
        m_FeverSymbolIndex = -1;
        m_MainSpinElementNum = 0;

		
        // Every object starts the spin marked as eligible for a fever re-spin.
        for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
        {
            m_FeverReSpinFlag[ii] = true;
        }

		return 0;
	}

    public int setFakeSpinAllReelAutoStop(params int[] result_symbol_list)
    {
		// The result is accepted only with one value per object (otherwise -1) and while every
		// object is in state 1 (otherwise -2).
		if( result_symbol_list.Length != goReelGroupData.Length )
		{
			Debug.LogError( "setFakeSpinAllReelAutoStop --> result_symbol_list error !!!" );
			return -1;
		}

		bool bStateCorrect = true;
		for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
		{
			FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
			
			if( scriptSingleReel.getSpinState() != 1 )
			{
				bStateCorrect = false;
				break;
			}
			
			
		}

		if( !bStateCorrect )
		{
			Debug.LogError( "setFakeSpinAllReelAutoStop --> bStateCorrect is false !!!" );
			return -2;
		}
        
		copyResultSymbolToRecord( result_symbol_list  );
		

        for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
        {
            FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );

            // Symbol IDs come from the same table lookup as in setSymbolReelGroupData. The second
            // argument rises by 8 per object, for example 25 for object 0 and 41 for object 2.
            scriptSingleReel.setFakeSpinResultSymbol(  trsFongShenSymbolSpriteTable[ result_symbol_list[ ii ] + (int)ii / 3 * 11 ] , 25 + ii * 8 );
        }
        
        return 0;
    }
    
    #region SETDATA_SETRESULT_SETSTOP
	
	public int setAllReelDirectFakeSpinStop()
	{
		bool bStateCorrect = true;
		for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
		{
			FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
			
			int nNowSpinState = scriptSingleReel.getSpinState();
			
			// The stop is allowed only when every object is in state 0, 2, 3 or 4; an object in
			// state 1 or any other state blocks it with -1.
			if( nNowSpinState != 2 &&
				nNowSpinState != 3 &&
				nNowSpinState != 4 && 
				nNowSpinState != 0 )
			{
				bStateCorrect = false;
				break;
			}
		}
		
		if( !bStateCorrect )
		{
			Debug.LogError( "setAllReelDirectFakeSpinStop --> bStateCorrect is false !!!" );
			return -1;
		}
	
	
	
	
		for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
		{
			FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
			
			scriptSingleReel.setFakeSpinDirectStop();
		}
		
		// The flag is kept for the current spin only, since startAllReelFakeSpin clears it again.
		bPressDirectStop = true;
		
		return 0;
	}
	
	/// <summary>
	/// Returns true only when every object is in state 0, stopping at the first object in another
	/// state; an empty group counts as finished.
	/// </summary>
	public bool getAllReelIsFinishSpin()
	{
		bool bIsFinish = true;
		
		for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
		{
			FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent( "FS_BaseSingleReelCtrl" );
			
			if( scriptSingleReel.getSpinState() == 0 )
			{
				continue;
			}
			else
			{
				bIsFinish = false;
				break;
			}
		}
		
		return bIsFinish;
	}

    /// <summary>
    /// Works like getAllReelIsFinishSpin, except that state 3 also counts as finished.
    /// </summary>
    public bool getAllReelIsFinishSpinForStopSound()
    {
        bool bIsFinish = true;

        for (int ii = 0; ii < goReelGroupData.Length; ii++)
        {
            FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent("FS_BaseSingleReelCtrl");

            int nNowSpinState = scriptSingleReel.getSpinState();

            if (nNowSpinState == 0 ||
                nNowSpinState == 3)
            {
                continue;
            }
            else
            {
                bIsFinish = false;
                break;
            }
        }

        return bIsFinish;
    }

    public void ClearAllWildSymbolEftActive()
    {
        for( int ii = 0 ; ii < goReelGroupData.Length ; ii++ )
        {
            setWildSymbolEftActive( ii , false );
        }
    }

	/// <summary>
	/// An out-of-range ID is ignored without a log, unlike in setReelVisible.
	/// </summary>
	public void setWildSymbolEftActive( int nID , bool bActiveFlag )
	{
		if( nID < 0 || nID >= goReelGroupData.Length )
		{
			return;
		}
		
		FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ nID ].GetComponent( "FS_BaseSingleReelCtrl" );
		
		if( bActiveFlag )
		{
			scriptSingleReel.setWildSymbolEftShowActive(true);
		}
		else
		{
			scriptSingleReel.setWildSymbolEftShowActive(false);
		}
		
	}

    public void ClearAllElementSymbolEftActive()
    {
        for (int ii = 0; ii < goReelGroupData.Length; ii++)
        {
            setElementSymbolEftActive(ii, false);
        }
    }

    public void setElementSymbolEftActive(int nID, bool bActiveFlag)
    {
        if (nID < 0 || nID >= goReelGroupData.Length)
        {
            return;
        }

        FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[nID].GetComponent("FS_BaseSingleReelCtrl");

        if (bActiveFlag)
        {
            // The reel number nID / 3 is passed along with the flag.
            scriptSingleReel.setElementSymbolEftShowActive( true , nID / 3 );
        }
        else
        {
            scriptSingleReel.setElementSymbolEftShowActive( false , nID / 3 );
        }

    }
	
    #endregion	
    /// <summary>
    /// Turning fever on marks every object for re-spin and stores nTriggerSymbol, which is not
    /// checked here. Turning it off clears all marks and leaves the index at -1.
    /// </summary>
    public void setFeverRealSpin(bool bFlag, int nTriggerSymbol)
    {
        bEntryFeverRealSpin = bFlag;
        m_FeverSymbolIndex = -1;

        for (int ii = 0; ii < m_FeverReSpinFlag.Length; ii++)
        {
            if (bEntryFeverRealSpin)
            {
                m_FeverReSpinFlag[ii] = true;
            }
            else
            {
                m_FeverReSpinFlag[ii] = false;
            }
        }


        if (bEntryFeverRealSpin)
        {
            m_FeverSymbolIndex = nTriggerSymbol;
        }
    }

    /// <summary>
    /// Starts one fever re-spin round and returns 0 once the marked objects start. It fails with -1
    /// when fever is off, -2 when the trigger is not Dog to Taigong (1 to 8), -3 when no object is
    /// still marked, and -4 while any object is not in state 0.
    /// </summary>
    public int setFeverReSpinInfo(params int[] result_symbol_list)
    {
        if (!bEntryFeverRealSpin)
        {
            Debug.LogError("bEntryFeverRealSpin == false");
            return -1;
        }

        if (m_FeverSymbolIndex >= (int)FS_SpinReelGroupCtrl.emFongShenSymbolID.Symbol_Dog && m_FeverSymbolIndex <= (int)FS_SpinReelGroupCtrl.emFongShenSymbolID.Symbol_Taigong)
        {
            // do nothing
        }
        else
        {
            Debug.LogError("m_FeverSymbolIndex Error !!!");
            return -2;
        }

        int nCanReSpinNum = 0;

        for (int ii = 0; ii < m_FeverReSpinFlag.Length; ii++)
        {
            if (m_FeverReSpinFlag[ii])
            {
                nCanReSpinNum++;
            }
        }
        if (nCanReSpinNum <= 0)
        {
            Debug.LogError("nCanReSpinNum <= 0 , Error !!!");
            return -3;
        }

        {
            bool bAllReelFinishSpin = getAllReelIsFinishSpin();
            if (!bAllReelFinishSpin)
            {
                Debug.LogError("getAllReelIsFinishSpin() == false , Error !!!");
                return -4;
            }




            int nResultIndex = 0;

            for (int ii = 0; ii < m_FeverReSpinFlag.Length; ii++)
            {
                FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ii].GetComponent("FS_BaseSingleReelCtrl");

                // The previous value goes to startRealSpinSpin, and the new value is stored for
                // every object, marked or not. result_symbol_list therefore needs one entry per
                // object.
                int nOrgSymbol = m_ReelSymbolData[ii];

                m_ReelSymbolData[ii] = result_symbol_list[ii];


                if (m_FeverReSpinFlag[ii])
                {
                    scriptSingleReel.startRealSpinSpin(0, nOrgSymbol, 29);

                    scriptSingleReel.setRealSpinResultSymbol(result_symbol_list[ii], 30 + (nResultIndex++) * 25 + 0);

                    nResultIndex++;


                    // An object whose new result equals the trigger symbol is unmarked and skips
                    // later rounds. For example, with trigger 3, an object that lands on 3 stays
                    // out until it is marked again by setFeverRealSpin, startAllReelFakeSpin or
                    // setAllSameRecoverData2.
                    if( result_symbol_list[ii] == m_FeverSymbolIndex )
                    {
                        m_FeverReSpinFlag[ii] = false;
                    }
                }
            }
        }

        return 0;
    }
    
	
	/// <summary>
	/// Returns false both for a bad index, with a log, and for an object not yet in state 0.
	/// </summary>
	public bool getSingleReelIsFinishSpin( int nReelIndex )
	{
		if( nReelIndex < 0 || nReelIndex >= goReelGroupData.Length )
		{
			Debug.LogError( "getSingleReelIsFinishSpin Error !!!" );
			return false;
		}
		
		FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ nReelIndex ].GetComponent( "FS_BaseSingleReelCtrl" );

		if( scriptSingleReel.getSpinState() == 0 )
		{
			return true;
		}

		return false;
		
	}

	/// <summary>
	/// Swaps the object's symbol between its hit sprite and its normal sprite; an out-of-range ID
	/// is ignored.
	/// </summary>
	public void setHitSymbolEftActive( int nID , bool bActiveFlag )
	{
		if( nID < 0 || nID >= goReelGroupData.Length )
		{
			return;
		}
		
		FS_BaseSingleReelCtrl scriptSingleReel = (FS_BaseSingleReelCtrl)goReelGroupData[ nID ].GetComponent( "FS_BaseSingleReelCtrl" );
		
		if (bActiveFlag)
		{
			scriptSingleReel.setNormalSymbolToHitSymbolSpriteName();
		}
		else
		{
			scriptSingleReel.setHitSymbolToNormalSymbolSpriteName();
		}
	}


    /// <summary>
    /// Rebuilds the re-spin marks from values that have already stopped: 0 unmarks an object and
    /// any other value marks it. The list needs at least one value per object, or the loop throws.
    /// </summary>
    public void setAllSameRecoverData2( params int[] already_stop_symbol_list)
    {
        for( int ii = 0 ; ii < goReelGroupData.Length ; ii ++ )
        {
            int nResultSymbol = already_stop_symbol_list[ii];
            if( nResultSymbol == 0 )
            {
                m_FeverReSpinFlag[ii] = false;
            }
            else
            {
                m_FeverReSpinFlag[ii] =true;
            }

        }
    }
}
