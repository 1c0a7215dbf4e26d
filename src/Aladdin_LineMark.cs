/*
 * Picks a sprite name for one numbered pay-line marker and applies it to the marker's left and
 * right sprites. There are three parallel name arrays of 20 entries each: normal, light and dark.
 * m_LineNumID indexes all three arrays. showLineMark is the only entry point, and m_LineNumID must
 * be set before it is called.
 */
using UnityEngine;

public class Aladdin_LineMark : MonoBehaviour {

	public UISprite m_UISprite_Left_Script;
	public UISprite m_UISprite_Right_Script;
	public enum emLineMarkType
	{
		Normal,
		Light,
		Dark,
		Max,
	};
		
	/// <summary>
	/// Zero-based index into the name arrays: 0 selects the first entry and 19 the last.
	/// </summary>
	public int m_LineNumID;

	/// <summary>
	/// All three arrays must keep the same length and order, because the range check in
	/// showLineMark measures only this array.
	/// </summary>
	private string[] strLightSpriteName = new string[] { "LineNumber01_l", "LineNumber02_l", "LineNumber03_l", "LineNumber04_l", "LineNumber05_l",
														 "LineNumber06_l", "LineNumber07_l", "LineNumber08_l", "LineNumber09_l", "LineNumber10_l",
														 "LineNumber11_l", "LineNumber12_l", "LineNumber13_l", "LineNumber14_l", "LineNumber15_l",
														 "LineNumber16_l", "LineNumber17_l", "LineNumber18_l", "LineNumber19_l", "LineNumber20_l"};

	private string[] strNormalSpriteName = new string[] { "LineNumber01_n", "LineNumber02_n", "LineNumber03_n", "LineNumber04_n", "LineNumber05_n",
														  "LineNumber06_n", "LineNumber07_n", "LineNumber08_n", "LineNumber09_n", "LineNumber10_n",
														  "LineNumber11_n", "LineNumber12_n", "LineNumber13_n", "LineNumber14_n", "LineNumber15_n",
														  "LineNumber16_n", "LineNumber17_n", "LineNumber18_n", "LineNumber19_n", "LineNumber20_n"};

	private string[] strDarkSpriteName = new string[] { "LineNumber01_d", "LineNumber02_d", "LineNumber03_d", "LineNumber04_d", "LineNumber05_d",
														  "LineNumber06_d", "LineNumber07_d", "LineNumber08_d", "LineNumber09_d", "LineNumber10_d",
														  "LineNumber11_d", "LineNumber12_d", "LineNumber13_d", "LineNumber14_d", "LineNumber15_d",
														  "LineNumber16_d", "LineNumber17_d", "LineNumber18_d", "LineNumber19_d", "LineNumber20_d"};
	void Awake()
	{
	}

	void Start () {
	
	}
	
	void Update () {
	
	}


	public void showLineMark(emLineMarkType type)
	{
		// An ID outside 0..19 is logged and ignored, and both sprites keep their current names.
		if ( (m_LineNumID < 0) || ( m_LineNumID >= strLightSpriteName.Length) )
		{
			Debug.LogError("showLineMark Error !!! " + m_LineNumID + " , " + strLightSpriteName.Length );
			return;
		}

		// Max has no case, so for it the name stays string.Empty, and that value is still assigned
		// to both sprites.
		string strSpriteName=string.Empty;
		switch(type)
		{
		case emLineMarkType.Normal:
			strSpriteName = strNormalSpriteName[m_LineNumID].ToString();
			break;
		case emLineMarkType.Light:
			strSpriteName = strLightSpriteName[m_LineNumID].ToString();
			break;
		case emLineMarkType.Dark:
			strSpriteName = strDarkSpriteName[m_LineNumID].ToString();
			break;
		}

		// The left and right sprites always get the same name, so both ends of the line show the
		// same state.
		m_UISprite_Left_Script.spriteName = strSpriteName;
		m_UISprite_Right_Script.spriteName = strSpriteName;
	}

}
