/*
 * Shows the overlays of one lion map cell: prize icons that bounce, the lion holding a prize,
 * question and surprise animations, a blinking target arrow, and the taichi transfer for leaving
 * and entering the cell. Each Play method needs the ready state and queues a coroutine on psJob.
 * That coroutine clears the cell first and drives m_playPrizeTw through _Update, registered per
 * frame while it runs. _Clear hides everything, deactivates the root and sets ready, so the
 * coroutines activate the root right after clearing; _Update clears and unregisters itself once
 * the root is inactive.
 */
using UnityEngine;
using System.Collections;

namespace SeasonsGreetings{
internal class LionMapItem{
 const int STATE_NONE=0;
 const int STATE_READY=1;
 const int STATE_PLAY_PRIZE=2;
 const int STATE_PLAY_TRANS_OUT=3;
 const int STATE_PLAY_TRANS_IN=4;
 int m_state;
 GameObject m_src;
 GoAdaptor[] m_items;
 /// <summary>
 /// Maps an item id to a child slot; ids 0 and 6 give -1 and must not be passed, so valid ids are 1
 /// to 5 and 7 (slot 5). PlayLionGetPrize has only five sub-items, so it accepts ids 1 to 5.
 /// </summary>
 private readonly int[] ITEM_ID_TO_INDEX=new[]{
	-1,
	0,
	1,
	2,
	3,
	4,
	-1,
	5,
 };
 SGUISpriteAnimation m_animasSurprise;
 SGUISpriteAnimation m_animaQuestion;
 UILabel m_win;
 GoAdaptor m_winGo;
 TaichiTrans m_transfer;
 GoAdaptor m_lion;
 TweenLine m_playPrizeTw;
 /// <summary>
 /// Rest y of each bouncing object, recorded once at construction so every bounce starts from it
 /// even after an interrupted tween.
 /// </summary>
 System.Collections.Generic.Dictionary<object,float> m_itemOriginalY;
 GoAdaptor m_lionGetPrize;
 System.Collections.Generic.List<GameObject> m_lionGetPrizeSubItem;
 GoAdaptor[] m_targetArrows;
 bool m_beShowLargeArrow=false;

 public LionMapItem(GameObject src){
 	m_src=src;
 	m_itemOriginalY=new System.Collections.Generic.Dictionary<object,float>();

 	m_win=m_src.transform.FindChild("WinNumber").GetComponent<UILabel>();
 	m_winGo=new GoAdaptor(m_win.gameObject);
 	m_itemOriginalY.Add(m_winGo,m_winGo.y);
 	m_transfer=new TaichiTrans(m_src.transform.FindChild("TaichiDisk").gameObject);

 	m_lionGetPrize=new GoAdaptor(m_src.transform.FindChild("lionGetPrize").gameObject);
 	m_itemOriginalY.Add(m_lionGetPrize,m_lionGetPrize.y);

 	m_lion=new GoAdaptor(m_src.transform.FindChild("lion").gameObject);

 	m_lionGetPrizeSubItem=new System.Collections.Generic.List<GameObject>();
 	for(int i=0;i<5;++i){
 		m_lionGetPrizeSubItem.Add(m_lionGetPrize.gameObject.transform.FindChild(string.Format("s{0}",i+1)).gameObject);
 	}


	m_items=new GoAdaptor[6];
	for(int i=0;i<m_items.Length;++i){
		m_items[i]=new GoAdaptor(m_src.transform.FindChild(string.Format("s{0}",i+1)).gameObject);
	}
	foreach(var item in m_items){
		m_itemOriginalY.Add(item,item.y);
	}
	m_animasSurprise=new SGUISpriteAnimation(m_src.transform.FindChild("Event_Surprise").gameObject,7,"Bonus2_Surprise_");
	m_animaQuestion=new SGUISpriteAnimation(m_src.transform.FindChild("Event_Question").gameObject,7,"Bonus2_Question_");
	GameObject targetArrow=m_src.transform.FindChild("TargetArrow").gameObject;
	// Index 0 is the large arrow and 1 the small one, as _FlashTargetArrow picks them, in the
	// order FindChildsStartWithName returns the children.
	m_targetArrows=new GoAdaptor[2];
	var targetArrowItems=Utility.FindChildsStartWithName(targetArrow, "arrow_");
	for(int i=0;i<targetArrowItems.Length;++i){
		m_targetArrows[i]=new GoAdaptor(targetArrowItems[i]);
	}
	m_playPrizeTw=new TweenLine();
	_Clear();
	m_src.SetActive(false);
 }
 void _Clear(){
	m_win.gameObject.SetActive(false);
	m_transfer.Reset();
	m_lion.gameObject.SetActive(false);
	foreach(var item in m_items){
		item.gameObject.SetActive(false);
	}
	m_animasSurprise.goAdaptor.gameObject.SetActive(false);
	m_animasSurprise.Pause();
	m_animaQuestion.goAdaptor.gameObject.SetActive(false);
	m_animaQuestion.Pause();
	m_lionGetPrize.gameObject.SetActive(false);
	m_state=STATE_READY;
	m_src.SetActive(false);
	foreach(var item in m_targetArrows){
		item.gameObject.SetActive(false);
	}
	Call.instance.Remove(_FlashTargetArrow);
 }
 /// <summary>
 /// Adds the parent's local position to the lion's, giving a position one level up; the parent's
 /// scale and rotation are not applied.
 /// </summary>
 public Vector3 lionPos{
 	get{
 		UnityEngine.Vector3 parentPos=m_lion.gameObject.transform.parent.localPosition;
 		return m_lion.gameObject.transform.localPosition+parentPos;
 	}
 }
 public void Reset(){
 	_Clear();
 }
 /// <summary>
 /// Showing starts a 200 ms blink and activates the root if needed; hiding only stops the blink, so
 /// the arrow keeps its last scale until _Clear hides it.
 /// </summary>
 public void ShowTargetArrow(bool beShow,bool beLargeArrow=false){
	if(beShow){
		m_beShowLargeArrow=beLargeArrow;
		Call.instance.AddTimeUpdate(_FlashTargetArrow,0,200);
		if(!m_src.activeSelf){
			m_src.SetActive(true);
		}
	}else{
		Call.instance.Remove(_FlashTargetArrow);
	}
 }
 /// <summary>
 /// Toggles the chosen arrow between scale 1 and 0.7 on each tick; any scale other than exactly 1
 /// goes to 1.
 /// </summary>
 void _FlashTargetArrow(ICallItem item){
	int index=m_beShowLargeArrow?0:1;
	var goAdaptor=m_targetArrows[index];
	goAdaptor.gameObject.SetActive(true);
	if(goAdaptor.scale == 1){
		goAdaptor.scale=0.7f;
	}else{
		goAdaptor.scale=1;
	}
 }
 void _Update(ICallItem item){
	if(!m_src.activeSelf){
		Call.instance.Remove(_Update);
		m_playPrizeTw.Reset();
		_Clear();
		return;
	}
	// The tween takes seconds, so a 16 ms frame becomes 0.016.
	float dt=item.passTime/1000f;
	m_playPrizeTw.Update(dt);
 }
 public void PlayLionGetPrize(int faceTo,int id,int win,System.Action cb){
	if(m_state!=STATE_READY){
		return;
	}
	psJob.AddJob(_PlayLionGetPrize(faceTo,id,win,cb));
 }
 IEnumerator _PlayLionGetPrize(int faceTo,int id,int win,System.Action cb){
 	_Clear();
	// Drop any earlier registration before adding one, so the tween is advanced once per frame.
	Call.instance.Remove(_Update);
	Call.instance.AddUpdate(_Update);
 	m_src.SetActive(true);
 	// Restore the rest y, then orient by faceTo, expected as 1 or -1: scaleX takes it directly and
 	// the tilt is -30 times faceTo, so -1 gives a mirrored image tilted by +30.
 	m_lionGetPrize.y=m_itemOriginalY[m_lionGetPrize];
 	m_lionGetPrize.gameObject.SetActive(true);
 	m_lionGetPrize.scaleX=faceTo;
 	m_lionGetPrize.rotation=-30*faceTo;
	m_state=STATE_PLAY_PRIZE;
	foreach(var item in m_lionGetPrizeSubItem){
		item.SetActive(false);
	}
	m_lionGetPrizeSubItem[ITEM_ID_TO_INDEX[id]].SetActive(true);
	var goAdaptor=m_lionGetPrize;
	m_playPrizeTw.Reset();
		// Rise 30 units and fall back, then hold 1200 ms before returning to ready.
		m_playPrizeTw.PushTween(0,goAdaptor,"y",goAdaptor.y,goAdaptor.y+30,0,100);
		m_playPrizeTw.PushTween(0,goAdaptor,"y",goAdaptor.y+30,goAdaptor.y,100,200);
	m_playPrizeTw.PushEnd();
	m_playPrizeTw.Start();
	while(m_playPrizeTw.isPlaying){
		yield return 0;
	}
	yield return new waitTime(1200);
	Call.instance.Remove(_Update);
	m_state=STATE_READY;
	if(cb!=null){
		cb();
	}
	yield break;
 }
 public void PlayPrize(int id,int win,System.Action cb){
	if(m_state!=STATE_READY){
		return;
	}
	psJob.AddJob(_PlayPrize(id,win,cb));
 }
 IEnumerator _PlayPrize(int id,int win,System.Action cb){
	_Clear();
	m_src.SetActive(true);
	m_state=STATE_PLAY_PRIZE;
	Call.instance.Remove(_Update);
	Call.instance.AddUpdate(_Update);
	// Same bounce as the lion's prize but on the map slot for the id, with no hold afterward.
	var goAdaptor=m_items[ITEM_ID_TO_INDEX[id]];
	goAdaptor.gameObject.SetActive(true);
 	goAdaptor.y=m_itemOriginalY[goAdaptor];
	m_playPrizeTw.Reset();
		m_playPrizeTw.PushTween(0,goAdaptor,"y",goAdaptor.y,goAdaptor.y+30,0,100);
		m_playPrizeTw.PushTween(0,goAdaptor,"y",goAdaptor.y+30,goAdaptor.y,100,200);
	m_playPrizeTw.PushEnd();
	m_playPrizeTw.Start();
	while(m_playPrizeTw.isPlaying){
		yield return 0;
	}
	Call.instance.Remove(_Update);
	m_state=STATE_READY;
	if(cb!=null){
		cb();
	}
	yield break;
 }
 public bool IsShowingSurpriseOrQuestion(){
 	if(m_animaQuestion.goAdaptor.gameObject.activeSelf||m_animasSurprise.goAdaptor.gameObject.activeSelf){
 		return true;
 	}
 	return false;
 }
 /// <summary>
 /// Only id 9 (question) and id 10 (surprise) have an effect; each clears the cell and plays its
 /// animation from frame 0.
 /// </summary>
 public void ShowItem(int id){
 	const int surpriseId=10;
 	const int questionId=9;
 	if(id==questionId){
 		_Clear();
 		m_src.SetActive(true);
 		 m_animaQuestion.goAdaptor.gameObject.SetActive(true);
 		m_animaQuestion.SetBeginIndex(0);
 		m_animaQuestion.Play(0);
 	}else if(id==surpriseId){
 		_Clear();
 		m_src.SetActive(true);
 		m_animasSurprise.goAdaptor.gameObject.SetActive(true);
 		m_animasSurprise.SetBeginIndex(0);
 		m_animasSurprise.Play(0);
 	}
 }
 public void PlayTransOut(int faceTo,GoAdaptor darkLayer,System.Action cb){
	if(m_state!=STATE_READY){
		return;
	}
	// Show the ready pose at once, before the queued coroutine runs; the coroutine's _Clear resets
	// the transfer again, so it sets faceTo and the ready pose a second time.
	m_transfer.Reset();
	m_transfer.ShowTransOutReadyState();
	psJob.AddJob(_PlayTransOut(faceTo,darkLayer,cb));
 }
 IEnumerator _PlayTransOut(int faceTo,GoAdaptor darkLayer,System.Action cb){
 	_Clear();
	m_src.SetActive(true);
 	m_transfer.faceTo=faceTo;
 	m_transfer.ShowTransOutReadyState();
 	m_state=STATE_PLAY_TRANS_OUT;
	Call.instance.Remove(_Update);
	Call.instance.AddUpdate(_Update);
 	darkLayer.gameObject.SetActive(true);

	m_playPrizeTw.Reset();
		// Fade the dark layer from 0 to 0.7 before the transfer plays; it stays shown at 0.7 after
		// this coroutine ends, and PlayTransIn later fades it out.
		m_playPrizeTw.PushTween(0,darkLayer,"alpha",0,0.7,0,800,null,
			new[]{
				new[]{0.5,0.2},
			});
	m_playPrizeTw.PushEnd();
	m_playPrizeTw.Start();
	while(m_playPrizeTw.isPlaying){
		yield return 0;
	}

	m_transfer.PlayTransOut();
	while(m_transfer.isPlaying){

		yield return 0;
	}
	yield return new waitTime(500);
	Call.instance.Remove(_Update);
	_Clear();
	if(cb!=null){
		cb();
	}
 }
 public void PlayTransIn(int faceTo,GoAdaptor darkLayer,System.Action cb){
	if(m_state!=STATE_READY){
		return;
	}
	m_transfer.Reset();
	psJob.AddJob(_PlayTransIn(faceTo,darkLayer,cb));
 }
 IEnumerator _PlayTransIn(int faceTo,GoAdaptor darkLayer,System.Action cb){
	_Clear();
	m_src.SetActive(true);
	m_transfer.faceTo=faceTo;
	m_state=STATE_PLAY_TRANS_IN;
	Call.instance.Remove(_Update);
	Call.instance.AddUpdate(_Update);
	m_transfer.PlayTransIn();
	while(m_transfer.isPlaying){
		yield return 0;
	}
	// Hold 1200 ms after the transfer, then fade the dark layer to 0 from whatever alpha it has
	// and hide it.
	yield return new waitTime(1200);

	m_playPrizeTw.Reset();
		m_playPrizeTw.PushTween(0,darkLayer,"alpha",darkLayer.alpha,0,0,800,null,
			new[]{
				new[]{0.5,0.2},
			});
	m_playPrizeTw.PushEnd();
	m_playPrizeTw.Start();
	while(m_playPrizeTw.isPlaying){
		yield return 0;
	}
	darkLayer.gameObject.SetActive(false);
	Call.instance.Remove(_Update);
	_Clear();
	if(cb!=null){
		cb();
	}
	yield break;
 }
}
}
