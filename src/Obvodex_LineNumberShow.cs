/*
 * Drives the number markers of the 15 paylines. Show flashes each winning line's marker once and
 * then, after a roll acknowledgement, flags in the static wildx2 array the winning lines whose
 * winning run mixes wild and non-wild cells. ContinueShow blinks the markers of winning lines
 * while m_bContinue stays set, hides flagged lines, and clears the flags when it stops. So Show
 * must run before ContinueShow.
 */
using UnityEngine;
using System.Collections;

public class Obvodex_LineNumberShow : MonoBehaviour {
	public bool m_bContinue;
	Obvodex_MainGame MainMgr;
	Obvodex_FreeGame FreeMgr;
	/// <summary>
	/// Row i lists, for payline i, the cell index (0–14) checked at each of its five positions j,
	/// used to look up m_iSymFinalWild.
	/// </summary>
	int[,] Box = new int[,] {
        { 5,6,7,8,9 },
        { 0,1,2,3,4 },
        { 10,11,12,13,14 },
        { 0,6,12,8,4 },
        { 10,6,2,8,14 },
        { 5,1,2,3,9 },
        { 5,11,12,13,9 },
        { 0,1,7,13,14 },
        { 10,11,7,3,4 },
        { 5,11,7,3,9 },
        { 5,1,7,13,9 },
        { 0,6,7,8,4 },
        { 10,6,7,8,14 },
        { 0,6,2,8,4 },
        { 10,6,12,8,14 }
    };
	public GameObject[] LineNumber = new GameObject[15];
	/// <summary>
	/// Static, so every instance shares it; a 1 marks a partly wild winning line, set by Show and
	/// reset only at the end of ContinueShow.
	/// </summary>
	public static int[] wildx2 = new int[15];

	void Start () {
		MainMgr = (Obvodex_MainGame)Obvodex_GlobalResource.Instance.MainGameMgr;
		FreeMgr = (Obvodex_FreeGame)Obvodex_GlobalResource.Instance.FreeGameMgr;
	}

	void Update () {
	
	}

	public IEnumerator Show () {
		for (int i = 0; i < 15; ++i) {
			LineNumber[i].transform.GetChild (0).gameObject.SetActive (false);
			LineNumber[i].transform.GetChild (1).gameObject.SetActive (true);
            LineNumber[i].transform.GetChild(2).gameObject.SetActive(false);
        }

		// Winning lines take turns holding child 2 for half a second, so the sweep lasts 0.5 s per
		// winning line.
		for (int i = 0; i < 15; ++i) {
			if(Obvodex_GameData.m_sMWinInfo.m_sLineInfo [i].m_iLWinIs != 0){
				LineNumber[i].transform.GetChild (0).gameObject.SetActive (false);
				LineNumber[i].transform.GetChild (1).gameObject.SetActive (false);
                LineNumber[i].transform.GetChild(2).gameObject.SetActive(true);
                yield return new WaitForSeconds (0.5f);
				LineNumber[i].transform.GetChild (0).gameObject.SetActive (false);
                LineNumber[i].transform.GetChild(1).gameObject.SetActive(true);
                LineNumber[i].transform.GetChild(2).gameObject.SetActive(false);
            }
		}

		if (MainMgr.m_bRollAck || FreeMgr.m_bFreeGameRollAck) {
			for (int i = 0; i < 15; ++i) {
				int countwild = 0;
				if(Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs != 0){
					// Walks the line from position 0 while its cells win and counts the wild ones;
					// a losing cell ends the run, and setting j to 5 exits the loop.
					for(int j = 0; j < 5; ++j){
						if(Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_cLSymWinIs[j] != 0){
                            if (Obvodex_GameData.m_sMWinInfo.m_iSymFinalWild[Box[i, j]] == 1) {
                                countwild++;
                            }
							// The run covers all five cells, and the line is flagged when one to
							// four of them are wild but not when all five are.
							if(j == 4 && countwild != 5 && countwild > 0){
								wildx2[i] = 1;
							}
						}else{
							// The run ended at j, so j cells won; for example, wins {1,1,1,0,0}
							// with one wild give countwild 1 ≠ 3, which flags the line.
							if(countwild != j && countwild > 0){
								wildx2[i] = 1;
							}
							j = 5;
						}
					}
				}
			}
		}
	}

	public IEnumerator ContinueShow () {
		for (int i = 0; i < 15; ++i) {
            LineNumber[i].transform.GetChild (0).gameObject.SetActive (false);
            LineNumber[i].transform.GetChild(1).gameObject.SetActive(true);
            LineNumber[i].transform.GetChild(2).gameObject.SetActive(false);
        }
        while (m_bContinue){
			for (int i = 0; i < 15; ++i) {
				if(Obvodex_GameData.m_sMWinInfo.m_sLineInfo [i].m_iLWinIs != 0){
                    // Flagged lines stay fully hidden for the whole blink, because the second half
                    // skips them.
                    if(wildx2[i] == 1) {
                        LineNumber[i].transform.GetChild(0).gameObject.SetActive(false);
                        LineNumber[i].transform.GetChild(1).gameObject.SetActive(false);
                        LineNumber[i].transform.GetChild(2).gameObject.SetActive(false);
                    } else {
                        LineNumber[i].transform.GetChild(0).gameObject.SetActive(false);
                        LineNumber[i].transform.GetChild(1).gameObject.SetActive(true);
                        LineNumber[i].transform.GetChild(2).gameObject.SetActive(false);
                    }
				}
			}
			yield return new WaitForSeconds (0.5f);
			for (int i = 0; i < 15; ++i) {
				if(Obvodex_GameData.m_sMWinInfo.m_sLineInfo [i].m_iLWinIs != 0){
                    if(wildx2[i] == 1) {
                        continue;
                    }
					LineNumber[i].transform.GetChild (0).gameObject.SetActive (true);
                    LineNumber[i].transform.GetChild(1).gameObject.SetActive(false);
                    LineNumber[i].transform.GetChild(2).gameObject.SetActive(false);
                }
			}
			yield return new WaitForSeconds (0.5f);
		}
		if (!m_bContinue) {
			// Once the loop has ended, every marker shows child 0 and the flags are cleared for
			// the next round.
			for (int i = 0; i < 15; ++i) {
				LineNumber [i].transform.GetChild (0).gameObject.SetActive (true);
                LineNumber[i].transform.GetChild(1).gameObject.SetActive(false);
                LineNumber[i].transform.GetChild(2).gameObject.SetActive(false);
                wildx2[i] = 0;
            }
		}
	}
}
