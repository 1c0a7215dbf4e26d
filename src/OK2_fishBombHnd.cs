using UnityEngine;

/// <summary>
/// The bomb crab. Once caught it stays with the catching fort: each bomb shot the server acks
/// (shootBomb) throws it to the shot's point, where after its flight it asks the fort to blast the
/// fish in DEF_EXPLO_R around BombEffectPos; doExplo shows the blast, and the last one lets it go.
/// </summary>
public class OK2_fishBombHnd : OK2_fishHnd
{
	public delegate void cbBlastFunc( int iBulletID );

	public readonly int DEF_EXPLO_R = 250;
	private readonly float DEF_BOMB_FLY_TIME = 0.5f;

	public GameObject m_goExplo;

	private Vector3 m_v3BombPos;
	private int m_iLastBulletID = -1;
	private int m_iFlyBulletID;
	private cbBlastFunc m_cbBlast;

	public Vector3 BombEffectPos
	{
		get { return m_v3BombPos; }
	}

	public override void init( int iMainScriptID, int FishKind, bool dontDel = false )
	{
		base.init( iMainScriptID, FishKind, dontDel );
		m_iLastBulletID = -1;
		if( m_goExplo != null )
			m_goExplo.SetActive( false );
	}

	/// <summary>False when this bullet was already thrown.</summary>
	public bool shootBomb( int iLocX, int iLocY, int iBulletID, sbyte cCrabUseNumber, cbBlastFunc cbBlast )
	{
		if( iBulletID == m_iLastBulletID )
			return false;
		m_iLastBulletID = iBulletID;
		m_iFlyBulletID = iBulletID;
		m_cbBlast = cbBlast;
		m_v3BombPos = new Vector3( iLocX, iLocY, 0f );
		m_bDontDel = true;
		CancelInvoke( "_onBombArrive" );
		Invoke( "_onBombArrive", DEF_BOMB_FLY_TIME );
		return true;
	}

	void _onBombArrive()
	{
		if( m_cbBlast != null )
			m_cbBlast( m_iFlyBulletID );
	}

	/// <summary>Shows the blast at the bomb's point; the last one lets the crab be cleared.</summary>
	public void doExplo( bool bLast = false )
	{
		if( m_goExplo != null )
		{
			m_goExplo.transform.localPosition = m_v3BombPos;
			m_goExplo.SetActive( true );
		}
		if( bLast )
		{
			m_bDontDel = false;
			setCanClear();
		}
	}
}
