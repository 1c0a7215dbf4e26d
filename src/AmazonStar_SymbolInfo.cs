/*
 * Plain data records for the slot display. A symbol entry joins a name, an ID and pay odds with
 * four animation descriptions and an optional background name. An animation description locates a
 * frame sequence by atlas index, name prefix, frame range, frame skip, a special frame and an
 * offset. A line entry holds three symbol values, three points and a colour. The constructors only
 * copy their arguments into public fields, which stay writable afterwards.
 */
using UnityEngine;

/// <summary>
/// Serves as a plain data holder built by constructor. It is an ordinary class, not a component
/// attached to any GameObject.
/// </summary>
public class AmazonStar_SymbolInfo {
    private static AmazonStar_SymbolInfo m_Instance;
	public string m_SymbolName;
	public int m_SymbolID;
	public int m_PayOdds;
    public AmazonStar_AnimeInfo m_AnimeTrun;
    public AmazonStar_AnimeInfo m_AnimeTrunFuzzy;
    public AmazonStar_AnimeInfo m_AnimeTrunFuzzyFast;
    public AmazonStar_AnimeInfo m_AnimeNormal;
    public string m_AnimeNorBG_Name = string.Empty;


	/// <summary>
	/// The last two parameters are optional; without them m_AnimeNormal is null and the background
	/// name is empty, so code reading the entry must allow a missing normal animation.
	/// </summary>
	public AmazonStar_SymbolInfo (  string _SymbolName, int _SymbolID, int _PayOdds, AmazonStar_AnimeInfo _AnimeTrun, AmazonStar_AnimeInfo _AnimeTrunFuzzy, 
                                    AmazonStar_AnimeInfo _AnimeTrunFuzzyFast, AmazonStar_AnimeInfo _AnimeNormal = null, string animeNorBgName = ""  )
    {
		m_SymbolName		= _SymbolName;
		m_SymbolID			= _SymbolID;
		m_PayOdds 			= _PayOdds;
		m_AnimeTrun 		= _AnimeTrun;
		m_AnimeTrunFuzzy 	= _AnimeTrunFuzzy;
		m_AnimeTrunFuzzyFast= _AnimeTrunFuzzyFast;
		m_AnimeNormal 		= _AnimeNormal;
        m_AnimeNorBG_Name   = animeNorBgName;
	}

    public static AmazonStar_SymbolInfo Instance
    {
        get
        {
            return AmazonStar_SymbolInfo.m_Instance;
        }
    }
}

public class AmazonStar_AnimeInfo {
    private static AmazonStar_AnimeInfo m_Instance;
	 public string		m_animeName;
     public int		    m_indexOfAtlasOfAnime;
     public string		m_strOfAnimePrefix;
     public int			m_intOfMinOfAnimeFrame;
     public int			m_intOfMaxOfAnimeFrame;
     public int			m_intOfSkipFeameOfAnime;
	 /// <summary>
	 /// Stays -1 when the constructor gets no special frame.
	 /// </summary>
	 public int			m_spFrame = -1;
     public Vector2     m_position = Vector2.zero;
			
     public AmazonStar_AnimeInfo ( 	string animeName, 
                                    int indexOfAtlasUsed, 
                                    string prefix, 
                                    int minFrame, 
									int maxFrame, 
									int skipFrame, 
									int spFrame = -1,
									float positionX = 0 , float positionY = 0)
     {
		m_animeName					= animeName; 
        m_indexOfAtlasOfAnime		= indexOfAtlasUsed;
        m_strOfAnimePrefix			= prefix;
        m_intOfMinOfAnimeFrame		= minFrame;
        m_intOfMaxOfAnimeFrame		= maxFrame;
        m_intOfSkipFeameOfAnime		= skipFrame;
		m_spFrame					= spFrame;
        // Built from two floats that both default to 0, which gives Vector2.zero.
        m_position					= new Vector2 ( positionX, positionY ); 
     }

    public static AmazonStar_AnimeInfo Instance
    {
        get
        {
            return AmazonStar_AnimeInfo.m_Instance;
        }
    }
}

public class AmazonStar_LineInfo
{
    /// <summary>
    /// The constructor, the only one this type has, replaces these initial values.
    /// </summary>
    public int[] iLineSymbol = new int[3];
    public Vector2 vec2PointStart = new Vector2();
    public Vector2 vec2PointMiddle = new Vector2();
    public Vector2 vec2PointEnd = new Vector2();
    public Color effectColor = Color.white;

    public AmazonStar_LineInfo(int[] lineSymbol, Vector2 pointStart, Vector2 pointMiddle, Vector2 pointEnd, Color color)
    {
        // Stores the caller's array itself rather than a copy, so later edits to that array also
        // change this line; its length is not checked against 3.
        iLineSymbol = lineSymbol;
        vec2PointStart = pointStart;
        vec2PointMiddle = pointMiddle;
        vec2PointEnd = pointEnd;
        effectColor = color;
    }
}
