using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the five Obvodex_WheelScroll reels. The game calls startScroll every frame while the
/// reels turn: reels flagged m_bStartScroll scroll through their strip; once m_bSlowStop is set
/// (the result is in, given by setPreReelData) they are handed to their own stop sequence one
/// after another, STOP_INTERVAL frames apart, with the result symbols on their fake sprites;
/// m_bNowStop lands every reel at once. Faces are 15 cells, row-major: cell = row * 5 + reel,
/// row 0 on top. On a reel, sprite 2 is the top row, 1 the middle, 0 the bottom and 3 the spare
/// above them.
/// </summary>
public class Obvodex_WheelScrollMgr : MonoBehaviour
{
	public const int SPEED = 40;
	public const int STOP_INTERVAL = 6;
	public const sbyte WILD = 1;

	public Obvodex_WheelScroll[] WheelScroll = new Obvodex_WheelScroll[5];
	public Obvodex_Shake Shake;
	public Obvodex_BombHitBox BombBox;

	/// <summary>Raised by the game when the spin button is pressed again during the stop.</summary>
	public bool m_bNowStop = false;
	/// <summary>Raised by the game when the result is in: the reels start stopping.</summary>
	public bool m_bSlowStop = false;
	/// <summary>1 makes the stop sequence run at its slow speed throughout (a reel coming from a
	/// speed-up); the reels here stop at normal speed.</summary>
	public static int m_iTop = 0;

	private sbyte[] m_preReel = new sbyte[15];
	private bool m_bSpinning = false;
	private int m_iNextStop = 0;
	private int m_iStopFrames = 0;

	/// <summary>The sprite that shows a cell while the reels stand still.</summary>
	public UISprite getSymbolSprite(int cell)
	{
		return WheelScroll[cell % 5].ctrlRealSprite[2 - cell / 5];
	}

	public void setSymbolReelGroupData(sbyte[] list)
	{
		for (int i = 0; i < list.Length && i < 15; ++i) {
			WheelScroll[i % 5].MainGame(getSymbolSprite(i), list[i]);
		}
	}

	/// <summary>The face the reels stop on.</summary>
	public void setPreReelData(sbyte[] list)
	{
		for (int i = 0; i < list.Length && i < 15; ++i) {
			m_preReel[i] = list[i];
		}
	}

	public void startScroll(sbyte[] reel1, sbyte[] reel2, sbyte[] reel3, sbyte[] reel4, sbyte[] reel5)
	{
		sbyte[][] strips = new sbyte[][] { reel1, reel2, reel3, reel4, reel5 };

		// The game flags every reel before the first call of a spin: a new spin starts.
		if (!m_bSpinning && WheelScroll[0].m_bStartScroll) {
			m_bSpinning = true;
			m_bSlowStop = false;
			m_iNextStop = 0;
			m_iStopFrames = 0;
			for (int i = 0; i < 5; ++i) {
				WheelScroll[i].m_bEnd = false;
				WheelScroll[i].m_bSlowStopState = false;
				WheelScroll[i].m_stu = Obvodex_WheelScroll.State.NONE;
			}
		}
		if (!m_bSpinning) return;

		if (m_bNowStop) {
			for (int i = 0; i < 5; ++i) {
				if (WheelScroll[i].m_bEnd) continue;
				_setFake(i, strips[i]);
				WheelScroll[i].m_bStartScroll = false;
				WheelScroll[i].m_bSlowStopState = false;
				WheelScroll[i].NowStop();
				WheelScroll[i].m_stu = Obvodex_WheelScroll.State.DONE;
				WheelScroll[i].m_bEnd = true;
			}
			m_iNextStop = 5;
		} else if (m_bSlowStop && m_iNextStop < 5) {
			if (m_iStopFrames % STOP_INTERVAL == 0) {
				_setFake(m_iNextStop, strips[m_iNextStop]);
				WheelScroll[m_iNextStop].m_bStartScroll = false;
				WheelScroll[m_iNextStop].m_bSlowStopState = true;
				++m_iNextStop;
			}
			++m_iStopFrames;
		}

		for (int i = 0; i < 5; ++i) {
			if (WheelScroll[i].m_bStartScroll && strips[i].Length > 0) {
				WheelScroll[i].startRealScroll(SPEED, strips[i], i);
			}
		}

		if (getAllReelIsFinishSpin()) {
			m_bSpinning = false;
		}
	}

	/// <summary>Puts the result rows on the reel's fake sprites, and the strip's next symbol on the spare.</summary>
	void _setFake(int reel, sbyte[] strip)
	{
		Obvodex_WheelScroll wheel = WheelScroll[reel];
		for (int row = 0; row < 3; ++row) {
			wheel.MainGame(wheel.ctrlFakeSprite[2 - row], m_preReel[row * 5 + reel]);
		}
		if (strip.Length > 0) {
			wheel.MainGame(wheel.ctrlFakeSprite[3], strip[(wheel.Temp[reel] + 4 + strip.Length) % strip.Length]);
		}
	}

	public bool getAllReelIsFinishSpin()
	{
		for (int i = 0; i < 5; ++i) {
			if (!WheelScroll[i].m_bEnd) return false;
		}
		return true;
	}

	/// <summary>
	/// With true the winning cells' reel sprites give way to the symbol animation laid over them;
	/// with false every cell's sprite shows.
	/// </summary>
	public void setSymbolActive(bool bActive)
	{
		for (int i = 0; i < 15; ++i) {
			bool bWin = bActive && Obvodex_GameData.m_sMWinInfo.m_cSymWinIs.Count > i && Obvodex_GameData.m_sMWinInfo.m_cSymWinIs[i] != 0;
			getSymbolSprite(i).enabled = !bWin;
		}
	}

	/// <summary>
	/// The dinosaur's strike: when it hits (2.05 s into its run, with the hit sound), every cell
	/// that differs between the stopped face and the final face is struck and turns into its final
	/// symbol.
	/// </summary>
	public IEnumerator setDinosaurWild()
	{
		yield return new WaitForSeconds(2.05f);
		iG11_WinInfo info = Obvodex_GameData.m_sMWinInfo;
		for (int i = 0; i < 15; ++i) {
			if (info.m_iSymPreWild[i] != info.m_iSymFinalWild[i]) {
				if (BombBox != null) BombBox.SetActiveTrue(i);
				WheelScroll[i % 5].MainGame(getSymbolSprite(i), info.m_iSymFinalWild[i]);
			}
		}
	}
}
