/*
 * Runs the five reel columns through one spin as a per-frame state machine. StartScroll resets all
 * state and scrolls every reel until the main or free game acknowledges its spin result.
 * EachWheelStop then stops the reels left to right on a frame budget, dropping each below rest
 * before EachWheelBottomScroolRoll raises it back. StopScroll switches to a second path, in which
 * WheelStopScroolRoll and WheelBottomScroolRoll stop the remaining reels together. Results arrive
 * through setSymbolReelPreData and are fed to each reel's OnStop, and a second face value 10 adds
 * delay to later reels and hand-up frames with sound.
 */
using UnityEngine;

public class Aladdin_WheelSrcollMgr : MonoBehaviour {

	public Aladdin_WheelScroll[] WheelScroll;
	public iG_UISpriteAnimation[] HandUpFrame;
	
	private Vector3 TempVec;
	
	private bool m_bStartSpin;
	private bool m_bStopSpin;
	private bool m_bBottom;
	private bool m_bEachBottom;
	private bool m_bStopFinish;
	private bool m_bPlaySound;
	
	/// <summary>
	/// Result symbols in reel-major order with three per reel, filled by setSymbolReelPreData and
	/// read by OnStop as RealWheel[reel*3 + step].
	/// </summary>
	private int[] WheelRealScroll = new int[15];
	
	private int m_iSpeed;
	
	/// <summary>
	/// Shared OnStop step for the StopScroll path; only reel 4's wrap advances it, so all reels
	/// take the same step in the same frame.
	/// </summary>
	private int m_iRealWheelCount;

	/// <summary>
	/// Per-reel count of OnStop calls in EachWheelStop; once it reaches 4, the reel heads for rest.
	/// </summary>
	private int[] m_aryWheelCount = new int[5];
	
	/// <summary>
	/// Counts wraps of reel 4 only and serves as the clock against which each reel's stop budget is
	/// measured.
	/// </summary>
	private int m_iWheelCount;
	
	/// <summary>
	/// Reel index from TotalScatter; only values above 0 add stop delay to the reels after it.
	/// </summary>
	private int m_iScatter;
	/// <summary>
	/// Number of reels that have produced a scatter voice this spin; it picks which FREESYMBOL
	/// voice plays next.
	/// </summary>
	private int m_iScatterCount;
	
	/// <summary>
	/// Marks which hand-up frames have started this spin, so HandUp, which runs every frame while
	/// reels stop, starts each frame once.
	/// </summary>
	private bool[] m_bHandUp = new bool[3];

	private Aladdin_GlobalResource GlobalResource;
	private Aladdin_SlotBtnMgr SlotBtnMgr;
	private Aladdin_SoundMgr SoundMgr;
	// Use this for initialization
	void Start () {
	
		GlobalResource = Aladdin_GlobalResource.Instance;
		SlotBtnMgr = Aladdin_SlotBtnMgr.Instance;
		SoundMgr = GlobalResource.SoundMgr;
		GlobalResource.MainGameMgr.GetSpinAck();
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only one phase method runs per frame, in priority order. EachWheelBottomScroolRoll runs
		// alongside it so that reels which bottomed early can rise while others still spin.
		if(m_bStartSpin){
			WheelScroolRoll(m_iSpeed);	
		}
		else if(m_bStopSpin){
			WheelStopScroolRoll(m_iSpeed);
		}
		else if(m_bBottom){
			WheelBottomScroolRoll(m_iSpeed);
		}
		
		if(m_bEachBottom){
			EachWheelBottomScroolRoll(m_iSpeed);
		}
	}
	
	public void StartScroll(int Speed)
	{
		// _init must run first so that flags and counters from the previous spin do not carry into
		// this one.
		_init();
		
		Debug.Log("Start Scroll");
		
		
		m_bStartSpin = true;
		m_iSpeed = Speed;
	}
	
	public void StopScroll()
	{
		Debug.Log("Stop Scroll");
		// The stop path counts its OnStop steps from zero. Clearing m_bEachBottom hands reels that
		// had already bottomed out to the rebound branch of WheelStopScroolRoll.
		m_iRealWheelCount = 0;
		m_bStartSpin = false;
		m_bEachBottom = false;
		m_bStopSpin = true;
	}
	
	private void WheelScroolRoll(int Speed)
	{
		// Once the result is acknowledged, stopping uses a fixed Interval of 5, and TotalScatter
		// runs again every frame so hand-up frames appear as reels finish.
		if(GlobalResource.MainGameMgr.GetSpinAck() || GlobalResource.FreeGameMgr.GetFreeSpinAck()){
			EachWheelStop(Speed,5);
			m_iScatter = TotalScatter();
		}
		else{
			for(int i = 0 ; i < 5 ; i++){
				TempVec = WheelScroll[i].gameObject.transform.localPosition;
				TempVec.y -= Speed;
				
				// Each reel drops by Speed per frame and snaps back to 0 with a one-symbol shift
				// once it passes -140 - Speed. With Speed 20 the positions run 0, -20, ... -160,
				// so a shift comes every eighth frame. Positions stay whole multiples of Speed,
				// which the exact == 0 checks below rely on.
				if(TempVec.y <= (-140 - Speed)){
					TempVec.y = 0.0f;
					
					if(Aladdin_GameData.m_NowStatus == 0){
						WheelScroll[i].Spin(i);
					}
					else{
						WheelScroll[i].Spin(i,Aladdin_GameData.m_iFreeSymbol);
					}
				}
				
				WheelScroll[i].gameObject.transform.localPosition = TempVec;
			}
		}
	}
	
	private void EachWheelStop(int Speed,int Interval)
	{
		int inum = 0;
		
		for(int i = 0; i < 5 ; i++){
			if(!WheelScroll[i].GetIsBottom()){
				TempVec = WheelScroll[i].gameObject.transform.localPosition;
				TempVec.y -= Speed;
			
				// Reels to the right of the second scatter's reel spin 18 extra reel-4 wraps per
				// reel of distance; for example, m_iScatter 2 gives reel 4 inum = 36 and a budget
				// of 5 + 8 + 36 = 49. An m_iScatter of 0 adds nothing, even when both scatters sit
				// on reel 0.
				if(i > m_iScatter && m_iScatter > 0){
					switch(m_iScatter){
						case 1: inum = 18 * (i -1);
								break;
						case 2: inum = 18 * (i -2);
								break;
						case 3: inum = 18 * (i -3);
								break;
					}
				}
				
				// While reel 4's wrap count is below this reel's budget, the reel keeps showing
				// strip symbols. Reel 0 starts receiving results after 5 wraps, reel 1 after 7,
				// and so on.
				if(TempVec.y <= (-140 - Speed) && m_iWheelCount < (Interval + (i*2) + inum)){
					TempVec.y = 0.0f;
					
					if(Aladdin_GameData.m_NowStatus == 0){
						WheelScroll[i].Spin(i);
					}
					else{
						WheelScroll[i].Spin(i,Aladdin_GameData.m_iFreeSymbol);
					}	
					
					if(i == 4){
						m_iWheelCount++;
					}
				}
				else if(TempVec.y <= (-140 - Speed) && m_aryWheelCount[i] < 4){
					TempVec.y = 0;
					
					if(Aladdin_GameData.m_NowStatus == 0){
						WheelScroll[i].OnStop(i,m_aryWheelCount[i],WheelRealScroll);
					}
					else{
						WheelScroll[i].OnStop(i,m_aryWheelCount[i],WheelRealScroll,Aladdin_GameData.m_iFreeSymbol);
					}
					
					m_aryWheelCount[i]++;
				}
				
				// Once all four steps are done, this can fire in the same frame as the last one,
				// since the snap leaves y at 0. The reel's isPlaySound guard makes its voice play
				// only once.
				if(TempVec.y <= 0.0f && m_aryWheelCount[i] == 4){
					WheelScroll[i].SetIsGoToBottom(true);
					
					if(WheelScroll[i].isPlaySound != true){
							
						if(ScatterVoice(i)){
							
							// ScatterVoice has just raised m_iScatterCount, so the first scatter
							// reel plays FREESYMBOL1, the second plays FREESYMBOL2, and so on.
							switch(m_iScatterCount){

								case 1:
									SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL1, false, 1.0f, -1, 0.0f, false);
								break;

								case 2:
									SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL2, false, 1.0f, -1, 0.0f, false);
								break;
								
								case 3:
									SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL3, false, 1.0f, -1, 0.0f, false);
								break;

								case 4:
									SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL4, false, 1.0f, -1, 0.0f, false);
								break;

								case 5:
									SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL5, false, 1.0f, -1, 0.0f, false);
								break;
							}
						}
						else{
							SoundMgr.Play(SoundMgr.VOICE_WHEEL_STOP, false, -1.0f, -1, 0.0f ,false);
						}
						
						WheelScroll[i].isPlaySound = true;
					}
				}
				
				// At -40 - Speed the reel counts as bottomed, so EachWheelStop skips it from then
				// on and EachWheelBottomScroolRoll raises it.
				if(TempVec.y <= (-40 - Speed) && m_aryWheelCount[i] == 4){
					WheelScroll[i].SetIsBottom(true);
					m_bEachBottom = true;
				}
				
				WheelScroll[i].gameObject.transform.localPosition = TempVec;
			}
		}      
	}
	
	private void EachWheelBottomScroolRoll(int Speed)
	{
		for(int i = 0 ; i < 5; i++){
			if(WheelScroll[i].GetIsBottom()){				
				TempVec = WheelScroll[i].gameObject.transform.localPosition;			  
				
				if(!WheelScroll[i].GetIsFinish()){
					TempVec.y += Speed;
				}
				
				// Rising from the bottom, the reel passes 0 and reaches exactly Speed, is pulled
				// back to 0 and marked finished. With Speed 20 and the bottom at -60, the path is
				// -40, -20, 0, 20, then 0.
				if(TempVec.y == Speed){
					TempVec.y -= Speed;
					WheelScroll[i].SetIsFinish(true);
				}
				
				// Reel 4 has the largest stop budget, so its return to 0 ends the spin: every
				// phase flag is cleared and m_bStopFinish is raised.
				if(TempVec.y == 0.0f && i == 4){
					m_bStartSpin = false;	
					m_bStopSpin = false;
					m_bEachBottom = false;
					
					m_bStopFinish = true;
				}	

				WheelScroll[i].gameObject.transform.localPosition = TempVec;
			}
		}
	}
	
	private void WheelStopScroolRoll(int Speed)
	{
		if(!m_bStopFinish){
			for(int i = 0; i < 5; i++){
				// Each unfinished reel is in one of three states: going to bottom, rising from
				// bottom, or still scrolling toward its results.
				if(!WheelScroll[i].GetIsFinish()){
					if(WheelScroll[i].GetIsGoToBottom()){
						TempVec = WheelScroll[i].gameObject.transform.localPosition;
						TempVec.y -= Speed;
					
						if(TempVec.y <= (-40 - Speed)){
							WheelScroll[i].SetIsGoToBottom(false);
							WheelScroll[i].SetIsBottom(true);
						}
					
						WheelScroll[i].gameObject.transform.localPosition = TempVec;
					}
					else if(WheelScroll[i].GetIsBottom()){
						TempVec = WheelScroll[i].gameObject.transform.localPosition;				
					
						TempVec.y += Speed;
											
						if(TempVec.y == 0.0f){
							WheelScroll[i].SetIsFinish(true);
						}
										
						WheelScroll[i].gameObject.transform.localPosition = TempVec;
					}
					else{
						TempVec = WheelScroll[i].gameObject.transform.localPosition;
						TempVec.y -= Speed;
						
						// Every reel still scrolling takes the shared step m_iRealWheelCount,
						// which only reel 4 advances, so all of them settle on their results
						// together.
						if(TempVec.y <= (-140 - Speed) && m_iRealWheelCount < 4){
							TempVec.y = 0.0f;
							
							if(Aladdin_GameData.m_NowStatus == 0){
								WheelScroll[i].OnStop(i,m_iRealWheelCount,WheelRealScroll);
							}
							else{
								WheelScroll[i].OnStop(i,m_iRealWheelCount,WheelRealScroll,Aladdin_GameData.m_iFreeSymbol);
							}
							
							if(i == 4){
								m_iRealWheelCount++;
							}
						}
					
						// When reel 4 has taken all four steps and reached the bottom, control
						// passes to WheelBottomScroolRoll, which raises every unfinished reel.
						if(TempVec.y <= (-40 - Speed) && i == 4 && m_iRealWheelCount == 4){
							m_bStartSpin = false;
							m_bStopSpin = false;
							m_bBottom = true;
						}		
				
						WheelScroll[i].gameObject.transform.localPosition = TempVec;
					}
				}
			}
		}
	}
	
	private void WheelBottomScroolRoll(int Speed)
	{
		bool isPlay = false;
		for(int i = 0; i < 5; i++){
			if(!WheelScroll[i].GetIsFinish()){
				TempVec = WheelScroll[i].gameObject.transform.localPosition;
				
				TempVec.y += Speed;
				
				// The first reel to reach 0 clears the phase flags and raises m_bStopFinish, and
				// the rest of this loop still runs for later reels in the same frame.
				if(TempVec.y == 0.0f){
					m_bStartSpin = false;
					m_bStopSpin = false;
					m_bBottom = false;
				
					m_bStopFinish = true;
				
					if(ScatterVoice(i)){
							
						// Subtracting 1 maps the count just raised by ScatterVoice to cases 0 to
						// 4, so the nth scatter reel plays the nth FREESYMBOL voice, as in
						// EachWheelStop.
						switch(m_iScatterCount - 1){

							case 0:
								SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL1, false, 1.0f, -1, 0.0f, false);
								isPlay = true;
							break;

							case 1:
								SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL2, false, 1.0f, -1, 0.0f, false);
								isPlay = true;
							break;
								
							case 2:
								SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL3, false, 1.0f, -1, 0.0f, false);
							isPlay = true;
							break;

							case 3:
								SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL4, false, 1.0f, -1, 0.0f, false);
							isPlay = true;
							break;

							case 4:
								SoundMgr.Play(SoundMgr.VOICE_FREESYMBOL5, false, 1.0f, -1, 0.0f, false);
							isPlay = true;
							break;
						}
					}
					
					// isPlay is shared across the loop, so reel 4's stop voice plays only if no
					// reel earlier in this frame played a scatter voice.
					if(!isPlay){
						if(i == 4){
							SoundMgr.Play(SoundMgr.VOICE_WHEEL_STOP, false, -1.0f, -1, 0.0f, false);
						}
					}
				}
				
				WheelScroll[i].gameObject.transform.localPosition = TempVec;
			}
		}
	}
	
	public void setSymbolReelGroupData(int[] list)
	{
		
		int reelMaxLength = 3;
		int rowMaxLength = 3;
		// list is reel-major with three rows per reel; index 7 goes to reel 7 / 3 = 2, row 7 % 3 =
		// 1.
		for(int i = 0; i < list.Length; i++){ 
			WheelScroll[i/reelMaxLength].MainGame(WheelScroll[i/reelMaxLength].WheelSymbolCtrl[i%rowMaxLength],list[i]);
		}
	}
	
	public void setSymbolReelPreData(int[] list)
	{
		// WheelRealScroll holds 15 entries, so list may hold at most 15 values. A shorter list
		// leaves the later entries from the previous call.
		for(int i = 0; i < list.Length; i++){
			WheelRealScroll[i] = list[i];
		}
	}
	
	public void setReelDarkSymbol(int i,bool isDark)
	{
		int reelMaxLength = 3;
		for(int j = 0; j < reelMaxLength; j++){
			// Example: reel 3 darkens cells 3, 8 and 13, which are its three rows in
			// setSymbolDarkColor's order.
			setSymbolDarkColor(j*5+i,isDark);
		}
	}
	
	/// <summary>
	/// This method indexes cells row-major (index % 5 is the reel), unlike the reel-major lists
	/// used elsewhere. setReelDarkSymbol passes j*5+i to match this order.
	/// </summary>
	public void setSymbolDarkColor(int iSymbol,bool bFlag)
	{
		// Example: iSymbol 7 gives reel 7 % 5 = 2 and row 7 / 5 = 1. The symbol sprite and its
		// free background both turn grey (128) when bFlag is true and full white otherwise.
		int reelMaxLength = 5;
		if(bFlag){
			WheelScroll[iSymbol%reelMaxLength].WheelSymbolCtrl[(int)(iSymbol/reelMaxLength)].color	= new Color32(128,128,128,255);
			WheelScroll[iSymbol%reelMaxLength].FreeBackTexture[(int)(iSymbol/reelMaxLength)].color	= new Color32(128,128,128,255);
		}
		else{
			WheelScroll[iSymbol%reelMaxLength].WheelSymbolCtrl[(int)(iSymbol/reelMaxLength)].color	= new Color32(255,255,255,255);
			WheelScroll[iSymbol%reelMaxLength].FreeBackTexture[(int)(iSymbol/reelMaxLength)].color	= new Color32(255,255,255,255);
		}
	}
	
	/// <summary>
	/// True once EachWheelBottomScroolRoll or WheelBottomScroolRoll has brought the spin to rest,
	/// and false again after _init.
	/// </summary>
	public bool GetIsSpinFinish()
	{
		return m_bStopFinish;
	}
	
	public void _init()
	{
		int reelMaxLength = 5;
		m_bStartSpin = false;
		m_bStopSpin = false;
		m_bBottom = false;
		m_bEachBottom = false;
		m_bStopFinish = false;
		
		m_iScatterCount = 0;
		
		for(int i = 0; i < reelMaxLength; i++){
			WheelScroll[i]._init();
			m_aryWheelCount[i] = 0;
		}
		
		// m_iRealWheelCount and m_bPlaySound are left as they are; StopScroll and _PlaySound reset
		// them.
		m_iWheelCount = 0;
		
		m_iScatter = 0;
		// The loop length follows m_bHandUp, so HandUpFrame needs at least three entries.
		int reelMaxLength2 = m_bHandUp.Length;
		for(int i = 0; i < reelMaxLength2; i++){
			HandUpFrame[i].gameObject.SetActive(false);
			HandUpFrame[i].ResetToBeginning(false);
			HandUpFrame[i].enabled = true;
			
			m_bHandUp[i] = false;
		}
	}
	
	private int TotalScatter()
	{
		int scatterNum = 0;
		
    	// The main game reads m_BeforemainReelFace and the free game reads m_vecMainReelFace; both
    	// are read reel-major with three cells per reel.
    	if(Aladdin_GameData.m_NowStatus == 0){
			
  		  	for(int i = 0 ; i < Aladdin_GameData.m_BeforemainReelFace.Count ; i++){
  		  		if(Aladdin_GameData.m_BeforemainReelFace[i] == 10){
  		  			scatterNum += 1;
  		  		}
				
				// Returns the reel of the second cell holding 10 and starts its hand-up effect;
				// for example, 10s at indexes 1 and 5 return reel 5 / 3 = 1. With fewer than two
				// such cells it returns 0, which EachWheelStop treats as no delay.
				if(scatterNum == 2){
					HandUp(i/3);
					return i/3;
				}
  		  	}
  		  
  		  	return 0;
		}
		else{			
			for(int i = 0 ; i < Aladdin_GameData.m_vecMainReelFace.Count ; i++){
  		  		if(Aladdin_GameData.m_vecMainReelFace[i] == 10){
					scatterNum += 1;	
				}
				
				if(scatterNum == 2){
					HandUp(i/3);
					return i/3;
				}
  		  	}
  		  
  		  return 0;
		}
	}
	
	private bool ScatterVoice(int i)
	{
		// Reels 0 to 2 count a scatter whenever one of their three rows shows Symbol_10. Reel 3
		// also needs at least one in reels 0 to 2, and reel 4 needs at least two in reels 0 to 3.
		// Each true result raises m_iScatterCount.
		int reelMaxLength = 3;
		switch(i){
			case 0: 
				for(int j = 0; j < reelMaxLength; j++){
					if(WheelScroll[i].WheelSymbolCtrl[j].spriteName == "Symbol_10"){
						m_iScatterCount += 1;
						return true;
					}
				}
			break;
			
			case 1:
				for(int j = 0; j < reelMaxLength; j++){
					if(WheelScroll[i].WheelSymbolCtrl[j].spriteName == "Symbol_10"){
						m_iScatterCount += 1;
						return true;
					}	
				}
			break;
			
			case 2: 
				for(int j = 0; j < reelMaxLength; j++){
					if(WheelScroll[i].WheelSymbolCtrl[j].spriteName == "Symbol_10"){
						m_iScatterCount += 1;
						return true;
					}
				}
			break;
			
			case 3: 
				int num = 0;
				for(int j = 0; j < 9; j++){
					if(WheelScroll[j/reelMaxLength].WheelSymbolCtrl[j%reelMaxLength].spriteName == "Symbol_10"){
						num++;
					}
				}
				
				for(int j = 0; j < reelMaxLength; j++){
					if(WheelScroll[i].WheelSymbolCtrl[j].spriteName == "Symbol_10" && num > 0){
						m_iScatterCount += 1;
						return true;
					}
				}
			break;
			
			case 4:
				int num2 = 0;
				
				for(int j = 0; j < 12; j++){
					if(WheelScroll[j/reelMaxLength].WheelSymbolCtrl[j%reelMaxLength].spriteName == "Symbol_10"){
						num2++;
					}
				}
				
				for(int j = 0; j < reelMaxLength; j++){
					if(WheelScroll[i].WheelSymbolCtrl[j].spriteName == "Symbol_10" && num2 > 1){
						m_iScatterCount += 1;
						return true;
					}
				}
			break;
			
		}
		
		return false;
	}
	
	private void HandUp(int iwheel)
	{
		// HandUpFrame[k] belongs to reel k + 1. A second scatter on reel 1 arms the frames on
		// reels 1 to 3, on reel 2 the frames on reels 2 and 3, and on reel 3 only reel 3's frame,
		// while reels 0 and 4 arm none. Each frame appears once its reel has finished, and its
		// finish callback stops the hand-up sound.
		switch(iwheel){
			case 1: if(WheelScroll[iwheel].GetIsFinish()){
						if(HandUpFrame[0].enabled && !m_bHandUp[0]){
							HandUpFrame[0].gameObject.SetActive(true);
							m_bHandUp[0] = true;
							HandUpFrame[0].callWhenFinished = _PlaySound;
						}
					
						// In the main game without auto spin, setSlotBtnStu(10000, false) is
						// called once the scatter reel has finished.
						if(Aladdin_GameData.m_NowStatus == 0 && !GlobalResource.MainGameMgr.GetAutoSpinStatus()){
							SlotBtnMgr.setSlotBtnStu(10000,false);
						}
						
						if(!m_bPlaySound){
							PlaySound();
						}
					}
					
					if(WheelScroll[iwheel+1].GetIsFinish()){
						if(HandUpFrame[1].enabled && !m_bHandUp[1]){
							HandUpFrame[1].gameObject.SetActive(true);
							m_bHandUp[1] = true;
							HandUpFrame[1].callWhenFinished = _PlaySound;
						}
						
						if(!m_bPlaySound){
							PlaySound();
						}
					}
					
					if(WheelScroll[iwheel+2].GetIsFinish()){
						if(HandUpFrame[2].enabled && !m_bHandUp[2]){
							HandUpFrame[2].gameObject.SetActive(true);
							m_bHandUp[2] = true;
							HandUpFrame[2].callWhenFinished = _PlaySound;
						}
						
						if(!m_bPlaySound){
							PlaySound();
						}
					}
			break;
			
			case 2: if(WheelScroll[iwheel].GetIsFinish()){
						if(HandUpFrame[1].enabled && !m_bHandUp[1]){
							HandUpFrame[1].gameObject.SetActive(true);
							m_bHandUp[1] = true;
							HandUpFrame[1].callWhenFinished = _PlaySound;
						}
						
						if(Aladdin_GameData.m_NowStatus == 0 && !GlobalResource.MainGameMgr.GetAutoSpinStatus()){
							SlotBtnMgr.setSlotBtnStu(10000,false);
						}
						
						if(!m_bPlaySound){
							PlaySound();
						}
					}
					
					if(WheelScroll[iwheel+1].GetIsFinish()){
						if(HandUpFrame[2].enabled && !m_bHandUp[2]){
							HandUpFrame[2].gameObject.SetActive(true);
							m_bHandUp[2] = true;
							HandUpFrame[2].callWhenFinished = _PlaySound;
						}
						
						if(!m_bPlaySound){
							PlaySound();
						}
					}
			break;
			
			case 3: if(WheelScroll[iwheel].GetIsFinish()){
						if(HandUpFrame[2].enabled && !m_bHandUp[2]){
							HandUpFrame[2].gameObject.SetActive(true);
							m_bHandUp[2] = true;
							Debug.Log("Hand~~up~~~");
							HandUpFrame[2].callWhenFinished = _PlaySound;
						}
						
						if(Aladdin_GameData.m_NowStatus == 0 && !GlobalResource.MainGameMgr.GetAutoSpinStatus()){
							SlotBtnMgr.setSlotBtnStu(10000,false);
						}
						
						if(!m_bPlaySound){
							PlaySound();
						}
					}
			break;
			
		}
	}
	
	private void PlaySound()
	{
		m_bPlaySound = true;
		// Sound order 2 pairs with StopSoundByOrder(2) in _PlaySound. m_bPlaySound keeps HandUp,
		// which runs every frame, from restarting the sound while it plays.
		SoundMgr.Play(SoundMgr.VOICE_WHEEL_HANDUP, false, 1.0f, 2, 1.0f, false);
	}
	
	private void _PlaySound()
	{
		SoundMgr.StopSoundByOrder(2);
		m_bPlaySound = false;
	}
}
