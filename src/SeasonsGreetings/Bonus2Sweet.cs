/*
 * Plays a one-shot burst on one GameObject: PlayBoost scales it from 1 to 10 while fading it out,
 * with its own TweenLine advanced by a per-frame callback. The state stays playing after the
 * burst, so another PlayBoost is ignored until Show(false) or Reset sets it back to ready.
 */
using UnityEngine;
using System.Collections;

namespace SeasonsGreetings{
internal class Bonus2Sweet{
 const int STATE_NONE=0;
 const int STATE_READY=1;
 const int STATE_PLAY=2;
 int m_state;
 GoAdaptor m_src;
 TweenLine m_tw;
 public Bonus2Sweet(GameObject src){
	m_src=new GoAdaptor(src);
	m_tw=new TweenLine();
	Show(false);
 }
 public void Show(bool beShow){
	m_src.gameObject.SetActive(beShow);
	if(!beShow){
		m_state=STATE_READY;
	}
 }
 /// <summary>
 /// Converts frame time from milliseconds to seconds for the tween; hiding the object unregisters
 /// this callback and resets the tween.
 /// </summary>
 void _Update(ICallItem item){
	if(!m_src.gameObject.activeSelf){
		Call.instance.Remove(_Update);
		m_tw.Reset();
	}
	m_tw.Update(item.passTime/1000f);
 }
 public void Reset(){
	m_src.scale=1;
	m_src.alpha=1;
	m_state=STATE_READY;
 }
 public bool isPlaying{
	get{return m_state==STATE_PLAY;}
 }
 public void PlayBoost(System.Action finishCb){
	if(m_state!=STATE_READY){
		return;
	}
	psJob.AddJob(_PlayBoost(finishCb));
 }
 IEnumerator _PlayBoost(System.Action finishCb){
SoundPlayer.Play( Sound.instance.SD_85End_A );
	m_state=STATE_PLAY;
	m_src.alpha=1;
	Call.instance.AddUpdate(_Update);
	m_tw.Reset();
		m_tw.PushTween(0,m_src,"scale",1,10,0,600);
		m_tw.PushTween(0,m_src,"alpha",1,0,200,600);
	m_tw.PushEnd();
	m_tw.Start();
	while(m_tw.isPlaying){
		yield return 0;
	}
	if(finishCb!=null){
		finishCb();
	}
	yield break;
 }
}
}
