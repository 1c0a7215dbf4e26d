/*
 * Plays game audio cues by forwarding clips to SoundManager channels. Channel 0 carries music and
 * channels 1 to 7 carry effects, following the two stop-all methods. Each cue method stops its
 * channel before playing, so a new cue cuts off whatever that channel was playing. Cues on
 * different channels overlap. The clips come from the public fields set on the component.
 */
using UnityEngine;
using lannelio;

public class FongShen_SoundMgr : MonoBehaviour 
{
	public AudioClip	SND_01_InfoPage_01;			
	public AudioClip	SND_03_Bet;					
	public AudioClip	SND_04_MaxBet;				
	public AudioClip	SND_08_MainPreStop_01;		
	public AudioClip	SND_08_MainPreStop_02;		
	public AudioClip	SND_08_MainPreStop_03;		
	public AudioClip	SND_11_KeyIn;				
	public AudioClip	SND_11_KeyOut;				
	public AudioClip 	SND_13_HotFocusIn;
	public AudioClip 	SND_14_HotSpinIn;
	public AudioClip	SND_15_HotOddsIn;
	public AudioClip	SND_17_HotSpining;
	public AudioClip	SND_17_HotSpinStop;
	public AudioClip	SND_18_HotPreStop1;
	public AudioClip	SND_18_HotPreStop2;
	public AudioClip	SND_18_HotPreStop3;
	public AudioClip	SND_20_HotLineWin;
	public AudioClip	SND_20_HotLineWin02;
	public AudioClip	SND_22_FeverLock; 			
	public AudioClip	SND_32_DoubleLose;			
	public AudioClip	SND_32_DoubleWin;			
	public AudioClip	SND_36_AutoPlay_01;			
	public AudioClip 	SND_40_HotWild;
	public AudioClip	SND_40_MainSpinStart;
	public AudioClip	SND_41_Line1;				
	public AudioClip	SND_41_Line2;				
	public AudioClip	SND_41_Line3;				
	public AudioClip	SND_41_Line4;				
	public AudioClip	SND_41_Line5;				
	public AudioClip	SND_41_Line6;				
	public AudioClip	SND_41_Line7;				
	public AudioClip	SND_41_Line8;				
	public AudioClip	SND_41_Line9;				
	public AudioClip	SND_BomBomBom;				
	public AudioClip	SND_FeverMusic;
	public AudioClip	SND_LineWin_L;					
	public AudioClip	SND_LineWin_M;					
	public AudioClip	SND_LineWin_S;					
	public AudioClip	SND_MainBigWinMusic;			
	public AudioClip 	SND_S01_HotShot;				
	public AudioClip 	SND_S01_HotShot_02;				
	public AudioClip 	SND_S08_Chance;

	public AudioClip SND_BigNumEft_01;					
	public AudioClip SND_BigNumEft_02;					

	// Use this for initialization
	void Start () 
	{
		// Disabling the component only stops Unity from calling Update; the public methods still
		// work when called directly.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// PlayMusic and PlaySound forward identically. volume_offset is passed straight to
	/// PlaySoundByOrder, for example -0.4f for the main-game music.
	/// </summary>
	public void PlayMusic(int nChannelID, AudioClip clip, float volume_offset, bool bLoop)
	{
		SoundManager.Instance().PlaySoundByOrder(nChannelID, clip, volume_offset, bLoop);
	}

	public void PlaySound(int nChannelID, AudioClip clip, float volume_offset, bool bLoop)
	{		
		SoundManager.Instance().PlaySoundByOrder(nChannelID, clip, volume_offset, bLoop);
	}

	public void StopChannel(int nChannelID)
	{
		SoundManager.Instance().StopSoundbyOrder(nChannelID);
	}

	public void StopAllMusicChannel()
	{
		StopChannel(0);
	}
	/// <summary>
	/// Stops channels 1 through 7 and leaves channel 0 to StopAllMusicChannel.
	/// </summary>
	public void StopAllSoundChannel()
	{
		for(int i=1; i<8; i++)
		{
			StopChannel(i);
		}
	}


	#region 撥放音樂
	/// <summary>
	/// Channel 7 is also used by the third reel-stop cue in Sound_ListenGameReelStopForElement, so
	/// these cues cut each other off.
	/// </summary>
	public void Sound_Info_Enable()
	{
		StopChannel(7);
		PlaySound(7, SND_01_InfoPage_01, 0f, false);		
	}

	public void Sound_Info_Disable()
	{
		StopChannel(7);
		PlaySound(7, SND_11_KeyOut, 0f, false);		
	}

	public void Music_MainGame()
	{
		StopChannel(0);
		// Plays once without looping, unlike Music_AllSameGame.
		PlayMusic(0, SND_36_AutoPlay_01, -0.4f, false);
	}

	public void Sound_Bet()
	{
		StopChannel(1);
		PlaySound(1, SND_03_Bet, 0f, false);
	}

	public void Sound_StartMainSpin()
	{
		StopChannel(1);
		PlaySound(1, SND_40_MainSpinStart, 0f, false);
	}

	public void Sound_StopAllMainSpinReel()
	{
		StopChannel(2);
		PlaySound(2, SND_15_HotOddsIn, -0.3f, false);
	}

	/// <summary>
	/// Counts of 3 or more clamp to the third clip. Zero or negative counts match no case and
	/// neither stop nor play anything.
	/// </summary>
	public void Sound_MainSpinElement(int nTimes)
	{
		int index = nTimes;
		if(index >= 3)
		{
			index = 3;
		}
		switch(index)
		{
		case 1:
			StopChannel(3);
			PlaySound(3, SND_08_MainPreStop_01, 0f, false);
			break;	
		case 2:
			StopChannel(3);
			PlaySound(3, SND_08_MainPreStop_02, 0f, false);
			break;	
		case 3:
			StopChannel(3);
			PlaySound(3, SND_08_MainPreStop_03, 0f, false);
			break;	
		}
	}

	public void Sound_StopSingleMainSpinReel(int index)
	{
		StopChannel(2);
		PlaySound(2, SND_15_HotOddsIn, -0.3f, false);
	}

	/// <summary>
	/// Channel 2 is stopped before the switch, so a count outside 1 to 9 silences it and plays
	/// nothing.
	/// </summary>
	public void Sound_WinLine(int nAddTimes)
	{
		StopChannel(2);
		switch(nAddTimes)
		{
		case 1:
			PlaySound(2, SND_41_Line1, 0f, false);
			break;
		case 2:
			PlaySound(2, SND_41_Line2, 0f, false);
			break;
		case 3:
			PlaySound(2, SND_41_Line3, 0f, false);
			break;
		case 4:
			PlaySound(2, SND_41_Line4, 0f, false);
			break;
		case 5:
			PlaySound(2, SND_41_Line5, 0f, false);
			break;
		case 6:
			PlaySound(2, SND_41_Line6, 0f, false);
			break;
		case 7:
			PlaySound(2, SND_41_Line7, 0f, false);
			break;
		case 8:
			PlaySound(2, SND_41_Line8, 0f, false);
			break;
		case 9:
			PlaySound(2, SND_41_Line9, 0f, false);
			break;
		}
	}


	/// <summary>
	/// Level 0 plays once, while levels 1 to 3 loop until channel 5 is stopped or given another
	/// cue.
	/// </summary>
	public void Sound_WinLevel0()
	{
		StopChannel(5);
		PlaySound(5, SND_LineWin_S, 0f, false);
	}

	public void Sound_WinLevel1()
	{
		StopChannel(5);
		PlaySound(5, SND_LineWin_M, 0f, true);
	}

	public void Sound_WinLevel2()
	{
		StopChannel(5);
		PlaySound(5, SND_LineWin_L, 0f, true);
	}

	public void Sound_WinLevel3()
	{
		StopChannel(5);
		PlaySound(5, SND_MainBigWinMusic, 0f, true);
	}

	/// <summary>
	/// Channel 3 is shared with the pre-stop, listen-game win and element cues, so any of them
	/// replaces this effect.
	/// </summary>
	public void Sound_BigWinNumber1()
	{
		StopChannel(3);
		PlaySound(3, SND_BigNumEft_01, 0.4f, false);
	}

	public void Sound_BigWinNumber2()
	{
		StopChannel(3);
		PlaySound(3, SND_BigNumEft_02, 0.4f, false);
	}


	/// <summary>
	/// Channel 4 carries only SND_BomBomBom across several methods, so repeated calls restart the
	/// same clip.
	/// </summary>
	public void Sound_BomBomBom()
	{
		StopChannel(4);
		PlaySound(4, SND_BomBomBom, 0f, false);
	}

	public void Sound_MainSpinToListenGame1()
	{
		StopChannel(3);
		PlaySound(3, SND_13_HotFocusIn, 0f, false);
	}
	public void Sound_MainSpinToListenGame2()
	{
		StopChannel(4);
		PlaySound(4, SND_BomBomBom, 0f, false);
	}

	public void Sound_EntryListenGame()
	{
		StopChannel(5);
		PlaySound(5, SND_S01_HotShot, 0f, false);
	}

	public void Sound_ReEntryListenGame()
	{
		StopChannel(5);
		PlaySound(5, SND_S08_Chance, 0f, false);
	}

	public void Sound_EntryAllSameGame()
	{
		StopChannel(5);
		PlaySound(5, SND_S01_HotShot_02, 0f, false);
	}

	public void Sound_EntryAllSamePrePonPonPon()
	{
		StopChannel(4);
		PlaySound(4, SND_BomBomBom, 0f, false);
	}

	public void Sound_ListenGameElementEntry()
	{
		StopChannel(3);
		PlaySound(3, SND_14_HotSpinIn, 0f, false);
	}

	/// <summary>
	/// Uses PlaySound with looping on channel 0, which forwards exactly as PlayMusic would.
	/// </summary>
	public void Music_ListenGameStartSpin()
	{
		StopChannel(0);
		PlaySound(0, SND_17_HotSpining, 0f, true);
	}

	public void Sound_ListenGameReelStopForNormal()
	{
		StopChannel(1);
		PlaySound(1, SND_17_HotSpinStop, 0f, false);
	}

	/// <summary>
	/// Indices 1 to 3 use separate channels 5, 6 and 7, so the three cues can overlap. Index 1 also
	/// cuts off any looping win-level sound on channel 5. Any other index does nothing.
	/// </summary>
	public void Sound_ListenGameReelStopForElement(int index)
	{
		switch(index)
		{
		case 1:
			StopChannel(5);
			PlaySound(5, SND_18_HotPreStop1, 0f, false);
			break;
		case 2:
			StopChannel(6);
			PlaySound(6, SND_18_HotPreStop2, 0f, false);
			break;
		case 3:
			StopChannel(7);
			PlaySound(7, SND_18_HotPreStop3, 0f, false);
			break;
		}
	}

	public void Sound_ListenGameChange()
	{
		StopChannel(2);
		PlaySound(2, SND_40_HotWild, 0f, false);
	}

	public void Sound_ListenGameWin_0()
	{
		StopChannel(3);
		PlaySound(3, SND_20_HotLineWin, 0f, false);
	}

	public void Sound_ListenGameWin_1()
	{
		StopChannel(3);
		PlaySound(3, SND_20_HotLineWin02, 0f, false);
	}

	public void Sound_ListenGameWin_AllSame()
	{
		StopChannel(3);
		PlaySound(3, SND_11_KeyIn, 0f, false);
	}

	public void Sound_ListenGame_NoWin()
	{
		StopChannel(3);
		PlaySound(3, SND_32_DoubleLose, 0f, false);
	}

	public void Sound_AllSameGame_DefineSymbol()
	{
		StopChannel(1);
		PlaySound(1, SND_04_MaxBet, 0f, false);
	}

	/// <summary>
	/// Loops until channel 0 is stopped or another music cue replaces it.
	/// </summary>
	public void Music_AllSameGame()
	{
		StopChannel(0);
		PlayMusic(0, SND_FeverMusic, 0f, true);
	}

	public void Sound_AllSameGame_Lock()
	{
		StopChannel(2);
		PlaySound(2, SND_22_FeverLock, 0f, false);
	}

	public void Sound_AllSameGame_HitAll_Eft0()
	{
		StopChannel(3);
		PlaySound(3, SND_14_HotSpinIn, 0f, false);
	}
	
	public void Sound_AllSameGame_HitAll_Eft1()
	{
		StopChannel(4);
		PlaySound(4, SND_BomBomBom, 0f, false);
	}

	public void Sound_AllSameGame_OnlyLineWin()
	{
		StopChannel(1);
		PlaySound(1, SND_32_DoubleWin, 0f, false);
	}
	#endregion
}
