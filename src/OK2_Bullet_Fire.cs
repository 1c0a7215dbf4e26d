/*
 * Fire bullet with a square hit rect of side twice m_fHalfW. Once enabled, it clears itself after
 * 40 seconds unless it is cleared first.
 */
using UnityEngine;

public class OK2_Bullet_Fire : OK2_BulletHnd
{
	private readonly int		DEF_BULLET_DEL_SELF_TIME = 40;		//單位: sec
	
	public override Rect rect
	{
		get
		{
			m_Rect.x = m_tf.localPosition.x - m_fHalfW;
			// y is negated from the local position, so the rect uses a downward y axis.
			m_Rect.y = - m_tf.localPosition.y - m_fHalfW;
			return m_Rect;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_fHalfH = m_fHalfW;
		Vector3 tmp = m_tf.localPosition;
		m_Rect.x = tmp.x - m_fHalfW;
		tmp = m_tf.localPosition;
		m_Rect.y = tmp.y - m_fHalfW;
		float w = m_fHalfW * 2;
		m_Rect.height = w;
		m_Rect.width = w;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Invoke( "_clear", DEF_BULLET_DEL_SELF_TIME );
	}

	private void _clear()
	{
		Debug.LogError( "Bullet_Fire _claer" );
		clear( 0 );
	}

	public override void clear( float DespawnDelay = 0 ) 
	{
		// Cancels the pending self-clear so it cannot fire on a pooled bullet.
		CancelInvoke( "_clear" );
		base.clear( DespawnDelay );
	}
}
