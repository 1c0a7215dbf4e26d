/*
 * Chooses a voice clip after a normal roll from the win data in Obvodex_GameData. WinSound stops
 * early during a free game or when the win is ten or more times the bet. Otherwise a wild entry in
 * Obvodex_LineNumberShow plays the wild voice. Failing that, and when there are no scatter odds,
 * the best-paying line's first winning cell picks the symbol, and that line's multiple of the
 * per-line bet picks the clip. The managers are fetched in Start, so WinSound relies on Start
 * having run.
 */
using UnityEngine;

/// <summary>
/// Picks the voice line for small wins from the last roll result held in Obvodex_GameData; reads
/// shared static state and never changes it.
/// </summary>
public class Obvodex_WinPrize : MonoBehaviour {

	Obvodex_SoundMgr SoundMgr ;
	Obvodex_MainGame MainMgr;

	public Obvodex_WinPrize() {
		// Each of the 15 rows gives one pay line's cell index on each of the 5 reels. WinSound
		// reads row maxIndex, column Index, to get an index into m_iSymFinalWild.
		Box  =  new int[15, 5] {{5, 6, 7, 8, 9}, {0, 1, 2, 3, 4},
			{10, 11, 12, 13, 14}, {0, 6, 12, 8, 4},
			{10, 6, 2, 8, 14}, {5, 1, 2, 3, 9},
			{5, 11, 12, 13, 9}, {0, 1, 7, 13, 14},
			{10, 11, 7, 3, 4}, {5, 11, 7, 3, 9},
			{5, 1, 7, 13, 9}, {0, 6, 7, 8, 4},
			{10, 6, 7, 8, 14}, {0, 6, 2, 8, 4},
			{10, 6, 12, 8, 14}};
	}
	private int[,] Box ;
	

	// Use this for initialization
	void Start () {
		SoundMgr = Obvodex_GlobalResource.Instance.SndMgr;
		MainMgr = Obvodex_GlobalResource.Instance.MainGameMgr;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void WinSound() {
		if (!MainMgr.isFreeGameStart()) {
			// Integer division: a win of 450 on a bet of 150 gives 3, which passes the check. A
			// bet of 0 throws DivideByZeroException, so a roll request must have set m_iTotalBet
			// first.
			int Odds = Obvodex_GameData.m_totalWin / Obvodex_GameData.m_iTotalBet;
			if (Odds < 10) {
				bool played = false;
				for(int lindex = 0; lindex < 15; lindex++)
				{
					// The first wild entry found plays the wild voice and skips the symbol voice
					// below.
					if(Obvodex_LineNumberShow.wildx2[lindex] == 1) {
						SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_WILD, false);
						played = true;
						break;
					}
				}
				
				if (!played && Obvodex_GameData.m_sMWinInfo.m_iFreeScattorOdds == 0) {
					int MaxWin = 0;
					int maxIndex = 0;
					for (int i = 0; i < 15; i++) {
						if (Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs>0) {
							if(Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs > MaxWin)
							{
								MaxWin = Obvodex_GameData.m_sMWinInfo.m_sLineInfo[i].m_iLWinIs;
								maxIndex = i;	
							}
						}
					}
					int MainWinIndex = 0;
					// The first reel with a winning symbol on that line supplies the cell. If
					// there is none, cell 0 is used.
					for (int Index = 0; Index < 5; Index++) {   
						if (Obvodex_GameData.m_sMWinInfo.m_sLineInfo[maxIndex].m_cLSymWinIs[Index] > 0) {
							MainWinIndex= Box[maxIndex,Index];
							break;
						}
					}
					int Result=0;
					Result = Obvodex_GameData.m_sMWinInfo.m_iSymFinalWild[MainWinIndex];
					// Values of 14 and above are reduced by 12, so 15 is handled as 3 in the
					// switch.
					if (Result >= 14) {
						Result = Result -12;
					}
					switch (Result) {
					case 2:
						// Divides the line win by the per-line bet. With a total bet of 150, each
						// line is 10, so a MaxWin of 250 gives 25 and plays the X3 voice. A total
						// bet below 15 makes the divisor 0 and throws, and a result that matches
						// no case plays nothing.
						switch ((int)(MaxWin/(Obvodex_GameData.m_iTotalBet/15))) {
						case 2:
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X2, false);
							break;
						case 25: 
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X3, false);
							break;
						case 125: 
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X4, false);
							break;
						case 750:  
							print("女人*5");
							break;
						}
						break;
					case 3:      
						switch ((int)(MaxWin/(Obvodex_GameData.m_iTotalBet/15))) {
						case 2:
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X2, false);
							break;
						case 25: 
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X3, false);
							break;
						case 125: 
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X4, false);
							break;
						case 750:
							print("男人*5");
							break;
							
						}
						break;
					case 4:     
						switch ((int)(MaxWin/(Obvodex_GameData.m_iTotalBet/15))) {
						case 20:
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X3, false);
							break;
						case 100: 
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X4, false);
							break;
						case 500:
							print("車子*5");
							break;
						}
						break;
					case 5:     
						switch ((int)(MaxWin/(Obvodex_GameData.m_iTotalBet/15))) {
						case 15:
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X3, false);
							break;
						case 75: 
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X4, false);
							break;
						case 250:
							print("鐘錶*5");
							break;
						}
						break;
					case 6:   
						switch ((int)(MaxWin/(Obvodex_GameData.m_iTotalBet/15))) {
						case 15:
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X3, false);
							break;
						case 75: 
							SoundMgr.Play(SoundMgr.VOICE_SYMBOLWIN_X4, false);
							break;
						case 250:
							print("繩子*5");
							break;
						}
						break;
					}
						
				}
			}
		}
	}
}
