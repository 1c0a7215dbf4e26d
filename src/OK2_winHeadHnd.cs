using UnityEngine;

/// <summary>
/// The dragon king's head shown where the dragon died: its effect and head scale play, and then its
/// score goes to the catching fort as coins (m_scoreInfo, set by the fort).
/// </summary>
public class OK2_winHeadHnd : MonoBehaviour
{
	public iG_UISpriteAnimation m_aniEfft;
	public TweenScale m_twScaleHead;

	[HideInInspector]
	public OK2_fishHnd.scoreInfo m_scoreInfo = new OK2_fishHnd.scoreInfo();

	private const float DEF_SHOW_TIME = 3f;

	public void init()
	{
		CancelInvoke( "_onShowOK" );
		if( m_twScaleHead != null )
		{
			m_twScaleHead.ResetToBeginning();
			m_twScaleHead.enabled = false;
		}
	}

	public void showEfft()
	{
		if( m_aniEfft != null )
		{
			m_aniEfft.ResetToBeginning( false );
			m_aniEfft.enabled = true;
		}
		if( m_twScaleHead != null )
			m_twScaleHead.enabled = true;
		Invoke( "_onShowOK", DEF_SHOW_TIME );
	}

	void _onShowOK()
	{
		OK2_GlobalResource GlobalResource = OK2_GlobalResource.Instance;
		if( m_scoreInfo.Score > 0 && m_scoreInfo.hitFort != null )
		{
			GlobalResource.WinShowCtrl.showScore( transform.localPosition, m_scoreInfo.Score, m_scoreInfo.Odds, m_scoreInfo.BarrelID, m_scoreInfo.v3ToGetten, m_scoreInfo.hitFort.isMyFort, false );
			GlobalResource.WinShowCtrl.showCoin( transform.localPosition, m_scoreInfo.Odds, m_scoreInfo.v3ToPos, m_scoreInfo.hitFort.isMyFort, null );
		}
		m_scoreInfo.Score = 0;
		OK2_PoolMgr.Instance.ClearCoinEfft( transform, 0f );
	}
}
