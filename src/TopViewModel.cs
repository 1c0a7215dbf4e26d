/*
 * Drives the top frame's UI. It keeps money in hundredths and converts it to credits through a
 * change rate. It shows one modal message panel at a time under a priority rule and routes button
 * clicks to public events. ShowMessageUI resets every message event to the close handler before
 * adding callbacks, and it can start a countdown that Update ticks and ends through
 * messageTimeOutEvent. The class also draws a hover tooltip in OnGUI, applies saved sound options
 * at Start, and forwards broadcast text to TopViewBroadCast.
 */
using System;
using UnityEngine;
using lannelio;

public class GUIShowForLabel
{	
	public string ShowString;
	public Color color;
}

public class TopViewModel : MonoBehaviour {
	
	public enum SingnalType
	{
		None = 1,
		Minimal = 2,
		Medium = 3,
		Strong = 4,
		Max = 5
	}
	
	public delegate void TopMenuEventDelegate();
	public event TopMenuEventDelegate ReportEvent;
	public event TopMenuEventDelegate ExplainEvent;
	public event TopMenuEventDelegate messageConfirmEvent;
	public event TopMenuEventDelegate messageYesEvent;
	public event TopMenuEventDelegate messageNoEvent;
	public event TopMenuEventDelegate messageTimeOutEvent;
	public delegate void TopMenuEventBoolDelegate(bool flag);
	public delegate void delegateDef ();
	
	public delegateDef dgOnTopModelView;
	
	public UIRoot View;
	
	/// <summary>
	/// Held in hundredths: GetRealMoney turns 12345 into 123.45.
	/// </summary>
	protected uint m_nowMoney;	
	/// <summary>
	/// GetCredit divides money by this rate in whole units, so 12345 with the default 100 gives
	/// 123, dropping the remainder. GetMoneyText shows the rate over 100, giving "1 = " plus the
	/// symbol plus "1".
	/// </summary>
	protected float m_ChangeRate = 100.0f;	
	protected bool m_bCanChangeMoney;	
	protected int m_iMoneyMode = 1;	
	protected int m_iBroadcastOffset;
	protected bool m_bBradcastVisible = true;
	
	/// <summary>
	/// Seconds left on the dialog countdown. messageCurrentCountTime holds the start value and
	/// gates ticking in Update. messageCountDownStr keeps the text with its "%s".
	/// </summary>
	private float messageCountDownTimer;
	private float messageCurrentCountTime;
	private string messageCountDownStr = string.Empty;
	
	public UIPanel MessageUIPanel;
	public UILabel MessageUILabel;
	public UIButton MessageUIConfirmButton;
	public UIButton MessageUIOKButton;
	public UIButton MessageUINOButton;
	
	private MessageUI_Priority CurrentMsgUIPriority;
	protected bool m_isLockUpdateMoney = false;
	
	/// <summary>
	/// Lower values outrank higher ones. A request is refused while a smaller value is showing; an
	/// equal one replaces it. With Warning shown, Common is refused and Critical replaces it. None
	/// is the largest value, so any request passes when nothing is shown.
	/// </summary>
	public enum MessageUI_Priority
	{
		Critical,
		Warning,
		Common,
		None
	}
	
	public enum MessageUI_BtnType
	{
		OnlyConfirm,//confirm
		YesNo, //use yes and no 
		None//no button
	}

	public bool islockMoneyAndCredit()
	{
		return m_isLockUpdateMoney;
	}

	void Awake()
	{
		MessageUIPanel.gameObject.SetActive(false);
		CurrentMsgUIPriority = MessageUI_Priority.None;
	}
	
	private void ChangeUI(int iUIType)
	{
	}

	/// <summary>
	/// Walks the hierarchy depth-first and lowers every BoxCollider centre by 18. Names containing
	/// "Option_Exit_Btn" are lowered by 10 instead, and their children are skipped by the continue.
	/// Every path returns null, and each call shifts the colliders again. Start calls it once, only
	/// on Windows 7 in VIP mode.
	/// </summary>
	private GameObject FindChildBoxCollider(GameObject pRoot)
	{
		if (pRoot == null) 
		{
				return null;		
		}

		Transform TransChildren = pRoot.GetComponent<Transform>();
		
		foreach (Transform ChildTrans in TransChildren)
		{
			GameObject GameObjChild = ChildTrans.gameObject;//child
			
			BoxCollider Collider = GameObjChild.GetComponent<BoxCollider>();
			if (Collider != null) 
			{
				if (GameObjChild.name.IndexOf("Option_Exit_Btn")!= -1)
				{
					Collider.center = new Vector3(Collider.center.x, Collider.center.y - 10, Collider.center.z);
					continue;
				}
				else
				{
					Collider.center = new Vector3(Collider.center.x, Collider.center.y - 18, Collider.center.z);
					Debug.Log(GameObjChild.name);
				}
			}
			
			Transform child2 = ChildTrans.gameObject.GetComponent<Transform>();//generation
			if(child2 .childCount!= 0)
			{
				FindChildBoxCollider(ChildTrans.gameObject);
			}
		}
		
		return null;
	}
	
	
	// Use this for initialization
	void Start () 
	{	
		InitOptionSetting();
		SetChangeRate(100.0f);
		SetMoneyCanChange(false);
		if (SystemInfo.operatingSystem.IndexOf("Windows 7") != -1 && GameEngine.Instance().IsVIPMode())
		{
			if (null != MainScene)
			{
				FindChildBoxCollider(MainScene);
			}
		}
		
		GameObject MaskL = GameObject.Find("Screen Mask Root (2D)/Camera/Anchor/Panel/MaskL");
		GameObject MaskR = GameObject.Find("Screen Mask Root (2D)/Camera/Anchor/Panel/MaskR");
		if (MaskL != null)
		{
			// Sets the masks' x to −622 and 622, keeping y and z. A mask whose path is not found
			// is skipped.
			MaskL.transform.localPosition = new Vector3(-622,MaskL.transform.localPosition.y,MaskL.transform.localPosition.z);
		}
		if (MaskR != null)
		{
			MaskR.transform.localPosition = new Vector3(622,MaskR.transform.localPosition.y,MaskR.transform.localPosition.z);
		}

		HideLock();
	}
	
	GUIStyle m_guiStyleTip = null;
	string m_sCurrentTipText = string.Empty;
	
	/// <summary>
	/// The style is built here because GUI.skin can only be read inside OnGUI. The 160×80 tip sits
	/// 80 left of and 100 above the pointer, clamped at the left edge, so a pointer at (50, 300)
	/// gives a box at (0, 200).
	/// </summary>
	void OnGUI()
	{
		if(m_guiStyleTip == null)
		{
			m_guiStyleTip = new GUIStyle(GUI.skin.textArea);
			m_guiStyleTip.wordWrap = true;
			m_guiStyleTip.alignment = TextAnchor.MiddleCenter;
		}
		
		if(m_sCurrentTipText != string.Empty)
		{
			float x = Event.current.mousePosition.x;
			float y = Event.current.mousePosition.y;
			
			float fx = x - 80.0f;
			
			float fy = y - 100.0f;
			
			if(fx < 0)
				fx = 0;
			
			Rect tRect = new Rect(fx,fy,160.0f,80.0f);
			GUI.TextArea(tRect,m_sCurrentTipText,m_guiStyleTip);

		}
	}
	
	
	/// <summary>
	/// Searches the scene by path on every call, and returns null with a warning when the object is
	/// absent.
	/// </summary>
	public static TopViewModel Instance()
	{
		GameObject viewGO = GameObject.Find ("TopframeContainer/TopFrameViewModel");
		if (viewGO != null)
			return viewGO.GetComponent<TopViewModel> ();
		Debug.LogWarning ("Error! can not find TopViewModel GameObject");
		return null;
	}

	public void SetSignal(SingnalType type)
	{

	}

	public void ShowHideTopFrame (bool flag)
	{
		SetMoneyMode( GameSetting.instance.GetDefaultMoneyMode() );
		SetCurrencyText( GameSetting.instance.GetCurrentSymbol() );
		this.View.gameObject.SetActive(flag);
	}
	
	public void SetMoney(uint Money)
	{
		m_nowMoney = Money;
	}
	
	public float GetRealMoney()
	{
		return m_nowMoney/100.0f;
	}
	
	public uint GetMoney()
	{
		return m_nowMoney;
	}
	
	public string GetMoneyText()
	{
		float CurrencyValue = m_ChangeRate/100.0f;
		string sMoney = "1 = " + GameSetting.instance.GetCurrentSymbol() + CurrencyValue.ToString();
		return sMoney;
	}
	
	public void SetChangeRate(float val)
	{
		m_ChangeRate = val;
	}
	
	public void SetMoneyCanChange(bool val)
	{
		m_bCanChangeMoney = val;
	}

	public void SetMoneyMode(int iMode)
	{
		if( iMode != 1 && iMode != 2 )
			iMode = 1;

		m_iMoneyMode = iMode;		
	}

	protected void SetCurrencyText(string currency)
	{
	}

	public void SetPointText(string point)
	{
	}

	public uint GetCredit()
	{
		uint Credit = m_nowMoney / (uint)m_ChangeRate;
		return Credit;
	}
	
	public void SetMessage(string msg)
	{
	}
	
	//runner msg
	public void AddBroadcastMessage(string msg)
	{
		// Converts HTML colour markup into the bracket codes that TopViewBroadCast parses, so
		// "<font color='#FF0000'><b>Hi</b></font>" becomes "[FF0000]Hi[-]". Every "'>" is replaced
		// wherever it appears. The text is dropped when no TopViewBroadCast instance exists.
		string sMsg = msg;
		sMsg = sMsg.Replace ("<font color='#", "[");
		sMsg = sMsg.Replace ("'>", "]");
		sMsg = sMsg.Replace ("<b>", "");
		sMsg = sMsg.Replace ("</b>", "");
		sMsg = sMsg.Replace ("</font>","[-]");
		if (TopViewBroadCast.Instance != null) 
		{
			TopViewBroadCast.Instance.AddBroadCastMsg(sMsg);
		}
	}
	
	public void SetBroadcastTop(int iTop)
	{
		
	}
	
	public void SetVersionText(string VersionText)
	{
	}
	
	string m_sLockTipText = string.Empty;
	
	/// <summary>
	/// True shows the text from SetLockTipText through OnGUI; false hides the tip.
	/// </summary>
	private void LockHover(GameObject button, bool bkind)
	{
		if (true == bkind) {
			m_sCurrentTipText = m_sLockTipText;
		} else {
			m_sCurrentTipText = string.Empty;
		}
	}
	
	public void ShowLock()
	{
	}
	
	public void HideLock()
	{
	}

	public void SetLockTipText(string sTipText)
	{
		m_sLockTipText = sTipText;
	}

	void ButtonClick(GameObject obj)
	{
		DebugConsole.Log("ButtonClick(" + obj.name + ")");
	}

	void InitOptionSetting()
	{		
		OptionItem Item = OptionSetting.instance.GetOptionItem();
		SoundManager.Instance().SetSoundMute(Item.m_bSoundMute);
		SoundManager.Instance().SetMusicMute(Item.m_bMusicMute);
		
		SoundManager.Instance().SetSoundVolume(Item.m_fSoundVolume);
		SoundManager.Instance().SetMusicVolume(Item.m_fMusicVolume);
	}

	void UpdateOptionSetting()
	{
		OptionItem Item = OptionSetting.instance.GetOptionItem();
		Item.m_bSoundMute = SoundManager.Instance().GetSoundIsMute();
		Item.m_bMusicMute = SoundManager.Instance().GetMusicIsMute();
		
		Item.m_fSoundVolume = SoundManager.Instance().GetSoundVolume();
		Item.m_fMusicVolume = SoundManager.Instance().GetMusicVolume();
		OptionSetting.instance.SaveOption();
	}
	
	void OnActivate()
	{
		DebugConsole.Log("OnActivate");
	}

	void ButtonClickShowUI(GameObject obj)
	{
		if(obj.name.Contains("_explain"))
		{
			if(ExplainEvent != null)
				ExplainEvent();
		}
	}
	
	void ButtonClickMessageUI(GameObject obj)
	{
		// Names are checked in this order, so a name holding both "_OK" and "_NO" raises only
		// messageYesEvent.
		if(obj.name.Contains("_OK"))
		{
			if(messageYesEvent != null)
				messageYesEvent();
		}
		else if(obj.name.Contains("_NO"))
		{
			if(messageNoEvent != null)
				messageNoEvent();
		}
		else if(obj.name.Contains("_Confirm"))
		{
			if(messageConfirmEvent != null)
				messageConfirmEvent();
		}
	}
	
	/// <summary>
	/// Plain assignment drops every earlier subscriber, so the close handler runs first. Callbacks
	/// added later run after the panel closes and priority resets to None, so a callback can open a
	/// new dialog of any priority.
	/// </summary>
	public void ClearMessageEvent()
	{
		messageConfirmEvent = DefaultBtn_CloseWindow;
		messageYesEvent = DefaultBtn_CloseWindow;
		messageNoEvent = DefaultBtn_CloseWindow;
		messageTimeOutEvent = DefaultBtn_CloseWindow;
	}
	
	public bool IsShowMessageUI()
	{
		return MessageUIPanel.gameObject.activeSelf;
	}
	
	public void ShowHideMessageUI(bool flag)
	{
		MessageUIPanel.gameObject.SetActive(flag) ;
	}
	
	public void ShowMessageUI
	(
		MessageUI_Priority	r_Type,
		MessageUI_BtnType	r_BtnType,
		string 		r_Content,
		TopMenuEventDelegate r_CallbackOK = null,
		TopMenuEventDelegate r_CallbackCancel = null,
		int		CountDownSecond = 0,
		TopMenuEventDelegate r_CallbackTimeOut = null
	)
	{	
		if( (int)CurrentMsgUIPriority < (int)r_Type)
			return;
			
		//clear all 
		ClearMessageEvent ();
		
		MessageUIPanel.gameObject.SetActive(true) ;
		MessageUIConfirmButton.gameObject.SetActive(false);
		MessageUIOKButton.gameObject.SetActive(false);
		MessageUINOButton.gameObject.SetActive(false);
				
		switch(r_BtnType)
		{
		case MessageUI_BtnType.OnlyConfirm:
			MessageUIConfirmButton.gameObject.SetActive(true);
			if(r_CallbackOK != null)
				messageConfirmEvent += r_CallbackOK;
			break;
		case MessageUI_BtnType.YesNo:
			MessageUIOKButton.gameObject.SetActive(true);
			MessageUINOButton.gameObject.SetActive(true);
			
			if(r_CallbackOK != null)
				messageYesEvent += r_CallbackOK;
					
			if(r_CallbackCancel != null)
				messageNoEvent += r_CallbackCancel;
			break;
			
		// No button is shown, but the callback is still added to messageConfirmEvent, which
		// ExecuteDefaultCB raises.
		case MessageUI_BtnType.None:
				if(r_CallbackOK != null)
					messageConfirmEvent += r_CallbackOK;
			break;
		}
		
		messageCurrentCountTime = CountDownSecond;
		
		messageCountDownTimer = CountDownSecond;
		messageCountDownStr = string.Empty;
		
		// Replaces "%s" with whole seconds: 5 with "Closing in %s" shows "Closing in 5". Update
		// then rewrites the label from messageCountDownStr every frame.
		if(CountDownSecond>0)
		{
			int iTimer = (int) messageCountDownTimer;
			
			// Count Down Mechanism
			if(r_CallbackTimeOut != null)
				messageTimeOutEvent += r_CallbackTimeOut;
			
			messageCountDownStr = r_Content;
			r_Content = r_Content.Replace("%s",iTimer.ToString());
		}
		
		CurrentMsgUIPriority = r_Type;
		MessageUILabel.color = Color.white;
		MessageUILabel.text = r_Content;
		
		// Add This Line Avoid OKButton Receives Mouse Down And Mouse Up Events
		m_bStopGetKey = true;
		
		if(dgOnTopModelView != null)
		{
			dgOnTopModelView();
		
		}
	}
	
	private void DefaultBtn_CloseWindow()
	{
		MessageUIPanel.gameObject.SetActive(false);
		CurrentMsgUIPriority = MessageUI_Priority.None;
		
		messageCurrentCountTime = 0;
		messageCountDownTimer = 0;
		messageCountDownStr = string.Empty;
	}
	
	public void SetMessageUILabelText(string text)
	{
		MessageUILabel.color = Color.white;

		MessageUILabel.text = text;

	}
	
	void Update()
	{
		// The label shows truncated whole seconds, so 4.7 left reads "4" and the last second reads
		// "0". At zero, messageTimeOutEvent fires every frame until a handler sets
		// messageCurrentCountTime to 0. DefaultBtn_CloseWindow, first in the event after
		// ClearMessageEvent, does this on its first call.
		if(messageCurrentCountTime>0)
		{
			messageCountDownTimer -= Time.deltaTime;
			// Message Countdown Ended Mechanism
			if(messageCountDownTimer>0)
			{
				int iTimer = (int) messageCountDownTimer;
								
				MessageUILabel.text = messageCountDownStr.Replace("%s",iTimer.ToString());
			
			}else if(messageTimeOutEvent != null) {
				messageTimeOutEvent();
			}
		}
		
		// Mechanism For Avoid Other Input Events Come Between OKButton Receives Mouse Down And Mouse Up
		if(Input.anyKeyDown == false && m_bStopGetKey == true) {
			m_bStopGetKey = false;
		}
		
		// A key press other than the left or right mouse button, while the confirm button shows,
		// raises the flag again. It lowers on the next frame with no key going down.
		if (!m_bStopGetKey && 
			Input.anyKeyDown && 
			!(Input.GetMouseButtonDown(0)) &&
			!(Input.GetMouseButtonDown(1)) &&
			IsShowMessageUI() &&
			MessageUIConfirmButton.gameObject.activeSelf
			)
		{
			m_bStopGetKey = true;
		}
	}
	
	public void ExecuteDefaultCB()
	{
		// With both yes and no showing, the default is No. Otherwise the confirm event runs, which
		// covers OnlyConfirm and None dialogs.
		if(IsShowMessageUI() == true)
		{
			if(MessageUIOKButton.gameObject.activeSelf && MessageUINOButton.gameObject.activeSelf)
			{
				if(messageNoEvent!=null)
					messageNoEvent();
			}
			else
			{
				if(messageConfirmEvent!=null)
					messageConfirmEvent();
			}
		}
	}
	
	public bool m_bStopGetKey = false;

	public GameObject MainScene;
	
	private float RunTrainWidth = 944f;

}
