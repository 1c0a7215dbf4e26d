using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fish path schedule: a main script (Resources/OK2/FishScript_&lt;id&gt;) lists groups of lines,
/// each line a straight swim from a start to an end point over a duration, on which a number of fish
/// of one ID and kind appear one after another. Every fish of a script has a serial ID (SID) in
/// script order, so both ends name the same fish by it. GetFish gives the fish swimming at a script
/// time, in a packed array ended by a SerialID of -1; a fish marked dead is left out.
/// </summary>
public class ControlManager : MonoBehaviour
{
	public struct sFishStatus
	{
		public int SerialID;
		public int ID;
		public int FishKind;
		public int GroupID;
		public int GroupOder;
		public int LineID;
		public Vector3 Position;
		public Vector3 NextPosition;
	}

	public struct sDataIndex
	{
		public int nIndex;		// the fish's place on its line
		public int nLine;		// the line's place in the script
	}

	class LineData
	{
		public int GroupOder;
		public int LineID;
		public float Appear;
		public float Duration;
		public int FishID;
		public int FishKind;
		public int Count;
		public float Spacing;
		public Vector3 Start;
		public Vector3 End;
		public int FirstSID;
	}

	/// <summary>The heading of a fish is taken from where it will be this many seconds later.</summary>
	private const float DEF_NEXT_POS_TIME = 0.1f;
	private const string DEF_SCRIPT_PATH = "OK2/FishScript_";

	[HideInInspector]
	public bool m_bStart;

	private List<LineData> m_vecLine = new List<LineData>();
	private HashSet<int> m_setDead = new HashSet<int>();
	private int m_iFishCount;
	private int m_iScheduleID = -1;
	private float m_fPlayTime;

	public int ScheduleID { get { return m_iScheduleID; } }

	/// <summary>The whole script's length in seconds: when its last fish leaves.</summary>
	public float ScriptLength
	{
		get
		{
			float len = 0f;
			for( int i = 0; i < m_vecLine.Count; i++ )
			{
				LineData l = m_vecLine[i];
				len = Mathf.Max( len, l.Appear + ( l.Count - 1 ) * l.Spacing + l.Duration );
			}
			return len;
		}
	}

	public void Clear()
	{
		m_vecLine.Clear();
		m_setDead.Clear();
		m_iFishCount = 0;
		m_iScheduleID = -1;
		m_bStart = false;
	}

	/// <summary>
	/// Loads main script ScheduleID. Each text line: group, line, appear s, duration s, fish ID,
	/// kind, count, spacing s, start x, y, end x, y; '#' starts a comment.
	/// </summary>
	public void SetSchedule( int ScheduleID )
	{
		Clear();
		TextAsset asset = Resources.Load( DEF_SCRIPT_PATH + ScheduleID, typeof( TextAsset ) ) as TextAsset;
		if( asset == null || string.IsNullOrEmpty( asset.text ) )
		{
			Debug.LogError( "ControlManager: no fish script " + ScheduleID );
			return;
		}
		m_vecLine = Parse( asset.text );
		m_iFishCount = 0;
		for( int i = 0; i < m_vecLine.Count; i++ )
		{
			m_vecLine[i].FirstSID = m_iFishCount;
			m_iFishCount += m_vecLine[i].Count;
		}
		m_iScheduleID = ScheduleID;
	}

	static List<LineData> Parse( string text )
	{
		List<LineData> list = new List<LineData>();
		var inv = System.Globalization.CultureInfo.InvariantCulture;
		foreach( string raw in text.Split( '\n' ) )
		{
			string row = raw.Trim();
			if( row.Length == 0 || row.StartsWith( "#" ) )
				continue;
			string[] c = row.Split( ',' );
			LineData l = new LineData();
			l.GroupOder = int.Parse( c[0] );
			l.LineID = int.Parse( c[1] );
			l.Appear = float.Parse( c[2], inv );
			l.Duration = float.Parse( c[3], inv );
			l.FishID = int.Parse( c[4] );
			l.FishKind = int.Parse( c[5] );
			l.Count = int.Parse( c[6] );
			l.Spacing = float.Parse( c[7], inv );
			l.Start = new Vector3( float.Parse( c[8], inv ), float.Parse( c[9], inv ), 0f );
			l.End = new Vector3( float.Parse( c[10], inv ), float.Parse( c[11], inv ), 0f );
			list.Add( l );
		}
		return list;
	}

	/// <summary>Starts play at a script time (seconds).</summary>
	public void SetPlay( int GroupOder, float fTime )
	{
		m_fPlayTime = fTime;
		m_bStart = true;
	}

	public int GetFishCount()
	{
		return m_iFishCount;
	}

	public void SetFishDeath( int SID )
	{
		m_setDead.Add( SID );
	}

	public bool IsFishDead( int SID )
	{
		return m_setDead.Contains( SID );
	}

	/// <summary>
	/// Fills arrFish with the live fish at script time fTime (seconds), growing it to hold every fish
	/// of the script and the -1 end mark.
	/// </summary>
	public void GetFish( ref sFishStatus[] arrFish, float fTime )
	{
		if( arrFish == null || arrFish.Length < m_iFishCount + 1 )
			arrFish = new sFishStatus[m_iFishCount + 1];
		int n = 0;
		for( int i = 0; i < m_vecLine.Count; i++ )
		{
			LineData l = m_vecLine[i];
			for( int k = 0; k < l.Count; k++ )
			{
				int SID = l.FirstSID + k;
				if( m_setDead.Contains( SID ) )
					continue;
				float t = fTime - ( l.Appear + k * l.Spacing );
				if( t < 0f || t > l.Duration )
					continue;
				arrFish[n++] = _status( l, k, t );
			}
		}
		arrFish[n].SerialID = -1;
	}

	/// <summary>The fish SID where it is at script time fTime, swimming or not; SerialID -1 when no such fish.</summary>
	public sFishStatus GetLineData( int SID, float fTime )
	{
		LineData l = _line( SID );
		sFishStatus s = new sFishStatus();
		s.SerialID = -1;
		if( l == null )
			return s;
		int k = SID - l.FirstSID;
		float t = Mathf.Max( fTime - ( l.Appear + k * l.Spacing ), 0f );
		return _status( l, k, t < l.Duration ? t : l.Duration );
	}

	public sDataIndex GetDataIndex( int SID )
	{
		sDataIndex d = new sDataIndex();
		LineData l = _line( SID );
		d.nIndex = l == null ? 0 : SID - l.FirstSID;
		d.nLine = l == null ? -1 : m_vecLine.IndexOf( l );
		return d;
	}

	public float GetAppearTime( int GroupOder, int LineID )
	{
		LineData l = _line( GroupOder, LineID );
		return l == null ? 0f : l.Appear;
	}

	public Vector3 GetLinePosition( int GroupOder, int LineID )
	{
		LineData l = _line( GroupOder, LineID );
		return l == null ? Vector3.zero : l.Start;
	}

	/// <summary>The fish ID of serial ID SID, or -1.</summary>
	public int GetFishID( int SID )
	{
		LineData l = _line( SID );
		return l == null ? -1 : l.FishID;
	}

	sFishStatus _status( LineData l, int k, float t )
	{
		sFishStatus s = new sFishStatus();
		s.SerialID = l.FirstSID + k;
		s.ID = l.FishID;
		s.FishKind = l.FishKind;
		s.GroupID = l.GroupOder;
		s.GroupOder = l.GroupOder;
		s.LineID = l.LineID;
		s.Position = l.Start + ( l.End - l.Start ) * ( t / l.Duration );
		s.NextPosition = l.Start + ( l.End - l.Start ) * ( ( t + DEF_NEXT_POS_TIME ) / l.Duration );
		return s;
	}

	LineData _line( int SID )
	{
		for( int i = 0; i < m_vecLine.Count; i++ )
		{
			LineData l = m_vecLine[i];
			if( SID >= l.FirstSID && SID < l.FirstSID + l.Count )
				return l;
		}
		return null;
	}

	LineData _line( int GroupOder, int LineID )
	{
		for( int i = 0; i < m_vecLine.Count; i++ )
		{
			if( m_vecLine[i].GroupOder == GroupOder && m_vecLine[i].LineID == LineID )
				return m_vecLine[i];
		}
		return null;
	}
}
