/*
 * A lamp variant whose hit first plays a sprite effect animation; the inherited on/off flashing
 * starts only when that animation reports it is finished. showIsResult is overridden to do
 * nothing, and the reset only sets brightness and hides the effect.
 */
using UnityEngine;

public class BRILALIN_LightDoorHnd : BRILALIN_LightHnd
{
	#region Variable
	/// <summary>
	/// 中了南天門或水濂洞時的特效
	/// </summary>
	public iG_UISpriteAnimation m_aniHitEfft;
	#endregion	

	#region MonoBehaviour functions
	void Awake()
	{
		if( m_sptAlphaLight == null )
		{
			Debug.LogError( "請先把瑪莉燈控制明暗的押黑燈拖進來!(AlphaLight)" );
		}
		
		if( m_aniHitEfft == null )
		{
			Debug.LogError( "請先把中了南天門/水濂洞時的效果動畫燈拖進來(lightEffectDoor)" );
		}
	}
	
	void Start ()
	{
		enabled = false;

		init();
	}
	
	void Update ()
	{
		//確認效果用
		if( Input.GetKeyUp( KeyCode.F ) )
		{
			Debug.LogWarning( "showHit" );
			showHit( 4 , null );
		}
	}
	#endregion

	#region Override
	public override void setLightLvAndInit( float level )
	{
		setLightLv( level );

		if( m_aniHitEfft != null )
		{
			m_aniHitEfft.enabled = false;
			m_aniHitEfft.gameObject.SetActive( false );
		}
	}

	public override void showHit( int flashTurn,cbFunc callback )
	{
		if( flashTurn <= 0 )
		{
			if( callback != null )
			{
				callback();
			}
			return;
		}

		m_callback = callback;
		// Each turn is one dark step plus one lit step, so 4 turns give 8 _doFlash calls; the base
		// _doFlash then runs the stored callback.
		m_iFlashTimes = flashTurn << 1;
		m_bFlashShow = false;
		m_iNowTimes = 0;

		if( m_aniHitEfft != null )
		{
			if( !m_aniHitEfft.gameObject.activeInHierarchy )
				m_aniHitEfft.gameObject.SetActive( true );

			m_aniHitEfft.ResetToBeginning( false );
			m_aniHitEfft.callWhenFinished = _onEfftOK;
			m_aniHitEfft.enabled = true;
		}
	}
	
	public override void showIsResult( bool bScale=true )
	{
		//do nothing...
	}
	#endregion

	#region Callback functions
	void _onEfftOK()
	{
		if( m_iFlashTimes <= 0 )
		{
			if( m_callback != null )
			{
				m_callback();
			}
			return;
		}
		
		// Flashing starts 0.1 s after the effect ends and steps every 0.15 s.
		InvokeRepeating( "_doFlash",0.1f,0.15f );
	}
	#endregion
}
