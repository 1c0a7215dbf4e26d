/*
 * Moves a drill bullet that bounces off the screen edges and spends a budget of wall hits, passing
 * from DRILL through DRILL_GOING_EXPLO to DRILL_EXPLO. setDXY resets its state and animations,
 * setCanHitTimes splits the budget into a normal part and a dying part, and _move advances it
 * every call, reflecting it at each edge. Each wall hit feeds the new state back through
 * setShootContinue and, for the player's own fort, through m_shootReqCB. Tail sprites built in
 * Awake replay recent positions as a trail, and get-effect objects are kept in a pool for reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OceanKing2;

public class OK2_Bullet_Drill : OK2_BulletHnd
{
	public delegate void shootReqFunc( int iLocationX, int iLocationY, sbyte BulletTypeID, int iStartLocationX, int iStartLocationY, int iCanHitTimes );

	public iG_UISpriteAnimation				m_aniToExplo;
	public iG_UISpriteAnimation				m_aniExplo;

	private int 				m_iHalfScrH;
	private int					m_iHalfScrW;

	private Transform			m_tfPos;
	private List<Transform>		m_vecTail;
	private List<Vector3>		m_vecTailPos;
	private List<Vector3>		m_vecTailRot;
	private List<GameObject> 	m_vecEfftPool;
	private	bool				m_isMyFort = false;


	private int					m_iCanHitTimes = 0;
	/// <summary>
	/// Largest number of hits set aside for the dying phase at the end of a drill's budget.
	/// </summary>
	private readonly int		DEF_DIE_HIT_TIMES = 5;
	private int					m_iDieHitTimes = 0;
	private readonly float		DEF_DIE_ROTATE_INTERVAL = .2f;
	
	//for explo use 
    public readonly int 			DEF_EXPLO_R = 300;


	/// <summary>
	/// Degrees that _dieRotate adds to the rotation on every tick. It is chosen in setShootContinue
	/// from the screen edge the bullet started at.
	/// </summary>
	private int					m_iDieRoteValue = 0;

	/// <summary>
	/// Number of leading tail sprites kept hidden. It grows by one each move once the normal budget
	/// is spent, so the trail shrinks from its newest end.
	/// </summary>
	private int					m_iTailStartIdx = 0;
	private string				m_szTailNamePrefix = "taileff_";

	private OceanKing2.GameDefine.BulletTypeID	m_sStu = OceanKing2.GameDefine.BulletTypeID.DRILL;
	private List<int>			m_vecBulletID;
    public List<int>			vecBulletID							{ get { return m_vecBulletID; } }
	public int					BulletIDToSend
	{
		// Takes the oldest queued ID and removes it, so each ID is handed out once. Returns -1
		// when the queue is empty.
		get 
		{ 
			if( m_vecBulletID.Count == 0 )
			{
				return -1;
			}
			else
			{
				int iBulletID = m_vecBulletID[0];
				m_vecBulletID.RemoveAt( 0 );
				return iBulletID;
			}
		}
	}

	private iG_UISpriteAnimation.cbFunc	m_cbToExploOK;
	public shootReqFunc			m_shootReqCB;
	#region Func

	void Awake()
	{
		base.Awake();
		m_vecTail = new List<Transform>();
		m_vecTailPos = new List<Vector3>();
		m_vecTailRot = new List<Vector3>();

		// Builds one hidden tail sprite for each atlas sprite whose name has the prefix, or for
		// every sprite if the prefix is empty. Each is drawn one depth below the bullet at twice
		// its pixel-perfect height.
		List<UISpriteData> spriteList = m_sptBullet.atlas.spriteList;
		for( int i = 0, iMax = spriteList.Count; i < iMax; i++ )
		{
			UISpriteData sp = spriteList[i];
			if( string.IsNullOrEmpty( m_szTailNamePrefix ) || sp.name.StartsWith( m_szTailNamePrefix ) )
			{
				GameObject go = NGUITools.AddChild( this.gameObject, true );
				UISprite spt = go.AddComponent<UISprite>();
				spt.atlas = m_sptBullet.atlas;
				go.name = sp.name;
				spt.spriteName = sp.name;
				spt.depth = m_sptBullet.depth - 1;
				spt.MakePixelPerfect();
				spt.height *= 2;
				m_vecTail.Add( go.transform );
				go.SetActive( false );
			}
		}

		GameObject goPos = NGUITools.AddChild( this.gameObject, true );
		goPos.name = "_PosTrans_";
		m_tfPos = goPos.transform;
		goPos.SetActive( false );

		m_iHalfScrH = (int)(OK2_GameData.Instance.DEF_SCREEN_HEIGHT * 0.5f);
		m_iHalfScrW = (int)(OK2_GameData.Instance.DEF_SCREEN_WIDTH * 0.5f);
		m_vecEfftPool = new List<GameObject>();
		m_vecBulletID = new List<int>();
	}

	protected override void OnEnable()
	{

	}

	public override void clear( float DespawnDelay = 0 ) 
	{
		base.clear();
		// Also stops the 60-second fallback clear and the die spin, and hides every tail sprite.
		CancelInvoke( "clear" );
		CancelInvoke( "_dieRotate" );
		StopAllCoroutines();

		for( int i = 0, iMax = m_vecTail.Count; i < iMax; i++ )
		{
			m_vecTail[i].gameObject.SetActive( false );
		}
	}

	public override void showGetEffect( int FortID ) 
	{
		GameObject goEfft = _getEfft();
		// The effect goes back to the pool after one second.
		StartCoroutine( _waitToDelEfft( goEfft ) );
	}

	public void showExplo( iG_UISpriteAnimation.cbFunc callback )
	{
		if( m_isMyFort )
		{
			OK2_GlobalResource.Instance.SndMgr.StopSoundByOrder( 3 );
			OK2_GlobalResource.Instance.SndMgr.Play ( OK2_GlobalResource.Instance.SndMgr.SE_DRILL_EXPLO, false, -1f, -1, 0f, false );
		}
		m_sptBullet.enabled = false;
		m_aniToExplo.gameObject.SetActive( false );
		m_aniExplo.callWhenFinished = callback;
		m_aniExplo.gameObject.SetActive( true );
		m_aniExplo.enabled = true;
	}

	public void setCanHitTimes( int times, iG_UISpriteAnimation.cbFunc cbToExploOK )
	{
		// Example: times 8 gives 3 normal hits and 5 dying hits. Times 3 gives -2 and 3, so the
		// bullet starts straight in the dying phase. The 60-second clear is a fallback if the
		// bullet never finishes.
		m_iCanHitTimes = times - DEF_DIE_HIT_TIMES;
		m_iDieHitTimes = ( times >= DEF_DIE_HIT_TIMES ) ? DEF_DIE_HIT_TIMES: times;
		m_cbToExploOK = cbToExploOK;

		CancelInvoke( "clear" );
		Invoke( "clear", 60f );
	}

	public void setIsMyFort( bool isMyFort )
	{
		Debug.LogError( "setCanHitTimes: isMyFort = " + isMyFort );
		m_isMyFort = isMyFort;
	}

	public override void setDXY( Vector3 v3St, float toX, float toY, Vector3 v3R )
	{
		base.setDXY( v3St, toX, toY, v3R );
		m_vecTailPos.Clear();
		m_vecTailRot.Clear();
		m_iTailStartIdx = 0;
		m_sStu = OceanKing2.GameDefine.BulletTypeID.DRILL;

		CancelInvoke( "_dieRotate" );
		m_sptBullet.enabled = true;
		m_aniToExplo.gameObject.SetActive( false );
		m_aniToExplo.ResetToBeginning( false );
		m_aniExplo.gameObject.SetActive( false );
		m_aniExplo.ResetToBeginning( false );
	}

	public void setShootContinue( int iStartX, int iStartY, int vX, int vY, sbyte stu, bool bSetDXY = false )
	{
		m_v3.x = iStartX;
		m_v3.y = iStartY;
		// Heading in degrees. Velocity (0,1) gives 0, (1,0) gives -90 and (-1,0) gives 90.
		m_v3R.z = 90.0f - Mathf.Atan2( vY, - vX ) * Mathf.Rad2Deg;
		if( bSetDXY )
		{
			setDXY( m_v3, iStartX + vX, iStartY + vY, m_v3R );
		}
		else
		{
			m_fVx = vX;
			m_fVy = vY;
		}

		// Wraps the angle into (-180, 180].
		if( m_v3R.z > 180.0f )
		{
			m_v3R.z -= 360f;
		}
		if( m_v3R.z <= -180.0f )
		{
			m_v3R.z += 360f;
		}

		switch( stu )
		{
		case (sbyte)OceanKing2.GameDefine.BulletTypeID.DRILL:
			m_bLife = true;
			m_tf.localEulerAngles = m_v3R;
			break;
			
		// Exact edge comparisons work because _move clamps the position onto the edge before
		// calling here. The spin chosen depends on which edge was hit.
		case (sbyte)OceanKing2.GameDefine.BulletTypeID.DRILL_EXPLO:
			m_bLife = false;
			if( !m_aniToExplo.gameObject.activeInHierarchy ) 
			{
				m_aniToExplo.gameObject.SetActive( true );
			}
			if( iStartX == -m_iHalfScrW )
			{
				// Example: a left-edge hit with z = 60 sets the spin to -60 degrees per tick.
				m_iDieRoteValue = (int)(( m_v3R.z == 90 )? 0.0f: ( (m_v3R.z < 90)? 0-m_v3R.z: 180-m_v3R.z ));
			}
			if( iStartX == m_iHalfScrW )
			{
				m_iDieRoteValue = (int)(( m_v3R.z == -90.0f )? 0.0f: ( (m_v3R.z > -90)? 0-m_v3R.z: -180-m_v3R.z ));
			}
			if( iStartY == m_iHalfScrH  )
			{
				m_iDieRoteValue = (int)(( m_v3R.z == 0 )? 0.0f: ( (m_v3R.z > 0)? 90-m_v3R.z: m_v3R.z + 90 ));
			}
			if( iStartY == -m_iHalfScrH )
			{
				m_iDieRoteValue = (int)(( m_v3R.z == 180 )? 0.0f: ( (m_v3R.z > 0)? 90-m_v3R.z: m_v3R.z + 90 ));
			}
			if( !IsInvoking( "_dieRotate" ) )
			{
				InvokeRepeating( "_dieRotate", 0.0f, DEF_DIE_ROTATE_INTERVAL );
			}
			break;
			
		// After 0.3 s, _toExploOK stops the bullet and reports through the explode callback.
		case (sbyte)OceanKing2.GameDefine.BulletTypeID.DRILL_GOING_EXPLO:
			m_bLife = false;
			if( !IsInvoking( "_toExploOK" ) )
			{
				Invoke( "_toExploOK", 0.3f );
			}
			break;
		}

		this.enabled = true;
	}

	#region effect

	/// <summary>
	/// The Effect GameObject.
	/// </summary>
	/// <returns>The Effect.</returns>
	private GameObject _getEfft()
	{
		GameObject goEfft;
		if( m_vecEfftPool.Count > 0 )
		{
			goEfft = m_vecEfftPool[0];
			m_vecEfftPool.RemoveAt( 0 );
		}
		else
		{
			goEfft = NGUITools.AddChild( m_tf.parent.gameObject, m_goEfft[0] );
			goEfft.layer = m_tf.gameObject.layer;
		}

		goEfft.transform.localPosition = m_tf.localPosition;
		goEfft.transform.localEulerAngles = m_tf.localEulerAngles;
		TweenAlpha twAlpha = goEfft.GetComponent<TweenAlpha>();
		twAlpha.ResetToBeginning();
		twAlpha.enabled = true;
		TweenScale twScale = goEfft.GetComponent<TweenScale>();
		twScale.ResetToBeginning();
		twScale.enabled = true;
		goEfft.SetActive( true );
		return goEfft;
	}

	private void _delEfft( GameObject goEfft )
	{
		goEfft.SetActive( false );
		m_vecEfftPool.Add( goEfft );
	}

	private IEnumerator _waitToDelEfft( GameObject goEfft )
	{
		yield return new WaitForSeconds( 1 );
		_delEfft( goEfft );
	}
	#endregion

	protected override void _move()
	{
		if( m_fVx != 0 || m_fVy != 0 )
		{
			bool bIsDie = false;
            m_v3.x +=  m_fVx * Time.deltaTime;
            m_v3.y +=  m_fVy * Time.deltaTime;
			
			if( m_v3R.z > 180.0f )
			{
				m_v3R.z -= 360f;
			}
			if( m_v3R.z <= -180.0f )
			{
				m_v3R.z += 360f;
			}

			// At each edge the position is clamped and that velocity component is flipped. While
			// the bullet is alive its rotation is mirrored: side walls negate z, and top and
			// bottom walls use 180 - z.
			if( m_v3.x < -m_iHalfScrW && m_fVx < 0 )
			{
				m_v3.x = -m_iHalfScrW;
				m_fVx *= -1;
				if( m_bLife )
				{
					m_v3R.z = -m_v3R.z;
				}
				bIsDie = true;
			}
			if( m_v3.x > m_iHalfScrW && m_fVx > 0 )
			{
				m_v3.x = m_iHalfScrW;
				m_fVx *= -1;
				if( m_bLife )
				{
					m_v3R.z = -m_v3R.z;
				}
				bIsDie = true;
			}
			if( m_v3.y > m_iHalfScrH && m_fVy > 0 )
			{
				m_v3.y = m_iHalfScrH;
				m_fVy *= -1;
				if( m_bLife )
				{
					m_v3R.z = 180f - m_v3R.z;
				}
				bIsDie = true;
			}
			if( m_v3.y < -m_iHalfScrH && m_fVy < 0 )
			{
				m_v3.y = -m_iHalfScrH;
				m_fVy *= -1;
				if( m_bLife )
				{
					m_v3R.z = 180f - m_v3R.z;
				}
				bIsDie = true;
			}

			m_tf.localPosition = m_v3;

			if( bIsDie )
			{
				if( m_isMyFort )
				{
					OK2_GlobalResource.Instance.SndMgr.Play ( OK2_GlobalResource.Instance.SndMgr.SE_DRILL_HIT_WALL, false, -1f, -1, 0f, false );
				}
				// iValue is the number of hits left that is reported. With 3 normal and 5 dying
				// hits, the hits report 7, 6, then 5 (now GOING_EXPLO). After that they report 4
				// down to 0, and 0 switches to DRILL_EXPLO. A negative value sends nothing and
				// does not continue.
				int iValue = 0;
				if( m_iCanHitTimes > 0 )
				{
					m_iCanHitTimes--;
					if( m_iCanHitTimes <= 0 )
					{
						if( m_isMyFort )
						{
							OK2_GlobalResource.Instance.SndMgr.StopSoundByOrder( 3 );
							OK2_GlobalResource.Instance.SndMgr.Play ( OK2_GlobalResource.Instance.SndMgr.SE_DRILL_GOING_EXPLO, false, -1f, 3, 0f, true );
						}
						m_sStu = OceanKing2.GameDefine.BulletTypeID.DRILL_GOING_EXPLO;
						iValue = DEF_DIE_HIT_TIMES;
					}
					else
					{
						m_sStu = OceanKing2.GameDefine.BulletTypeID.DRILL;
						iValue = m_iCanHitTimes + DEF_DIE_HIT_TIMES;
					}
				}
				else
				{
					m_iDieHitTimes--;
					iValue = m_iDieHitTimes;
					if( m_iDieHitTimes == 0 )
					{
						m_sStu = OceanKing2.GameDefine.BulletTypeID.DRILL_EXPLO;
					}
					else if( m_iDieHitTimes > 0 )
					{
						m_sStu = OceanKing2.GameDefine.BulletTypeID.DRILL_GOING_EXPLO;
					}
				}
				if( iValue >= 0 )
				{
					// Send Req
					if( m_isMyFort && null != m_shootReqCB )
					{
						// BulletVx and BulletVy go in as the velocity, and the clamped edge point
						// as the start.
						m_shootReqCB( BulletVx, BulletVy, (sbyte)m_sStu, (int)m_v3.x, (int)m_v3.y, iValue );
					}
					setShootContinue( (int)m_v3.x, (int)m_v3.y, BulletVx, BulletVy, (sbyte)m_sStu );
				}
			}

			// Keeps at most one history entry per tail sprite, dropping the oldest first.
			if( m_vecTailPos.Count >= m_vecTail.Count )
			{
				m_vecTailPos.RemoveAt( 0 );
				m_vecTailRot.RemoveAt( 0 );
			}
			// New history is recorded only while normal hits remain. After that the start index
			// moves forward so the trail fades out.
			if( m_iCanHitTimes > 0 )
			{
				m_vecTailPos.Add( m_v3 );
				m_vecTailRot.Add( m_v3R );
			}
			else
			{
				m_iTailStartIdx++;
			}

			int iTailCount = m_vecTail.Count;
			if( m_iTailStartIdx < iTailCount )
			{
				// The newest entry goes to the first visible sprite, so the trail runs back in
				// time along the list.
				int iTmpIdx = m_vecTailPos.Count - 1;
				for( int i = 0; i < iTailCount; i++ )
				{
					if( i < m_vecTailPos.Count && iTmpIdx >= 0 )
					{
						Transform tfTmp = m_vecTail[i];
						if( i >= m_iTailStartIdx )
						{
							// Moving a tail sprite under the bullet's parent keeps it at its
							// recorded spot instead of following the bullet.
							if( tfTmp.parent != m_tf.parent )
							{
								tfTmp.parent = m_tf.parent;
							}
							tfTmp.localPosition = m_vecTailPos[iTmpIdx];
							tfTmp.localEulerAngles = m_vecTailRot[iTmpIdx];
							tfTmp.gameObject.SetActive( true );
							iTmpIdx--;
						}
						else
						{
							tfTmp.gameObject.SetActive( false );
						}
					}
					else
					{
						m_vecTail[i].gameObject.SetActive( false );
					}
				}
			}
			else if( m_iTailStartIdx == iTailCount )
			{
				// Past this point nothing changes, since the sprites before it were hidden by the
				// loop above.
				m_vecTail[ iTailCount - 1 ].gameObject.SetActive( false );
			}
		}
	}

	#endregion

	private void _dieRotate()
	{
		// Reads the current angle back each tick, so the spin keeps adding up.
		m_v3R = m_tf.localEulerAngles;
		m_v3R.z += m_iDieRoteValue;
		m_tf.localEulerAngles = m_v3R;
	}
	
	private void _toExploOK()
	{
		CancelInvoke( "_dieRotate" );
		// With zero velocity, _move leaves the bullet where it is.
		m_fVx = m_fVy = 0;
		if( null != m_cbToExploOK )
		{
			m_cbToExploOK();
		}
	}

}
