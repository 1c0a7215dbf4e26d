using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 艦長模式: the list of fish the targeted barrel can lock on. A button gives its fish ID to
/// m_cbIconBtn (the player's fort). The lightning and whirlwind entries stand for any fish of that
/// kind.
/// </summary>
public class OK2_TargetedListCtrl : MonoBehaviour
{
	public delegate void cbFunc( int typeID );

	public readonly int DEF_ID_LIGHTNING = 24;
	public readonly int DEF_ID_WIND = 26;

	public GameObject m_goAllCntr;
	public List<OK2_TargetedBtnHnd> m_vecBtn = new List<OK2_TargetedBtnHnd>();

	public cbFunc m_cbIconBtn;

	void Start()
	{
		enabled = false;
	}

	public void init()
	{
		for( int i = 0; i < m_vecBtn.Count; i++ )
			m_vecBtn[i].m_cbOnBtnClick = _onBtnClick;
		m_goAllCntr.SetActive( false );
	}

	public void clear()
	{
		m_goAllCntr.SetActive( false );
	}

	/// <summary>Whether a live fish of fishID (or of the lightning / whirlwind kind) is on screen.</summary>
	public bool isFishInScene( int fishID )
	{
		OK2_GameData GameData = OK2_GameData.Instance;
		ControlManager.sFishStatus[] arrFishInfo = GameData.m_arrFishInfo;
		OK2_fishHnd[] arrFishHnd = GameData.m_arrFishHnd;
		if( arrFishInfo == null || arrFishHnd == null )
			return false;
		for( int i = 0; i < arrFishInfo.Length; i++ )
		{
			ControlManager.sFishStatus info = arrFishInfo[i];
			if( info.SerialID == -1 )
				break;
			bool bMatch = ( fishID == DEF_ID_LIGHTNING && info.FishKind == (int)OceanKing2.GameDefine.SpecialFishKind.Chain )
				|| ( fishID == DEF_ID_WIND && info.FishKind == (int)OceanKing2.GameDefine.SpecialFishKind.Wind )
				|| info.ID == fishID;
			if( bMatch && info.SerialID < arrFishHnd.Length && arrFishHnd[info.SerialID] != null
				&& arrFishHnd[info.SerialID].isLife && GameData.isInScene( info.Position, -10 ) )
				return true;
		}
		return false;
	}

	void _onBtnClick( OK2_TargetedBtnHnd btn )
	{
		if( m_cbIconBtn != null )
			m_cbIconBtn( btn.m_iBtnID );
	}
}
