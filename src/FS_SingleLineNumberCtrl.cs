/*
 * Shows one line number in one of three looks by putting the same sprite name on a left and a
 * right UISprite. m_LineNumID picks the entry, and emLineMarkType picks which of the three
 * nine-entry name tables it comes from.
 */
using UnityEngine;
using System.Timers;
using DG.Tweening;

public class FS_SingleLineNumberCtrl : MonoBehaviour {

	public UISprite 	m_UISprite_Left_Script;
	public UISprite 	m_UISprite_Right_Script;

	/// <summary>
	/// Zero-based index into all three name tables, so only 0 to 8 are shown; any other value logs
	/// an error in showLineMark and leaves both sprites unchanged.
	/// </summary>
	public int 		m_LineNumID;
    

    private string[] strLightSpriteName = new string[9] {
        "LineNum_Hit_01" ,
        "LineNum_Hit_02" ,
        "LineNum_Hit_03" ,
        "LineNum_Hit_04" ,
        "LineNum_Hit_05" ,
        "LineNum_Hit_06" ,
        "LineNum_Hit_07" ,
        "LineNum_Hit_08" ,
        "LineNum_Hit_09" 
    };
    private string[] strNormalSpriteName = new string[9] {
        "LineNum_Normal_01" ,
        "LineNum_Normal_02" ,
        "LineNum_Normal_03" ,
        "LineNum_Normal_04" ,
        "LineNum_Normal_05" ,
        "LineNum_Normal_06" ,
        "LineNum_Normal_07" ,
        "LineNum_Normal_08" ,
        "LineNum_Normal_09" 
    };
    private string[] strDarkSpriteName = new string[9] {
        "LineNum_Disable_01" ,
        "LineNum_Disable_02" ,
        "LineNum_Disable_03" ,
        "LineNum_Disable_04" ,
        "LineNum_Disable_05" ,
        "LineNum_Disable_06" ,
        "LineNum_Disable_07" ,
        "LineNum_Disable_08" ,
        "LineNum_Disable_09" 
    };
    
    /// <summary>
    /// Max has no table of its own: passing it leaves strSpriteName empty, and both sprites then
    /// get that empty name.
    /// </summary>
    public enum emLineMarkType
    {
        Normal ,
        Light ,
        Dark ,
        Max
    }

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void showLineMark( emLineMarkType type )
    {
		// Checked against the Light table only, which works because all three tables hold nine
		// names.
		if( m_LineNumID < 0 || m_LineNumID >= strLightSpriteName.Length )
		{
			Debug.LogError( "showLineMark Error !!! " + 
                            m_LineNumID + " , " + 
                            strLightSpriteName.Length  );
			return;
		}
		
        string strSpriteName = string.Empty;
        switch ( type )
        {
            case emLineMarkType.Normal: 
                strSpriteName = strNormalSpriteName[ m_LineNumID ].ToString();
                break;
            case emLineMarkType.Light:  
                strSpriteName = strLightSpriteName[ m_LineNumID ].ToString();
                break;
            case emLineMarkType.Dark:   
                strSpriteName = strDarkSpriteName[ m_LineNumID ].ToString();
                break;
        }
        
        m_UISprite_Left_Script.spriteName = strSpriteName;

        m_UISprite_Right_Script.spriteName = strSpriteName;
    }


}
