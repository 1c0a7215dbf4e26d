using UnityEngine;

/// <summary>
/// One symbol cell of the FongShen reels, run frame by frame by FS_SpinReelGroupCtrl through
/// UpdateProcess. Spin states as the group reads them: 0 idle, 1 fake spin without a result,
/// 2 result known and spinning until its stop delay, 3 landed (a short bounce, then back to 0).
/// Symbols come as values of FS_SpinReelGroupCtrl.emFongShenSymbolID, already translated through
/// the reel table.
/// </summary>
public class FS_BaseSingleReelCtrl : MonoBehaviour {

	public UISprite		m_UISprite_Symbol;			// 停輪時的符號
	public UISprite		m_UISprite_FakeSpin;		// 轉動中的模糊輪帶
	public GameObject	m_goFlashWhite;				// 落定時的白光
	public GameObject	m_goWildEft;				// Wild 特效
	public GameObject[]	m_goElementEft;				// 五行特效, 每輪一個

	private const int	LAND_FRAMES = 6;			// 落定後回到 idle 前的幀數

	private int			m_ReelNumber;
	private string[]	m_FakeSpinSpriteName;
	private string[]	m_SymbolSpriteName;
	private string[]	m_RealSpinSymbolSpriteName;
	private string[]	m_HitSymbolSpriteName;

	private int			m_SpinState;
	private int			m_Count;
	private int			m_StopCount;
	private int			m_FakeSpinIndex;
	private int			m_ResultSymbol;
	private int			m_ShowSymbol;
	private bool		m_bRealSpin;
	private bool		m_bStopThisFrame;
	private bool		m_bDirectStopThisFrame;

	public void setReelNumber(int nReelNumber)				{ m_ReelNumber = nReelNumber; }
	public void setFakeSpinSpriteName(string[] names)		{ m_FakeSpinSpriteName = names; }
	public void setAllSymbolSpriteName(string[] names)		{ m_SymbolSpriteName = names; }
	public void setRealSpinSymbolSpriteName(string[] names)	{ m_RealSpinSymbolSpriteName = names; }
	public void setAllHitSymbolSpriteName(string[] names)	{ m_HitSymbolSpriteName = names; }

	public int getSpinState()
	{
		return m_SpinState;
	}

	/// <summary>True only during the UpdateProcess call in which the cell landed on its own delay.</summary>
	public bool bIsFakeSpinStopReel()
	{
		return m_bStopThisFrame;
	}

	/// <summary>True only during the UpdateProcess call in which a direct stop landed the cell.</summary>
	public bool bIsFakeSpinDirectStopReel()
	{
		return m_bDirectStopThisFrame;
	}

	public void DirectShowNormalSymbol(int nSymbol)
	{
		m_SpinState = 0;
		m_bRealSpin = false;
		_showSymbol(nSymbol, m_SymbolSpriteName);
	}

	/// <summary>Starts the blurred strip; the strip frame starts at this reel's part of the list.</summary>
	public void startFakeSpin(int nStartIndex)
	{
		m_bRealSpin = false;
		_startSpin(nStartIndex + m_ReelNumber * 5);
	}

	/// <summary>The fever respin spins from nOrgSymbol; nFrameNum is how many strip frames it cycles.</summary>
	public void startRealSpinSpin(int nStartIndex, int nOrgSymbol, int nFrameNum)
	{
		m_bRealSpin = true;
		m_ShowSymbol = nOrgSymbol;
		_startSpin(nStartIndex % Mathf.Max(1, nFrameNum));
	}

	/// <summary>Sets where the cell stops and after how many frames; only while it spins (state 1).</summary>
	public void setFakeSpinResultSymbol(int nSymbol, int nStopDelay)
	{
		if (m_SpinState != 1) {
			return;
		}
		m_ResultSymbol = nSymbol;
		m_StopCount = nStopDelay;
		m_Count = 0;
		m_SpinState = 2;
	}

	public void setRealSpinResultSymbol(int nSymbol, int nStopDelay)
	{
		setFakeSpinResultSymbol(nSymbol, nStopDelay);
	}

	/// <summary>A cell that already has its result lands at the next UpdateProcess.</summary>
	public void setFakeSpinDirectStop()
	{
		if (m_SpinState == 2) {
			m_StopCount = -1;
		}
	}

	public void UpdateProcess()
	{
		m_bStopThisFrame = false;
		m_bDirectStopThisFrame = false;
		switch (m_SpinState) {
		case 1:
		case 2:
			_nextFakeSpinSprite();
			if (m_SpinState == 2 && (m_StopCount < 0 || m_Count >= m_StopCount)) {
				m_bDirectStopThisFrame = m_StopCount < 0;
				m_bStopThisFrame = !m_bDirectStopThisFrame;
				m_UISprite_FakeSpin.gameObject.SetActive(false);
				_showSymbol(m_ResultSymbol, m_bRealSpin ? m_RealSpinSymbolSpriteName : m_SymbolSpriteName);
				m_SpinState = 3;
				m_Count = 0;
				return;
			}
			m_Count++;
			break;
		case 3:
			if (++m_Count >= LAND_FRAMES) {
				m_goFlashWhite.SetActive(false);
				m_SpinState = 0;
				m_Count = 0;
			}
			break;
		}
	}

	public void setFlashWhiteSprite()
	{
		m_goFlashWhite.SetActive(true);
	}

	public void setSymbolDarkColor(bool bDark)
	{
		m_UISprite_Symbol.color = bDark ? new Color(0.4f, 0.4f, 0.4f, 1f) : Color.white;
	}

	public void setWildSymbolEftShowActive(bool bActive)
	{
		m_goWildEft.SetActive(bActive);
	}

	public void setElementSymbolEftShowActive(bool bActive, int nElementID)
	{
		for (int i = 0; i < m_goElementEft.Length; i++) {
			m_goElementEft[i].SetActive(bActive && i == nElementID);
		}
	}

	/// <summary>Only the symbols that have a hit sprite (Dog..Taigong) change.</summary>
	public void setNormalSymbolToHitSymbolSpriteName()
	{
		if (m_ShowSymbol > 0 && m_ShowSymbol < m_HitSymbolSpriteName.Length) {
			m_UISprite_Symbol.spriteName = m_HitSymbolSpriteName[m_ShowSymbol];
		}
	}

	public void setHitSymbolToNormalSymbolSpriteName()
	{
		_showSymbol(m_ShowSymbol, m_bRealSpin ? m_RealSpinSymbolSpriteName : m_SymbolSpriteName);
	}

	private void _startSpin(int nFakeSpinIndex)
	{
		m_FakeSpinIndex = nFakeSpinIndex;
		m_SpinState = 1;
		m_Count = 0;
		m_StopCount = 0;
		m_goFlashWhite.SetActive(false);
		m_UISprite_FakeSpin.gameObject.SetActive(true);
		_nextFakeSpinSprite();
	}

	private void _nextFakeSpinSprite()
	{
		m_FakeSpinIndex %= m_FakeSpinSpriteName.Length;
		m_UISprite_FakeSpin.spriteName = m_FakeSpinSpriteName[m_FakeSpinIndex++];
	}

	private void _showSymbol(int nSymbol, string[] names)
	{
		m_ShowSymbol = nSymbol;
		m_UISprite_Symbol.spriteName = names[nSymbol];
	}
}
