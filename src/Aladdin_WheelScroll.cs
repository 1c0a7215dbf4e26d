/*
 * Drives one reel column of five stacked sprites. The Spin overloads scroll the column by one
 * symbol, taking the next name from the reel strip in Aladdin_GameData. The OnStop overloads feed
 * in result symbols so the slots settle on the outcome. Overloads taking sSymbol also light the
 * free background behind every slot showing that symbol. The three stage flags and isPlaySound
 * hold per-reel state that the wheel manager reads and writes each frame, and _init clears them
 * before a spin.
 */
using UnityEngine;

public class Aladdin_WheelScroll : MonoBehaviour {

	public UISprite[] WheelSymbolCtrl;
	
	public iG_UISpriteAnimation[] FreeSymbolBack;
	public UISprite[] FreeBackTexture;

	/// <summary>
	/// Set by the wheel manager once this reel's stop or scatter voice has played, and cleared by
	/// _init, so the voice plays once per spin.
	/// </summary>
	public bool isPlaySound;
	
	/// <summary>
	/// Strip position of the next symbol to show; _init does not reset it, so each spin carries on
	/// from where the strip was left.
	/// </summary>
	private int SymbolCount;
	/// <summary>
	/// Stopping stages that the wheel manager reads and writes, in order: going to bottom, at
	/// bottom, then finished.
	/// </summary>
	private bool isGoToBottom;
	private bool isBottom;
	private bool isFinish;
	private string SymbolName;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Seeds slots 3 and 4 from strip positions 10 and 20 of reel i, so each strip must hold at
	/// least 21 entries.
	/// </summary>
	public void JoinInit(int i){
		WheelSymbolCtrl[3].spriteName = "Symbol_"+Aladdin_GameData.m_reelInfo.m_vecMainGameReel[i].m_reelData[10];
		WheelSymbolCtrl[4].spriteName = "Symbol_"+Aladdin_GameData.m_reelInfo.m_vecMainGameReel[i].m_reelData[20];
	}
	
	public void Spin(int i)
	{
		// Slots move up by one and slot 4 takes the strip symbol at SymbolCount + 2. With a
		// 30-entry strip, SymbolCount runs 0 to 27, so reads cover indexes 2 to 29 before it wraps
		// to 0; indexes 0 and 1 are never read here.
		WheelSymbolCtrl[0].spriteName = WheelSymbolCtrl[1].spriteName;
		WheelSymbolCtrl[1].spriteName = WheelSymbolCtrl[2].spriteName;
		WheelSymbolCtrl[2].spriteName = WheelSymbolCtrl[3].spriteName;
		WheelSymbolCtrl[3].spriteName = WheelSymbolCtrl[4].spriteName;
		WheelSymbolCtrl[4].spriteName = "Symbol_"+Aladdin_GameData.m_reelInfo.m_vecMainGameReel[i].m_reelData[SymbolCount+2];	
		
		if(SymbolCount < (Aladdin_GameData.m_reelInfo.m_vecMainGameReel[i].m_reelData.Count-3)){
			SymbolCount++;
		}
		else{
			SymbolCount = 0;
		}
	}
	
	public void Spin(int i,int sSymbol)
	{
		WheelSymbolCtrl[0].spriteName = WheelSymbolCtrl[1].spriteName;
		WheelSymbolCtrl[1].spriteName = WheelSymbolCtrl[2].spriteName;
		WheelSymbolCtrl[2].spriteName = WheelSymbolCtrl[3].spriteName;
		WheelSymbolCtrl[3].spriteName = WheelSymbolCtrl[4].spriteName;
		WheelSymbolCtrl[4].spriteName = "Symbol_"+Aladdin_GameData.m_reelInfo.m_vecMainGameReel[i].m_reelData[SymbolCount+2];
		
		if(SymbolCount < (Aladdin_GameData.m_reelInfo.m_vecMainGameReel[i].m_reelData.Count-3)){
			SymbolCount++;
		}
		else{
			SymbolCount = 0;
		}
		
		// After the shift, relights the free background behind every slot that now shows the free
		// symbol.
		ShowSymbolBack(_SymbolName(sSymbol));
	}
	
	public void OnStop(int i,int WheelCount,int[] RealWheel)
	{
		// Shifts only slots 0 to 3 and leaves slot 4 unchanged. Steps 0 to 2 put RealWheel[i*3 +
		// step] into slot 3, and later steps put a random symbol from 1 to 10 there, since
		// Random.Range excludes its upper bound. After steps 0 to 3, slots 0 to 2 hold the reel's
		// three results in order; for reel 2 these are RealWheel[6], [7] and [8].
		int cNum = Random.Range(1,11);
		WheelSymbolCtrl[0].spriteName = WheelSymbolCtrl[1].spriteName;
		WheelSymbolCtrl[1].spriteName = WheelSymbolCtrl[2].spriteName;
		WheelSymbolCtrl[2].spriteName = WheelSymbolCtrl[3].spriteName;
		
		if(WheelCount < 3){
			WheelSymbolCtrl[3].spriteName = "Symbol_"+RealWheel[i*3+WheelCount];
		}
		else{
			WheelSymbolCtrl[3].spriteName = "Symbol_"+cNum;
		}
	}
	
	public void OnStop(int i,int WheelCount,int[] RealWheel,int sSymbol)
	{
		int cNum = Random.Range(1,11);
		WheelSymbolCtrl[0].spriteName = WheelSymbolCtrl[1].spriteName;
		WheelSymbolCtrl[1].spriteName = WheelSymbolCtrl[2].spriteName;
		WheelSymbolCtrl[2].spriteName = WheelSymbolCtrl[3].spriteName;
		
		if(WheelCount < 3){
			WheelSymbolCtrl[3].spriteName = "Symbol_"+RealWheel[i*3+WheelCount];
		}
		else{
			WheelSymbolCtrl[3].spriteName = "Symbol_"+cNum;
		}
		
		ShowSymbolBack(_SymbolName(sSymbol));
	}
	
	private void ShowSymbolBack(string SymbolName)
	{
		// Requires five FreeBackTexture entries; each is shown only when its slot's sprite name
		// matches exactly.
		int num = 5;
		
		for(int i = 0; i < num; i++){
			 
			if(WheelSymbolCtrl[i].spriteName == SymbolName){
				FreeBackTexture[i].gameObject.SetActive(true);
			}
			else{
				FreeBackTexture[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void ChangeAllSymbol(int i, int iSymbol)
	{
		// Only slots 0 to 2 are backed and switched to iSymbol; these are the slots that OnStop
		// and setSymbolReelGroupData fill with results.
		FreeBackTexture[0].gameObject.SetActive(true);
		FreeBackTexture[1].gameObject.SetActive(true);
		FreeBackTexture[2].gameObject.SetActive(true);

		WheelSymbolCtrl[0] = MainGame(WheelSymbolCtrl[0], iSymbol);
		WheelSymbolCtrl[1] = MainGame(WheelSymbolCtrl[1], iSymbol);
		WheelSymbolCtrl[2] = MainGame(WheelSymbolCtrl[2], iSymbol);
	}
	
	public void ShowSymbolAnimation(int iSymbol)
	{
		FreeSymbolBack[iSymbol].gameObject.SetActive(true);
	}
	
	private string _SymbolName(int num)
	{
		switch(num)
		{
			case 1: SymbolName = "Symbol_1";
					return SymbolName;
					
			case 2: SymbolName = "Symbol_2";
					return SymbolName;
					
			case 3: SymbolName = "Symbol_3";
					return SymbolName;
					
			case 4: SymbolName = "Symbol_4";
					return SymbolName;
					
			case 5: SymbolName = "Symbol_5";
					return SymbolName;
					
			case 6: SymbolName = "Symbol_6";
					return SymbolName;
					
			case 7: SymbolName = "Symbol_7";
					return SymbolName;
					
			case 8: SymbolName = "Symbol_8";
					return SymbolName;
					
			case 9: SymbolName = "Symbol_9";
					return SymbolName;
				
			case 10: SymbolName = "Symbol_10";
					return SymbolName;
					
			// Values outside 1 to 10 return the name cached by the previous valid call, or null
			// before any such call.
			default: return SymbolName;
			
		}
	}
	
	
	/// <summary>
	/// Sets the sprite in place and returns the same control, so assigning the result back changes
	/// only the sprite. Values outside 1 to 10 leave it untouched.
	/// </summary>
	public UISprite MainGame(UISprite ctrl,int num)
	{
		switch(num){
				 
				case 1: ctrl.spriteName = "Symbol_1";
						return ctrl;
					
				case 2: ctrl.spriteName = "Symbol_2";
						return ctrl;
					
				case 3: ctrl.spriteName = "Symbol_3";
						return ctrl;
					
				case 4: ctrl.spriteName = "Symbol_4";
						return ctrl;
				
				case 5: ctrl.spriteName = "Symbol_5";
						return ctrl;
					
				case 6: ctrl.spriteName = "Symbol_6";
						return ctrl;
					
				case 7: ctrl.spriteName = "Symbol_7";
						return ctrl;
				
				case 8: ctrl.spriteName = "Symbol_8";
						return ctrl;
				
				case 9: ctrl.spriteName = "Symbol_9";
						return ctrl;
					
				case 10: ctrl.spriteName = "Symbol_10";
						return ctrl;
						
				default: return ctrl;
				}
	}
	
	public bool GetIsBottom()
	{
		return isBottom;
	}
	
	public void SetIsBottom(bool var)
	{
		isBottom = var;
	}
	
	public bool GetIsFinish()
	{
		return isFinish;
	}
	
	public void SetIsFinish(bool var)
	{
		isFinish = var;
	}
	
	public bool GetIsGoToBottom()
	{
		return isGoToBottom;
	}
	
	public void SetIsGoToBottom(bool var)
	{
		isGoToBottom = var;
	}

	public void _init()
	{
		int num = 5;
		
		// FreeSymbolBack needs at least five entries; each animation is hidden, rewound and
		// re-enabled for the next spin.
		for(int i = 0; i < num; i++){
			FreeSymbolBack[i].gameObject.SetActive(false);
			FreeSymbolBack[i].ResetToBeginning(false);
			FreeSymbolBack[i].enabled =true;
		}
		
		isPlaySound = false;
		
		isBottom = false;
		isFinish = false;
		isGoToBottom = false;
		
	}

}
