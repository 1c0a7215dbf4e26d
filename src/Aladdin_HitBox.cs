/*
 * Highlights winning cells on the slot grid. clear hides and rewinds every hit-box animation, and
 * SymbolDark tints cells through the reel controller held by the shared global resource.
 * showLineGrid and showScatterWin switch on the hit box for each listed cell and restore that cell
 * to full color, skipping entries of -1. Passing true for bNotClear keeps earlier highlights so
 * several wins can be layered.
 */
using UnityEngine;
using System.Collections.Generic;

public class Aladdin_HitBox : MonoBehaviour {

	public iG_UISpriteAnimation[] HitBoxAnimation;
	private Aladdin_GlobalResource GlobalResource;

	// Use this for initialization
	void Start () {
		GlobalResource = Aladdin_GlobalResource.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void clear()
	{
		int reelMaxLength = HitBoxAnimation.Length;
		for(int i = 0; i < reelMaxLength; i++){
			HitBoxAnimation[i].gameObject.SetActive(false);
			HitBoxAnimation[i].ResetToBeginning(false);
		}
	}
	
	public void SymbolDark(bool bFlag)
	{		
		// The loop bound is the hit-box count, so only that many cell indexes, starting at 0, are
		// tinted.
		int reelMaxLength = HitBoxAnimation.Length;
		
		for(int i = 0; i < reelMaxLength; i++){
			GlobalResource.SpinReelCtrl.setSymbolDarkColor(i,bFlag);
		}
	}
	
	public void showLineGrid(int lineIndex,List<sbyte> vecResult,List<int> mainFace,bool bNotClear = false)
	{
		if(!bNotClear){
			clear();
		}
		
		int reelMaxLength = vecResult.Count;
		
		for(int i = 0; i < reelMaxLength; i++){
			if(vecResult[i] != -1){
				// Each value serves both as a hit-box index and as the controller's cell index, so
				// HitBoxAnimation must follow the controller's cell numbering.
				HitBoxAnimation[vecResult[i]].gameObject.SetActive(true);
				GlobalResource.SpinReelCtrl.setSymbolDarkColor((int)vecResult[i],false);
			}
		}
	}
	
	public void showScatterWin(int[] iarrTemp,bool bNotClear = false)
	{
		if(!bNotClear){
			clear();
		}

		int reelMaxLength = iarrTemp.Length;
		
		for(int i = 0; i < reelMaxLength; i++){
			if(iarrTemp[i] != -1){
				HitBoxAnimation[iarrTemp[i]].gameObject.SetActive(true);
				GlobalResource.SpinReelCtrl.setSymbolDarkColor(iarrTemp[i],false);
			}
		}
	}
}
