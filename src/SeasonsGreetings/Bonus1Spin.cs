/*
 * Drives a seven-slot prize wheel: SetFace fills the slots, PlaySpin spins the wheel and stops it
 * on a result, PlayHit animates the slot under the arrow, and PlayChangeItems flips the panel to
 * swap the faces. Each public entry acts only in the ready state and queues a coroutine on psJob.
 * That coroutine sets its own busy state and returns to ready before invoking the callback, so
 * calls must come one at a time. While spinning, a per-frame callback subtracts m_spinVelocity
 * from the panel angle and tweens shape that velocity. The spin keeps waiting until SetSpinResult
 * arrives during STATE_PLAY_SPIN.
 */
using UnityEngine;
using System.Collections;

namespace SeasonsGreetings{
internal class Bonus1Spin{
 const int STATE_NONE=0;
 const int STATE_READY=1;
 const int STATE_PLAY_SPIN=2;
 const int STATE_PLAY_SPIN_CHECK_STOP=3;
 const int STATE_PLAY_CHANGE=4;
 const int STATE_PLAY_ARROW=5;
 /// <summary>
 /// Current phase; the public methods act only when it equals STATE_READY, and the blink callback
 /// used by _PlayHit acts only during STATE_PLAY_ARROW.
 /// </summary>
 int m_state;
 SGUISpriteAnimation m_arrow;
 GameObject[] m_spinPanelTexture;
 /// <summary>
 /// Child names indexed by multiplier value, used when the wheel shows multipliers, so valid values
 /// are 0 to 3.
 /// </summary>
 readonly string[] MULTIPLE_TO_CHILD_NAME={
	"none","x1","x2","x3"
 };
 /// <summary>
 /// Child names indexed by item id, so valid ids are 0 to 8; _PlayHit treats id 8, the exit child,
 /// as no win.
 /// </summary>
 readonly string[] ITEM_ID_TO_CHILD_NAME={
	"none","odds1","odds2","odds3","odds4","odds5","odds6","odds7","exit"
 };
 /// <summary>
 /// Wheel slots in display order; slot 0 is the one _PlayHit blinks and animates after a stop.
 /// </summary>
 GoAdaptor[] m_items;
 GoAdaptor m_spinPanel;
 float m_spinVelocity;
 bool m_beRecvSpinResult;
 /// <summary>
 /// Ids currently shown, already rotated so index i matches slot i.
 /// </summary>
 int[] m_faceObjId;
 int m_spinResultIndex;
 bool m_beMultiple;
 int m_curSpinTextureIndex;
 /// <summary>
 /// Head offset from the last _SetFace; SetSpinResult subtracts it to turn a server index into a
 /// slot index.
 /// </summary>
 int m_curHeadIndex;
 GoAdaptor m_winNumber;
 public Bonus1Spin(){
	m_spinPanel=new GoAdaptor(GameObject.Find("SpinContainer"));
	m_spinPanelTexture=Utility.FindChildsStartWithName(m_spinPanel.gameObject, "Bonus1Spin_");
 	m_arrow =new SGUISpriteAnimation(GameObject.Find("Bonus1Arrow"),8,"Bonus1_Arrow_");
 	m_winNumber=new GoAdaptor(GameObject.Find("Bonus1ItemWin"));
 	// Seven slots; _SetFace reads this many ids, so any id array passed in must hold at least
 	// seven entries.
 	m_items=new GoAdaptor[7];
	for(int i=0;i<m_items.Length;++i){
		//直接根據名字來抓item 以免之後順序有更動
		m_items[i]=new GoAdaptor(m_spinPanel.gameObject.transform.FindChild(string.Format("Bonus1SpinItem{0}",i+1)).gameObject);
	}
	Reset();
 }
 public void Reset(){
	m_spinVelocity=0;
	m_state=STATE_READY;
	spinTextureIndex=0;
	foreach(var item in m_items){
		item.gameObject.SetActive(false);
	}
	m_winNumber.gameObject.SetActive(false);
 }
 /// <summary>
 /// Ignored unless ready, so the faces cannot change during an animation.
 /// </summary>
 public void SetFace(bool beMultiple,int headIndex,int[] itemds){
	if(m_state!=STATE_READY){
		return;
	}
	_SetFace(beMultiple,headIndex,itemds);
 }
 void _SetFace(bool beMultiple,int headIndex,int[] items){
	string[] strArray=beMultiple ? MULTIPLE_TO_CHILD_NAME : ITEM_ID_TO_CHILD_NAME;

	//make head to beginning
	System.Collections.Generic.List<int> bufItems=new System.Collections.Generic.List<int>();
	// Rotate left by headIndex so items[headIndex] lands in slot 0; with headIndex 2 and ids
	// a,b,c,d,e,f,g the slots get c,d,e,f,g,a,b.
	for(int i=headIndex;i<items.Length;++i){
		bufItems.Add(items[i]);
	}
	for(int i=0;i<headIndex;++i){
		bufItems.Add(items[i]);
	}
	items=bufItems.ToArray();
	// Each slot hides all its children and shows only the one named by its id; an id past the end
	// of the chosen name table throws.
	for(int i=0;i<m_items.Length;++i){
		Utility.InactiveAllChilds(m_items[i].gameObject);
		m_items[i].gameObject.transform.FindChild(strArray[items[i]]).gameObject.SetActive(true);
		m_items[i].gameObject.SetActive(true);
	}
	m_curHeadIndex=headIndex;
	m_faceObjId=items;
	m_beMultiple=beMultiple;
 }
 public void PlaySpin(System.Action finishCb){
	if(m_state!=STATE_READY){
		return;
	}
	psJob.AddJob(_PlaySpin(finishCb));
 }
 public float spinVelocity{
  get{return m_spinVelocity;}
  set{
	m_spinVelocity=value;
  }
 }
 public float spinRotation{
	get{return m_spinPanel.rotation;}
	// Wraps into [0, 360), so -10 becomes 350 and 360 becomes 0, then turns every slot by the
	// opposite angle so its contents keep a fixed screen orientation.
	set{
		//限制在0~360
		while(value < 0){
			value+=360;
		}
		while(value>=360){
			value-=360;
		}
		m_spinPanel.rotation=value;
		//反轉文字方向
		foreach(var item in m_items){
			item.rotation=-value;
		}
	}
 }
 /// <summary>
 /// Registered per frame only for the length of a spin; the angle drops by the velocity each frame,
 /// so speed is in degrees per frame.
 /// </summary>
 void _Update(ICallItem item){
	if(m_state==STATE_PLAY_SPIN || m_state==STATE_PLAY_SPIN_CHECK_STOP){
		//旋轉
		spinRotation-=m_spinVelocity;
	}
 }
 /// <summary>
 /// Removes the head offset and wraps the result: with head 5 and stop 2, 2-5=-3 becomes 4, and
 /// slot 4 holds items[(5+4)%7], which is items[2].
 /// </summary>
 public void SetSpinResult(int stopIndex){
	if(m_state!=STATE_PLAY_SPIN){
		return;
	}
	m_beRecvSpinResult=true;
	m_spinResultIndex=stopIndex-m_curHeadIndex;
	if(m_spinResultIndex<0){
		m_spinResultIndex+=m_items.Length;
	}
	m_spinResultIndex%=m_items.Length;
 }
 IEnumerator _PlaySpin(System.Action finishCb){
	m_state=STATE_PLAY_SPIN;
	m_beRecvSpinResult=false;
SoundPlayer.Play(Sound.instance.SD_92Switch);
	yield return new waitTime(1000);
lannelio.SoundPlayer.PlaySound((int)lannelio.SoundType.SpinTurn,Sound.instance.SD_93Run,1f,true);
	Call.instance.AddUpdate(_Update);
	// Ramp the velocity from 11.5 to 12 degrees per frame, then hold it while waiting for the
	// result.
	var tw=TweenLine.Get(true);
	tw.Reset();
		tw.PushTween(0,this,"spinVelocity",11.5,12,0,2000);
	tw.PushEnd();
	tw.Start();
	while(tw.isPlaying){
		yield return 0;
	}
	while(!m_beRecvSpinResult){
		yield return 0;
	}
	yield return new waitTime(3000);
SoundPlayer.Play(Sound.instance.SD_34Timer);
Call.instance.AddTimeUpdate(item=>{
SoundPlayer.StopSound();
},1,520);


	// Rotate the faces again so the result sits in slot 0 and the head offset becomes 0; after
	// this the wheel only has to come to rest at angle 0.
	var swapedFace=new System.Collections.Generic.List<int>();
	for(int i=m_spinResultIndex;i<m_faceObjId.Length;++i){
		swapedFace.Add(m_faceObjId[i]);
	}
	for(int i=0;i<m_spinResultIndex;++i){
		swapedFace.Add(m_faceObjId[i]);
	}

	_SetFace(m_beMultiple,0,swapedFace.ToArray());
	tw=TweenLine.Get(true);
	tw.Reset();
		// Slow down from 12 to 3 degrees per frame before looking for the stop point.
		tw.PushTween(0,this,"spinVelocity",12,3,0,1500);
	tw.PushEnd();
	tw.Start();
	while(tw.isPlaying){
		yield return 0;
	}
	// Wait for the frame whose step crosses 350 (360 minus fromRotation); since the angle falls by
	// spinVelocity each frame, spinRotation+spinVelocity is the previous frame's angle.
	int fromRotation=10;
	while(true){
		if(spinRotation<360-fromRotation && (spinRotation+spinVelocity)>=(360-fromRotation)){
lannelio.SoundPlayer.Stop((int)lannelio.SoundType.SpinTurn);
SoundPlayer.Play(Sound.instance.SD_94Stop);
			break;
		}
		yield return 0;
	}
	// Stop the per-frame turning and ease the angle back up to 360, which the setter wraps to 0;
	// from about 347 that is a 13 degree settle.
	m_spinVelocity=0;
	tw=TweenLine.Get(true);
	tw.Reset();
		tw.PushTween(0,this,"spinRotation",spinRotation,360,0,100,null,
			new[]{
				new[]{0.8,0.25}
			});
	tw.PushEnd();
	tw.Start();
	while(tw.isPlaying){
		yield return 0;
	}
	yield return new waitTime(1000);
	Call.instance.Remove(_Update);
	m_state=STATE_READY;
	if(finishCb!=null){
		finishCb();
	}
	yield break;
 }
 public void PlayHit(System.Action finishCb){
	if(m_state!=STATE_READY){
		return;
	}
	psJob.AddJob(_PlayHit(finishCb));
 }
 /// <summary>
 /// Ticked every 120 ms while _PlayHit runs, toggling slot 0 on and off; the state check makes
 /// ticks that arrive after the hit ends do nothing.
 /// </summary>
 void _FlashHitItem(ICallItem item){
	if(m_state!=STATE_PLAY_ARROW){
		return;
	}
	m_items[0].gameObject.SetActive(
		!m_items[0].gameObject.activeSelf);
 }
 IEnumerator _PlayHit(System.Action finishCb){
	m_state=STATE_PLAY_ARROW;
	m_arrow.SetBeginIndex(0);
	m_arrow.Play(0);
	Call.instance.AddTimeUpdate(_FlashHitItem,0,120);

	// The sound follows the server's item id in item mode and the extra multiplier in multiplier
	// mode; values outside the listed cases play nothing.
	if(!m_beMultiple){
		switch(SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item){
		   case 1:
SoundPlayer.Play(Sound.instance.SD_38big_2);
			break;
		   case 2:
		   case 3:
SoundPlayer.Play(Sound.instance.SD_38big);
			break;
		   case 4:
		   case 5:
SoundPlayer.Play(Sound.instance.SD_39mid);
			break;
		   case 6:
		   case 7:
SoundPlayer.Play(Sound.instance.SD_40small);
			break;
		   case 8:
SoundPlayer.Play(Sound.instance.SD_24Lose);
SoundPlayer.StopMusic();
			break;
		}
	}else{
		switch(SG_GameApp.instance.m_cmdBonusXMasOddsAck.m_extraOdds){
		   case 1:
		   case 2:
		   case 3:
SoundPlayer.Play(Sound.instance.SD_46JPup);
			break;
		}
	}
	//特別獎倍率轉盤不會停在lose上面 只有1倍 2倍  3倍轉盤會
	if(!m_beMultiple && SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item!=8){
	 	m_winNumber.gameObject.SetActive(true);
	 	m_winNumber.alpha=0;
 	 	m_winNumber.gameObject.GetComponent<UILabel>().text=SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_itemWin.ToString();
	 	var tw=TweenLine.Get(true);
	 	tw.Reset();
	 		tw.PushTween(0,m_winNumber,"y",m_winNumber.y-150,m_winNumber.y,0,400,null,
	 			new[]{
	 				new[]{0.65,0.6},
	 				new[]{0.8,0.1},
	 				new[]{0.9,0.15},
	 			});
	 		tw.PushTween(0,m_winNumber,"alpha",0.5,1,190,400);
	 	tw.PushEnd();
	 	tw.Start();
	}
 	yield return new waitTime(2500);
 	m_arrow.Pause();
 	m_arrow.SetBeginIndex(0);
	Call.instance.Remove(_FlashHitItem);
	// Once the blinking stops, slot 0 stays visible in item mode and hidden in multiplier mode.
	m_items[0].gameObject.SetActive(!m_beMultiple);
	//特別獎倍率轉盤不會停在lose上面 只有1倍 2倍  3倍轉盤會停
	if(!m_beMultiple && SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item!=8){
		TweenLine tw=null;
	 	GoAdaptor g;
	 	g=m_items[0];
		//暫時調整深度 以免顯示在後面 
		var playItem=g.gameObject.transform.FindChild(ITEM_ID_TO_CHILD_NAME[ SG_GameApp.instance.m_cmdBonusXmasSpinAck.m_item ]).gameObject;
		int originalDepth=playItem.GetComponent<UIWidget>().depth;
			playItem.GetComponent<UIWidget>().depth=80;
		float winNumberOriginalY=m_winNumber.y;
		// Reparent the label under slot 0 so it travels with the slot; its parent, its y and the
		// item's depth are saved here and restored after the tweens.
		GameObject winNumberOriginalParent=m_winNumber.gameObject.transform.parent.gameObject;
		m_winNumber.gameObject.transform.parent=g.gameObject.transform;
		float originalY=g.y;
		float originalX=g.x;
		g.alpha=1;
	 	tw=TweenLine.Get(true);
	 	tw.Reset();
	 		tw.PushTween(0,g,"scale",1,0.85,0,150);
 		tw.PushEnd();
	 	tw.Start();
	 	while(tw.isPlaying){
	 		yield return 0;
	 	}
	 	yield return new waitTime(200);
SoundPlayer.Play( Sound.instance.SD_105Jump );
	 	//這裡不能使用g.SetScale 因為會破壞x y值
	 	//移動到中間位置
	 	tw=TweenLine.Get(true);
	 	tw.Reset();
	 		tw.PushTween(0,g,"scale",0.85,2,100,800,null,
	 			new[]{
	 				new[]{0.3,0.6},
	 			});
	 		tw.PushTween(0,g,"x",g.x,g.x-80,0,800);
	 		tw.PushTween(0,g,"y",g.y,g.y-600,0,800,null,
	 			new[]{
	 				new[]{0.2,-0.3},
	 				new[]{0.4,-0.3},
	 				new[]{0.9,0.15},
	 			});
	 	tw.PushEnd();
	 	tw.Start();
	 	while(tw.isPlaying){
	 		yield return 0;
	 	}
		// Return the slot to scale 1, alpha 1 and its saved position, then hide it and the label
		// so the next SetFace starts from rest values.
		g.scale=1;
		g.alpha=1;
		g.y=originalY;
		g.x=originalX;
		g.gameObject.SetActive(false);
		m_winNumber.gameObject.transform.parent=winNumberOriginalParent.transform;
		m_winNumber.y=winNumberOriginalY;
		m_winNumber.gameObject.SetActive(false);
		playItem.GetComponent<UIWidget>().depth=originalDepth;
	}else{
		GoAdaptor g=m_items[0];
	}
	m_state=STATE_READY;
	if(finishCb!=null){
		finishCb();
	}
 }

 public void PlayChangeItems(bool beMultiple,int headIndex,int[] itemds,System.Action finishCb){
	if(m_state!=STATE_READY){
		return;
	}
	psJob.AddJob(_PlayChangeItems(beMultiple,headIndex,itemds,finishCb));
 }
 /// <summary>
 /// Steps through the panel textures forward at 55 ms each, swaps the faces at the last frame, then
 /// steps back; with four textures that takes 4*55+4*55+100 = 540 ms.
 /// </summary>
 IEnumerator _PlayChangeItems(bool beMultiple,int headIndex,int[] itemds,System.Action finishCb){
	m_state=STATE_PLAY_CHANGE;
SoundPlayer.Play( Sound.instance.SD_95Close );
	int frameTime=55;
	for(int i=0;i<m_spinPanelTexture.Length;++i){
		spinTextureIndex=i;
		yield return new waitTime(frameTime);
	}
	_SetFace(beMultiple,headIndex,itemds);
SoundPlayer.Play( Sound.instance.SD_95Open );
	for(int i=m_spinPanelTexture.Length-1;i>=0;--i){
		spinTextureIndex=i;
		yield return new waitTime(frameTime);
	}
	yield return new waitTime(100);
	m_state=STATE_READY;
	if(finishCb!=null){
		finishCb();
	}
 }
 /// <summary>
 /// Wraps the index into the texture range and shows only that frame; with four frames, -1 becomes
 /// 3 and 5 becomes 1.
 /// </summary>
 int spinTextureIndex{
 	get{return m_curSpinTextureIndex;}
 	set{
		while(value<0){
			value+=m_spinPanelTexture.Length;
		}
 		while(value>=m_spinPanelTexture.Length){
 			value-=m_spinPanelTexture.Length;
 		}
 		m_curSpinTextureIndex=value;
 		foreach(var item in m_spinPanelTexture){
 			item.SetActive(false);
 		}
 		m_spinPanelTexture[m_curSpinTextureIndex].SetActive(true);
 	}
 }
}
}
