using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 得分呈現: the score label of a caught fish (OK2_winScoreHnd, pooled here) and the coins that fly
/// from the fish to the fort (OK2_winCoinHnd, from OK2_PoolMgr). The coins' callback runs when they
/// are on their way, so the fish's die callback is not held up by the show.
/// </summary>
public class OK2_winShowCtrl : MonoBehaviour
{
	public const float DEF_SCORE_SHOW_TIME = 1.5f;
	private const int DEF_COIN_MAX = 10;

	public OK2_winScoreHnd m_scorePrefab;

	private List<OK2_winScoreHnd> m_vecFree = new List<OK2_winScoreHnd>();
	private List<OK2_winScoreHnd> m_vecShow = new List<OK2_winScoreHnd>();

	public void init()
	{
	}

	public void clear()
	{
		while( m_vecShow.Count > 0 )
			m_vecShow[0].clear();
	}

	/// <summary>Shows score (credits) at pos; loop scores stay until their fish clears them.</summary>
	public OK2_winScoreHnd showScore( Vector3 pos, int score, int odds, int BarrelID, Vector3 v3ToGetten, bool isMyFort, bool bLoop )
	{
		OK2_winScoreHnd hnd = null;
		while( hnd == null && m_vecFree.Count > 0 )
		{
			hnd = m_vecFree[0];
			m_vecFree.RemoveAt( 0 );
		}
		if( hnd == null )
		{
			if( m_scorePrefab == null )
				return null;
			hnd = NGUITools.AddChild( gameObject, m_scorePrefab.gameObject ).GetComponent<OK2_winScoreHnd>();
		}
		hnd.gameObject.SetActive( true );
		m_vecShow.Add( hnd );
		hnd.show( this, pos, score, isMyFort );
		return hnd;
	}

	/// <summary>Sends one coin per odds (at most ten) from pos to v3ToPos, then calls cb.</summary>
	public void showCoin( Vector3 pos, int odds, Vector3 v3ToPos, bool isMyFort, OK2_fishHnd.cbFunc cb )
	{
		int num = odds < DEF_COIN_MAX ? Mathf.Max( odds, 1 ) : DEF_COIN_MAX;
		if( OK2_PoolMgr.Instance != null && OK2_PoolMgr.Instance.m_tfCoinPrefab != null )
		{
			for( int i = 0; i < num; i++ )
			{
				Transform tf = OK2_PoolMgr.Instance.CreateCoin();
				OK2_winCoinHnd coin = tf.GetComponent<OK2_winCoinHnd>();
				if( coin != null )
					coin.show( pos + new Vector3( ( i - ( num - 1 ) * 0.5f ) * 30f, 0f, 0f ), v3ToPos );
			}
			if( isMyFort )
				OK2_GlobalResource.Instance.SndMgr.Play( OK2_GlobalResource.Instance.SndMgr.SE_COIN_JUMP_1 );
		}
		if( cb != null )
			cb();
	}

	public void toPool( OK2_winScoreHnd hnd )
	{
		m_vecShow.Remove( hnd );
		hnd.gameObject.SetActive( false );
		if( !m_vecFree.Contains( hnd ) )
			m_vecFree.Add( hnd );
	}
}
