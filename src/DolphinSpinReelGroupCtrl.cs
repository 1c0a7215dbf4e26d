using UnityEngine;

/// <summary>
/// Runs Dolphin's fifteen symbol cells as five reels of three (cell = reel * 3 + row). A spin
/// starts with every cell on the blur sprite; once the result is given, reel r lands
/// STOP_FIRST + r * STOP_STEP seconds later, and a fever teaser holds the last 1, 2 or 3 reels
/// (ONE_LEAK .. THREE_LEAK) FEVER_HOLD seconds longer. Cell sprites are "symbol_0" + id.
/// </summary>
public class DolphinSpinReelGroupCtrl : MonoBehaviour {

	/// <summary>The round's status as the server numbers it.</summary>
	public enum emDlpnSpinType
	{
		NORMAL = 0,
		FEVER = 1,
		BONUS = 2,
	}

	/// <summary>How many of the last reels a fever (or its teaser) holds back.</summary>
	public enum emDolphinFeverTriggerType
	{
		NO_TRIGGER = 0,
		ONE_LEAK,
		TWO_LEAK,
		THREE_LEAK,
	}

	public const int CELL_NUM = 15;
	public const float STOP_FIRST = 0.5f;
	public const float STOP_STEP = 0.3f;
	public const float FEVER_HOLD = 1.5f;
	public string m_szSymbolPrefix = "symbol_0";
	public string m_szSpinSprite = "symbol_blur";
	public Color m_darkColor = new Color(0.4f, 0.4f, 0.4f, 1f);

	public UISprite[] m_vecCell;

	private int[] m_face = new int[CELL_NUM];
	private bool[] m_reelSpin = new bool[5];
	private float[] m_reelStopAt = new float[5];
	private bool m_bResultSet;
	private float m_fSpinTime;
	private int m_iFeverSymbol;
	private int[] m_feverMask;

	void Update()
	{
		if (!m_bResultSet)
			return;
		m_fSpinTime += Time.deltaTime;
		for (int r = 0; r < 5; ++r)
		{
			if (m_reelSpin[r] && m_fSpinTime >= m_reelStopAt[r])
				_landReel(r);
		}
	}

	void _landReel(int r)
	{
		m_reelSpin[r] = false;
		for (int row = 0; row < 3; ++row)
			_show(r * 3 + row);
	}

	void _show(int cell)
	{
		m_vecCell[cell].spriteName = m_szSymbolPrefix + m_face[cell];
	}

	/// <summary>Shows the face at once (one id per cell); it returns -1 for a wrong length.</summary>
	public int setSymbolReelGroupData(params int[] list)
	{
		if (list.Length != m_vecCell.Length)
		{
			Debug.LogError("setSymbolReelGroupData list.Length != cells, " + list.Length);
			return -1;
		}
		for (int i = 0; i < list.Length; ++i)
		{
			m_face[i] = list[i];
			_show(i);
		}
		return 0;
	}

	/// <summary>The fever symbol a resumed fever round plays with.</summary>
	public void setDolphinFeverRecoverData1(int feverSymbol)
	{
		m_iFeverSymbol = feverSymbol;
	}

	/// <summary>Per cell, 0 where the fever symbol already sits and 1 where it does not.</summary>
	public void setDolphinFeverRecoverData2(int[] mask)
	{
		m_feverMask = mask;
	}

	/// <summary>
	/// Starts every reel spinning. It returns -1 (and changes nothing) while a reel still spins.
	/// </summary>
	public int startAllReelFakeSpin()
	{
		if (!getAllReelIsFinishSpin())
			return -1;
		m_bResultSet = false;
		m_fSpinTime = 0f;
		for (int r = 0; r < 5; ++r)
			m_reelSpin[r] = true;
		for (int i = 0; i < m_vecCell.Length; ++i)
			m_vecCell[i].spriteName = m_szSpinSprite;
		return 0;
	}

	/// <summary>
	/// Gives the spinning reels their result; they land one by one, the held ones later.
	/// </summary>
	public int setFakeSpinAllReelAutoStop(emDolphinFeverTriggerType type, params int[] result)
	{
		if (result.Length != m_vecCell.Length)
			return -1;
		result.CopyTo(m_face, 0);
		int held = (int)type;
		for (int r = 0; r < 5; ++r)
			m_reelStopAt[r] = STOP_FIRST + r * STOP_STEP + (r >= 5 - held ? FEVER_HOLD : 0f);
		m_bResultSet = true;
		return 0;
	}

	/// <summary>
	/// Stop button: lands every reel now. It returns -1 while the result is not known yet.
	/// </summary>
	public int setAllReelDirectFakeSpinStop()
	{
		if (!m_bResultSet)
			return -1;
		for (int r = 0; r < 5; ++r)
		{
			if (m_reelSpin[r])
				_landReel(r);
		}
		return 0;
	}

	public bool getAllReelIsFinishSpin()
	{
		for (int r = 0; r < 5; ++r)
		{
			if (m_reelSpin[r])
				return false;
		}
		return true;
	}

	public int setReelDarkSymbol(int nReelIndex, bool bFlag)
	{
		if (nReelIndex < 0 || nReelIndex >= m_vecCell.Length)
		{
			Debug.LogError("setReelDarkSymbol para error !!!");
			return -1;
		}
		m_vecCell[nReelIndex].color = bFlag ? m_darkColor : Color.white;
		return 0;
	}
}
