using UnityEngine;

/// <summary>
/// The battle scene between Wukong and the round's enemy: showFight shows the enemy and the
/// outcome for DEF_FIGHT_TIME, then calls back; fadeOut hides the scene.
/// </summary>
public class Mk3D_FightMgr : MonoBehaviour
{
	public delegate void cbFunc();

	public UIPanel				m_panelFight;
	public UISprite				m_sptEnemy;					// 敵人
	public UISprite				m_sptResult;				// 勝負
	public float				DEF_FIGHT_TIME		= 3.0f;

	cbFunc						m_callback;

	void Awake()
	{
		if( m_panelFight == null || m_sptEnemy == null || m_sptResult == null )
			Debug.LogError( "請把戰鬥的UIPanel及敵人,勝負的UISprite拖進來" );
	}

	void Start()
	{
		enabled = false;
		m_panelFight.gameObject.SetActive( false );
	}

	/// <summary>
	/// enemyID 1 god, 2 dragon, 3 princess, 4 spider; the random seed keeps every client's
	/// battle the same, so it picks the fight's pose.
	/// </summary>
	public void showFight( int enemyID, int iRandom, bool bMonkeyWin, cbFunc callback = null )
	{
		m_callback				= callback;
		m_sptEnemy.spriteName	= "FightEnemy_" + enemyID + "_" + ( iRandom % 3 );
		m_sptResult.spriteName	= bMonkeyWin ? "FightWin" : "FightLose";
		m_panelFight.alpha		= 1.0f;
		m_panelFight.gameObject.SetActive( true );
		Invoke( "_onFightOK", DEF_FIGHT_TIME );
	}

	public void fadeOut( cbFunc callback = null )
	{
		CancelInvoke( "_onFightOK" );
		m_panelFight.gameObject.SetActive( false );
		if( callback != null )
			callback();
	}

	void _onFightOK()
	{
		if( m_callback != null )
			m_callback();
	}
}
