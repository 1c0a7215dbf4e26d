using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A fort's special-award messages (drill, electric, bomb, chain lightning, whirlwind, whale king).
/// newAwardMsg opens one and gives its index, which the fort keeps in m_arrMsgInx by type; showWin
/// closes it and shows the award's win on the award panel; cdToDel closes it after a delay.
/// </summary>
public class OK2_AwardMsgCtrl : MonoBehaviour
{
	public enum AwardMsgType
	{
		Drill = 0,
		Elec,
		Bomb,
		Lightning,
		Wind,
		WaleKing,
	}

	public delegate void cbFunc();

	public OK2_AwardWinHnd m_AwardWinHnd;
	public UILabel m_txtMsg;

	class AwardMsg
	{
		public AwardMsgType Type;
		public int Bet;
	}

	private Dictionary<int, AwardMsg> m_dicMsg = new Dictionary<int, AwardMsg>();
	private int m_iNextID = 1;		// 0 is what an unset message index holds

	public void init()
	{
		clear();
	}

	public void clear()
	{
		StopAllCoroutines();
		m_dicMsg.Clear();
		_showText();
		if( m_AwardWinHnd != null )
			m_AwardWinHnd.clear();
	}

	/// <summary>-1 and closed indexes are not shown.</summary>
	public bool isMsgShow( int index )
	{
		return index >= 0 && m_dicMsg.ContainsKey( index );
	}

	public int newAwardMsg( AwardMsgType type, int iBet, bool isMyFort )
	{
		AwardMsg msg = new AwardMsg();
		msg.Type = type;
		msg.Bet = iBet;
		int index = m_iNextID++;
		m_dicMsg.Add( index, msg );
		_showText();
		return index;
	}

	/// <summary>Closes message index and shows win on the award panel, then calls cb.</summary>
	public void showWin( int index, int win, int fishType, bool isMyFort, cbFunc cb )
	{
		AwardMsg msg;
		if( m_dicMsg.TryGetValue( index, out msg ) )
		{
			m_dicMsg.Remove( index );
			_showText();
			if( m_AwardWinHnd != null && msg.Type != AwardMsgType.WaleKing )
				m_AwardWinHnd.showAwardWin( msg.Type, win, fishType );
		}
		if( cb != null )
			cb();
	}

	public void cdToDel( int index, float time )
	{
		if( !isMsgShow( index ) )
			return;
		if( time <= 0f || !gameObject.activeInHierarchy )
		{
			m_dicMsg.Remove( index );
			_showText();
			return;
		}
		StartCoroutine( _delLater( index, time ) );
	}

	IEnumerator _delLater( int index, float time )
	{
		yield return new WaitForSeconds( time );
		m_dicMsg.Remove( index );
		_showText();
	}

	void _showText()
	{
		if( m_txtMsg == null )
			return;
		string s = string.Empty;
		foreach( AwardMsg msg in m_dicMsg.Values )
			s += ( s.Length > 0 ? "\n" : string.Empty ) + msg.Type + " " + iG_RatioCtrl.Instance.CreditToCent( msg.Bet );
		m_txtMsg.text = s;
	}
}
