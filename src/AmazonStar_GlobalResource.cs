using UnityEngine;

/// <summary>
/// The AmazonStar scene's shared parts, set in the inspector and reached through
/// AmazonStar_GameManager.GlobalResource. The 3x3 main face is MainSymbol (cell reel * 3 + row,
/// sprite "Symbol_" + symbol) with SpecialSymbol over it (the bonus and free marks, hidden on an
/// empty cell).
/// </summary>
public class AmazonStar_GlobalResource : MonoBehaviour {
	private static AmazonStar_GlobalResource m_Instance;

	public IG_TopBar TopBar;
	public IG_SlotBar SlotBar;
	public lannelio.SoundManager SoundManager;
	public UISprite[] MainSymbol;
	public UISprite[] SpecialSymbol;
	public UILabel FreeGameTimes;
	public AmazonStar_BigWinControl BigWinControl;
	public AmazonStar_BounsManager BounsManager;
	public UIAtlas[] m_atlasOfBounsGame;

	public static AmazonStar_GlobalResource Instance
	{
		get { return m_Instance; }
	}

	void Awake()
	{
		m_Instance = this;

		if (TopBar == null) {
			Debug.LogError("TopBar Null Error!!!");
		}
		if (SlotBar == null) {
			Debug.LogError("SlotBar Null Error!!!");
		}
	}
}
