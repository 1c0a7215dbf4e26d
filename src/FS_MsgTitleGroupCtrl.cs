/*
 * Keeps one of four message titles in view. Each Show method first calls HideAllMsgTitle to hide
 * all four, then shows its own title through the matching child controller. Start hides all four
 * at the outset, and all four controller fields must be assigned because each is called
 * unconditionally.
 */
using UnityEngine;
using System.Timers;
using DG.Tweening;

public class FS_MsgTitleGroupCtrl : MonoBehaviour {

	public FS_MsgEntryListenCtrl 	ctrlEntryListen;
	public FS_MsgListenAgainCtrl 	ctrlListenAgain;
	public FS_MsgAllSameCtrl 		ctrlAllSame;
	public FS_MsgAllSymbolCtrl		ctrlAllSymbol;
	
	// Use this for initialization
	void Start () {
        HideAllMsgTitle();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void HideAllMsgTitle() {
        ctrlEntryListen.HideEntryListen();

        ctrlListenAgain.HideListenAgain();

        ctrlAllSame.HideAllSame();

        ctrlAllSymbol.HideAllSymbol();
    }

	public void ShowTitleEntryListen()
	{
		HideAllMsgTitle();
	
		ctrlEntryListen.ShowEntryListen();
	}

    public void ShowTitleListenAgain()
    {
		HideAllMsgTitle();
		
        ctrlListenAgain.ShowListenAgain();
    }

	public void ShowTitleAllSame()
	{
        HideAllMsgTitle();
		
        ctrlAllSame.ShowEntryAllSameTitle();
	}

	/// <summary>
	/// nSymbolID is passed unchanged to ctrlAllSymbol.ShowAllSymbol.
	/// </summary>
	public void ShowTitleAllSymbol(int nSymbolID)
	{
		HideAllMsgTitle();
		
		ctrlAllSymbol.ShowAllSymbol(nSymbolID);
	}

}
