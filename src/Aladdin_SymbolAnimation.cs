/*
 * Activates per-cell symbol animations for face cells holding 10, either by scanning a whole face
 * or by checking only the cells of one win line.
 */
using UnityEngine;
using System.Collections.Generic;

public class Aladdin_SymbolAnimation : MonoBehaviour {
	public iG_UISpriteAnimation[] SymbolAnimation;
	void Start () {
	
	}

	//--Show AladdinAni ani
	public void PlayAnimation(List<int> vecResult){
		int iResult = vecResult.Count;
		for(int i=0;i<iResult;i++){
			if(vecResult[i] == 10){
				SymbolAnimation[i].gameObject.SetActive(true);
			}
		}
	}

	//--Show AladdinAni ani
	public void PlayAnimation(List<sbyte> vecResult){
		// Entries are win-line cell indices, with -1 for unused cells. Each is converted by
		// indexChange and checked against m_mainReelFace regardless of game status, and the
		// animation at the converted index is shown.
		int iResult = vecResult.Count;
		for(int i=0;i<iResult;i++){
			if(vecResult[i] != -1){
				int convert = 0;
				convert = indexChange((int)vecResult[i]);
				if((int)Aladdin_GameData.m_mainReelFace[convert] == 10){
					SymbolAnimation[convert].gameObject.SetActive(true);
				}
			}
		}
	}
	
	//--Aladdin Ani ini
	public void init(){
		// Assumes 15 animations; each is hidden, rewound and re-enabled so its next activation
		// plays from the start.
		for(int i=0;i<15;i++){
			SymbolAnimation[i].gameObject.SetActive(false);
			SymbolAnimation[i].ResetToBeginning(false);
			SymbolAnimation[i].enabled =true;
		}
	}

	//--Change Index
	private int indexChange(int i){
		// Same mapping as Change in Aladdin_ShowResultMgr: a*5 + b becomes b*3 + a, so 5 gives 1.
		switch(i){
			case 0:
				i=0;
				break;
			case 1:
				i=3;
				break;
			case 2:
				i=6;
				break;
			case 3:
				i=9;
				break;
			case 4:
				i=12;
				break;
			case 5:
				i=1;
				break;
			case 6:
				i=4;
				break;
			case 7:
				i=7;
				break;
			case 8:
				i=10;
				break;
			case 9:
				i=13;
				break;
			case 10:
				i=2;
				break;
			case 11:
				i=5;
				break;
			case 12:
				i=8;
				break;
			case 13:
				i=11;
				break;
			case 14:
				i=14;
				break;
		}
		return i;
	}
}
