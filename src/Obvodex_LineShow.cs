/*
 * Shows each winning payline's object for half a second in turn with a voice cue. When the scatter
 * pays, it pauses a further second with a cue, then calls LineFinish to signal that the sequence
 * is done.
 */
using UnityEngine;
using System.Collections;

public class Obvodex_LineShow : MonoBehaviour {
	public delegate void delegateDef ();
	public delegateDef LineFinish;
	Obvodex_SoundMgr SoundMgr;
	Obvodex_MainGame MainMgr;
	public GameObject [] Line = new GameObject [15];

	void Start () {
		SoundMgr = Obvodex_GlobalResource.Instance.SndMgr;
		MainMgr = (Obvodex_MainGame)Obvodex_GlobalResource.Instance.MainGameMgr;
	}

	void Update () {
		
	}

	public IEnumerator Show () {
		for (int i = 0; i < 15; ++i) {
			if(Obvodex_GameData.m_sMWinInfo.m_sLineInfo [i].m_iLWinIs != 0){
				Line[i].SetActive (true);
				// The line voice plays only in the main game with a total win under ten times the
				// total bet; otherwise the free-game award voice plays.
				if(!MainMgr.isFreeGameStart() && Obvodex_GameData.m_totalWin/Obvodex_GameData.m_iTotalBet < 10){
					SoundMgr.Play(SoundMgr.VOICE_SHOW_LINE);
				}else{
					SoundMgr.Play(SoundMgr.VOICE_FREEGAME_LINEAWARD);
				}
				yield return new WaitForSeconds (0.5f);
				Line[i].SetActive (false);
			}
		}
		if (Obvodex_GameData.m_sMWinInfo.m_iFreeScattorOdds > 0) {
			if(!MainMgr.isFreeGameStart()){
				SoundMgr.Play(SoundMgr.VOICE_SHOW_LINE);
			}else{
				SoundMgr.Play(SoundMgr.VOICE_FREEGAME_LINEAWARD);
			}
			yield return new WaitForSeconds(1.0f);
		}
		LineFinish ();
	}
}
