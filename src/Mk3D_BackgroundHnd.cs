using UnityEngine;

/// <summary>
/// Scrolls the background sideways by moving the texture's UV rect in FixedUpdate, slowly in the
/// jail scene and fast while the lights run.
/// </summary>
public class Mk3D_BackgroundHnd : MonoBehaviour
{
	public UITexture		m_textureBg;
	public float			m_fNormalSpeed	= 0.02f;
	public float			m_fFastSpeed	= 0.12f;

	float					m_fSpeed;
	float					m_fDX;
	readonly float			m_fRectW		= 0.355f;
	Rect					m_rect;

	void Awake()
	{
		if( m_textureBg == null )
			Debug.LogError( "請把背景的UITexture拖進來" );
		m_fDX		= 1 - m_fRectW;
		m_rect		= m_textureBg.uvRect;
		m_fSpeed	= m_fNormalSpeed * Time.fixedDeltaTime;
		enabled		= false;
	}

	void FixedUpdate()
	{
		m_fDX -= m_fSpeed;
		// The texture repeats, so wrapping x back into 0 to 1 shows no jump.
		if( m_fDX <= 0 )
			m_fDX++;
		m_rect.x				= m_fDX;
		m_textureBg.uvRect		= m_rect;
	}

	public void chgSpeed( bool bFast )
	{
		m_fSpeed = ( bFast ? m_fFastSpeed : m_fNormalSpeed ) * Time.fixedDeltaTime;
	}

	public void play( bool bFast )
	{
		chgSpeed( bFast );
		enabled = true;
	}

	public void Stop()
	{
		enabled = false;
	}
}
