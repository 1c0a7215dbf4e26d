/*
 * Shows queued text messages one at a time in a bar placed relative to TopBarBG. AddBroadCastMsg
 * queues into msgList, and checkPlayBroadMsg starts the head entry unless bIsBroadCasting is set.
 * runMessage tweens the bar in, and the tween's finish starts ieRunMessageBack, which scrolls the
 * label (SCROLL) or waits and tweens back (APPEAR). Then ieRunMessageFin hides the bar, replays or
 * removes the head entry, and tries the next. updateBroadCastMode stops all coroutines and resets
 * the label, so a mode or colour change abandons the current showing and restarts the head entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopViewBroadCast : MonoBehaviour {

	public enum ShowMode
	{
		APPEAR = 0,
		SCROLL,
	}
	
	private ShowMode mMode = ShowMode.SCROLL;
	private float mSlideDownTime = 0.5f;
	private float mMsgShowTime = 7.0f;
	private int mMsgAmountMaxLimit = 100;
	/// <summary>
	/// Extra showings per message. It starts at 0, so each message shows once. With 2, counter goes
	/// 0→1→2 across finishes and the message is removed on the third, giving three showings.
	/// </summary>
	private int mMsgRepeatCount;

	private static TopViewBroadCast mInstance;
	
	public static TopViewBroadCast Instance {
		get {
			return mInstance;
		}
	}

	public GameObject BroadCastObj;
	public UILabel BroadCastMsg;
	public UISprite TopBarBG;

	private UITexture BroadCastBG;
	private TweenPosition BroadCastTP;
	
	private int counter;
	private bool bIsBroadCasting;
	private List<string> msgList;
	
	private void Awake() {
		mInstance = this;
	}
	
	private void Start() {

		counter = 0;
		bIsBroadCasting = false;
		msgList = new List<string>();
		
		BroadCastMsg.supportEncoding = true;
		BroadCastBG = BroadCastObj.GetComponent<UITexture>();
		BroadCastTP = BroadCastObj.GetComponent<TweenPosition>();

		if (BroadCastMsg == null || BroadCastBG == null || BroadCastTP == null) {
			Debug.LogError("BroadCast Object Can't Find Some Components!");
			DebugConsole.LogError("BroadCast Object Can't Find Some Components!");
		}
		BroadCastBG.color = new Color(0f, 0f, 0f, 0.7f);
		
		updateBroadCastMode();
		
		BroadCastObj.SetActive(false);
	}

	public void SetBroadCastMode(ShowMode mode) {
		mMode = mode;
		updateBroadCastMode();
	}

	public void SetBroadCastBGColor(Color pColor) {
		BroadCastBG.color = pColor;
		updateBroadCastMode();
	}
	
	public void SetSlideDownTime(float time) {
		mSlideDownTime = time;
	}
	
	public void SetMsgShowTime(float time) {
		mMsgShowTime = time;
	}
	
	public void SetMsgRepeatCount(int count) {
		// Counts under 2 are ignored, so this method cannot set the value back to 0 or 1.
		if (count < 2)
			return;

		mMsgRepeatCount = count;
	}

	public void AddBroadCastMsg(string msg) {
		
		msg = msg.Replace("\t",string.Empty);
		msg = msg.Replace("\n",string.Empty);
		
		bool bIsRepeatMessage = false;
		
		if(msgList.Count > 0 && msgList[msgList.Count-1] == msg) {
			bIsRepeatMessage = true;
		}
		
		// Index 0 is the entry being shown, which ieRunMessageFin later removes, so overflow drops
		// the next-oldest instead. With this check the list peaks at 101 entries.
		if(msgList.Count > mMsgAmountMaxLimit) {
			msgList.RemoveAt(1);
		}
		
		msgList.Add(msg);
		
		DebugConsole.LogWarning("AddBroadMsg, Reapeat:" + bIsRepeatMessage + ", AmountNow:" + msgList.Count);
		
		checkPlayBroadMsg();
	}
	
	public void onRunMessageDownFinish() {
		StartCoroutine(ieRunMessageBack());
	}
	
	public void onRunMessageBackFinish() {
		StartCoroutine(ieRunMessageFin());
	}
	
	private IEnumerator ieRunMessageBack() {
		if(mMode == ShowMode.SCROLL) {
			#region AppScroll Mode Logic
			
			int fixWidth = BroadCastMsg.width;
			// Spreads the label width over twice the show time plus the slide time. Width 1000
			// with the defaults 7 and 0.5 gives 1000 / 14.5 ≈ 69 units per second.
			float widthOffsetPerSecond = (fixWidth)/((mMsgShowTime*2) + mSlideDownTime);
			
			BroadCastMsg.gameObject.SetActive(true);
			
			#region AppScroll Mode Calculate Start Point And End Point
			
			// Move From Right To Left
			float startpointX = (640 * iG_CameraAspect.Instance.camera.aspect / 2) * -0.8f + (fixWidth/2);
			float EndpointX = (fixWidth/2);
			
			BroadCastMsg.gameObject.transform.localPosition = (Vector3.right * startpointX);
			
			#endregion
			yield return new WaitForSeconds(1f);
			
			while(BroadCastMsg.gameObject.transform.localPosition.x > EndpointX-fixWidth) {
				BroadCastMsg.gameObject.transform.localPosition += Vector3.left * (widthOffsetPerSecond) * Time.deltaTime;
				yield return null; // Wait For Frame Update..
			}
			
			onRunMessageBackFinish();
			
			#endregion
		}else if(mMode == ShowMode.APPEAR) {
			#region AppearMode Logic
			
			// APPEAR holds the label still for mMsgShowTime, then plays runMessage's tween in
			// reverse; its finish leads to ieRunMessageFin.
			yield return new WaitForSeconds(mMsgShowTime);
			
			BroadCastTP.enabled = true;
			
			BroadCastTP.from = Vector3.up * (-TopBarBG.height / 2 - BroadCastBG.height / 2);	
			BroadCastTP.to = Vector3.up * (-TopBarBG.height / 2 + BroadCastBG.height / 2 + 25);
			BroadCastTP.duration = mSlideDownTime;
			
			BroadCastTP.ResetToBeginning();
			
			BroadCastTP.SetOnFinished(new EventDelegate.Callback(onRunMessageBackFinish));
			BroadCastTP.PlayForward();
			
			#endregion
		}
	}
	
	private IEnumerator ieRunMessageFin() {
		// Wait For A While Avoid User AppMsg Content Too Similar .. Player Could'nt Recognize A New Message
		yield return new WaitForSeconds(0.1f);
		
		BroadCastMsg.gameObject.transform.localPosition = Vector3.zero;
		
		bIsBroadCasting = false;
		BroadCastTP.enabled = false;
		BroadCastObj.SetActive(false);
		
		if(counter < mMsgRepeatCount) {
			counter++;
			
			checkPlayBroadMsg();
		}else {
			counter = 0;
			
			msgList.RemoveAt(0);
			
			checkPlayBroadMsg();
		}
	}
	
	private void checkPlayBroadMsg() {
		if(bIsBroadCasting== false && msgList.Count > 0) {
			runMessage(msgList[0]);
		}
	}
	
	private void runMessage(string data) {

		// A server value of "1" shows the message. An empty server value defers to the client
		// value being "1". In every other case nothing plays and the entry stays at the head. An
		// empty message, or one that parses to empty text, is dropped without starting the next
		// entry, which waits for another AddBroadCastMsg or mode change.
		string sClientVersion = lannelio.GameConfig_IG.instance.GetTopViewBroadCast();

		string sServerVersion = CheckVersion.BroadCastOpen;

		if (sServerVersion == "1")
		{
			if (data == string.Empty || parseBroadXMLData(data) == string.Empty)
			{
				msgList.RemoveAt(0);
				return;
			}

			bIsBroadCasting = true;
			BroadCastObj.SetActive(true);
			BroadCastMsg.text = parseBroadXMLData(data);

			if (mMode == ShowMode.SCROLL)
			{
				BroadCastMsg.gameObject.SetActive(false);
			}
			
			// The background follows the label height, which grows to wrap text in APPEAR mode.
			BroadCastBG.height = BroadCastMsg.height;
						
			BroadCastTP.enabled = true;
			
			// The bar moves down by its height plus 25. With TopBarBG height 80 and a bar 40 high,
			// from is −40 + 20 + 25 = 5 and to is −40 − 20 = −60.
			BroadCastTP.from = Vector3.up * (-TopBarBG.height / 2 + BroadCastBG.height / 2 + 25);
			BroadCastTP.to = Vector3.up * (-TopBarBG.height / 2 - BroadCastBG.height / 2);
			BroadCastTP.duration = mSlideDownTime;
			
			BroadCastTP.ResetToBeginning();
			
			BroadCastTP.SetOnFinished(new EventDelegate.Callback(onRunMessageDownFinish));
			BroadCastTP.PlayForward();
		}
		else if (sServerVersion == string.Empty)
		{
			if (sClientVersion == "1")
			{
				if (data == string.Empty || parseBroadXMLData(data) == string.Empty)
				{
					msgList.RemoveAt(0);
					return;
				}

				bIsBroadCasting = true;
				BroadCastObj.SetActive(true);
				BroadCastMsg.text = parseBroadXMLData(data);

				if (mMode == ShowMode.SCROLL)
				{
					BroadCastMsg.gameObject.SetActive(false);
				}

				BroadCastBG.height = BroadCastMsg.height;

				BroadCastTP.enabled = true;

				BroadCastTP.from = Vector3.up * (-TopBarBG.height / 2 + BroadCastBG.height / 2 + 25);
				BroadCastTP.to = Vector3.up * (-TopBarBG.height / 2 - BroadCastBG.height / 2);
				BroadCastTP.duration = mSlideDownTime;

				BroadCastTP.ResetToBeginning();

				BroadCastTP.SetOnFinished(new EventDelegate.Callback(onRunMessageDownFinish));
				BroadCastTP.PlayForward();
			}
		}
		else
		{
			return;
		}
	}
	
	/// <summary>
	/// Gives every segment ending in "[-]" its own colour code. "[00FF00]Hi[-]" stays as it is. A
	/// segment with no "]", or fewer than seven characters before it, is wrapped in white, so
	/// "Hello" becomes "[FFFFFF]Hello[-]". Only text between the first and second "]" survives, so
	/// "[FF0000]a]b" becomes "[FF0000]a[-]".
	/// </summary>
	private string parseBroadXMLData(string data) {
		string retValue = string.Empty;

		string[] actionSplit = data.Split(new string[]{"[-]"},System.StringSplitOptions.None);

		if(actionSplit.Length > 0) {
			for(int i = 0; i < actionSplit.Length;i++) {
				if(actionSplit[i].Length == 0) {
					continue;
				}
				string sData = actionSplit[i];
				
				string[] sColorSplit = sData.Split(new string[]{"]"},System.StringSplitOptions.None);
				
				/* +=== BL-FormatData =>
				 *  * [00FF00]YourMessage[-], "00FF00" Is The Message Color
				 * 
				 * +=== MyBL-FormatSolution =>
				 *  * We Could Split First Then Copy Next Line's Color And Paste On Back
				 */
				
				if(sColorSplit.Length < 2 || sColorSplit[0].Length < 7) {
					retValue += ("[FFFFFF]" + sData + "[-]");
					continue;
				}
				
				string R = sColorSplit[0].Substring(1,2);
				string G = sColorSplit[0].Substring(3,2);
				string B = sColorSplit[0].Substring(5,2);
				
				retValue += ("[" + R + G + B + "]" + sColorSplit[1] + "[-]");
			}
		}else {
			retValue += ("[FFFFFF]" + data + "[-]");
		}
		
		return retValue;
	}
	
	private void updateBroadCastMode() {
		
		// Stop All Coroutines First To Avoid Chaos
		StopAllCoroutines();
		
		bIsBroadCasting = false;
		BroadCastMsg.fontSize = 30;
		BroadCastMsg.text = string.Empty;
		BroadCastMsg.gameObject.transform.localPosition = Vector3.zero;
		
		// Reset Message Effect
		BroadCastMsg.effectStyle = UILabel.Effect.Shadow;
		// The shadow is the inverse of the background colour, so Start's black background gives a
		// white shadow. SetBroadCastBGColor reruns this method for that reason.
		BroadCastMsg.effectColor = new Color(1.0f-BroadCastBG.color.r, 1.0f-BroadCastBG.color.g, 1.0f-BroadCastBG.color.b, 1.0f);
		BroadCastMsg.effectDistance = new Vector2(0.1f, 0.1f);
		
		BroadCastObj.SetActive(false);
		
		if(mMode == ShowMode.APPEAR) {
			// Both modes get the same starting width. APPEAR wraps by growing height, while SCROLL
			// resizes freely, so ieRunMessageBack reads the text's own width.
			BroadCastMsg.width = (int)(640 * iG_CameraAspect.Instance.camera.aspect);
			BroadCastMsg.overflowMethod = UILabel.Overflow.ResizeHeight;
		}else if(mMode == ShowMode.SCROLL) {
			BroadCastMsg.width = (int)(640 * iG_CameraAspect.Instance.camera.aspect);
			BroadCastMsg.overflowMethod = UILabel.Overflow.ResizeFreely;
		}
		
		checkPlayBroadMsg();
	}
}
