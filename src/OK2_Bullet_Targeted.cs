/*
 * Draws a targeted shot as one sprite stretched from the start point to the target, with an effect
 * shown at the target. shoot stamps the show time, and _show, running from FixedUpdate, starts an
 * alpha fade once the show time has passed. When the fade ends, _onFadeOutOK clears the bullet
 * and, for the own fort, stops its sound.
 */
using System;
using UnityEngine;

public class OK2_Bullet_Targeted : OK2_BulletHnd
{
	private	long		m_lShowTime;
	private TweenAlpha	m_twAlpha;
	private bool		m_bIsMyFort = false;

	protected override void Awake()
	{
		base.Awake();
		m_twAlpha = m_sptBullet.gameObject.AddComponent<TweenAlpha>();
		m_twAlpha.enabled = false;
		m_twAlpha.duration = OK2_GameData.Instance.DEF_TAGT_BULLET_FADE_OUT_TIME;
		m_twAlpha.from = 1.0f;
		m_twAlpha.to = 0.0f;
		m_twAlpha.style = UITweener.Style.Once;
		m_twAlpha.eventReceiver = this.gameObject;
		m_twAlpha.callWhenFinished = "_onFadeOutOK";
	}

	protected override void Start()
	{
		base.Start();
	}

	#region func

	protected override void FixedUpdate()
	{
		_show();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		m_twAlpha.ResetToBeginning();
	}

	public override void clear( float DespawnDelay = 0 )
	{
		m_goEfft[ 0 ].SetActive( false );
		this.gameObject.SetActive( false );
	}

	public void shoot()
	{
		m_lShowTime = System.DateTime.Now.Ticks;
		m_sptBullet.alpha = 1.0f;
		m_twAlpha.enabled = false;
		if( !this.gameObject.activeInHierarchy )
		{
			this.gameObject.SetActive( true );
		}
	}

	public void setIsMyFort( bool isMyFort )
	{
		m_bIsMyFort = isMyFort;
	}

	public override void setDXY( Vector3 v3St, float toX, float toY, Vector3 v3R )
	{
		transform.localPosition = Vector3.zero;
		m_v3 = v3St;
		float xx = toX - v3St.x;
		float yy = toY - v3St.y;
		// The sprite's height is set to the start-to-target distance, and it is turned with the
		// same heading formula as the other bullets.
		int iLen = (int)Mathf.Sqrt( xx*xx + yy*yy );
		m_sptBullet.height = iLen;
		m_v3R = Vector3.zero;
		m_v3R.z = 90.0f - Mathf.Atan2( yy, -xx ) * Mathf.Rad2Deg;
		m_sptBullet.transform.localEulerAngles = m_v3R;
		m_sptBullet.transform.localPosition = m_v3;
		m_bLife = true;
		m_v3.x = toX;
		m_v3.y = toY;
		m_goEfft[0].transform.localPosition = m_v3;
		// The shoot sound and effect start only when the effect is not already showing.
		if( !m_goEfft[0].activeInHierarchy )
		{
			if( m_bIsMyFort )
			{
				OK2_GlobalResource.Instance.SndMgr.Play ( OK2_GlobalResource.Instance.SndMgr.SE_TAGT_SHOOT, false, -1f, 1, 0f, true );
			}
			m_goEfft[0].SetActive( true );
		}
		if( null != m_aniEfft[0] )
		{
			m_aniEfft[ 0 ].enabled = true;
		}
	}

	private void _show()
	{
		long lNewTime = System.DateTime.Now.Ticks;
		// DateTime ticks are 100 ns, so multiplying by 1e-7 gives seconds.
		if( ( lNewTime - m_lShowTime ) * 1.0e-7 >= OK2_GameData.Instance.DEF_TAGT_BULLET_SHOW_TIME )
		{
			// The fade is started only once, because it stays enabled until shoot turns it off.
			if( !m_twAlpha.enabled )
			{
				m_twAlpha.from = 1.0f;
				m_twAlpha.value = 1.0f;
				m_twAlpha.ResetToBeginning();
				m_twAlpha.to = 0.0f;
				m_twAlpha.enabled = true;
			}
		}
	}

	private void _onFadeOutOK()
	{
		m_bLife = false;
		clear();
		if( m_bIsMyFort )
		{
			OK2_GlobalResource.Instance.SndMgr.StopSoundByOrder( 1 );
		}
			
	}

	#endregion
}
