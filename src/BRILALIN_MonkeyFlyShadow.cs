/*
 * A shadow effect that plays a start sprite sequence once and, when it finishes, switches the same
 * animation to a looping sequence. init and clear hide it and rewind it to the start sequence.
 */
using UnityEngine;

public class BRILALIN_MonkeyFlyShadow : MonoBehaviour
{

	#region Variable
	/// <summary>
	/// 悟空影子動畫
	/// </summary>
	public iG_UISpriteAnimation m_aniShadow;

	/// <summary>
	/// 開頭的圖片前綴
	/// </summary>
	public string m_szStartName;

	/// <summary>
	/// 迴圈時的圖片前綴
	/// </summary>
	public string m_szLoopName;

	#region Private 
	/// <summary>
	/// 悟空影子
	/// </summary>
	GameObject m_goShadow;
	#endregion
	#endregion

	#region MonoBehaviour functions
	void Awake()
	{
		//Shadow控制
		if( m_aniShadow == null )
		{
			Debug.LogError( "請把顯示悟空影子的iG_UISpriteAnimation拖進來" );
		}

		// The shadow object taken here is what init hides and play shows.
		m_goShadow = m_aniShadow.gameObject;
	}

	void Start()
	{
		enabled = false;
	}
	#endregion

	#region Public function
	/// <summary>
	/// 初始化
	/// </summary>
	public void init()
	{
		m_goShadow.SetActive( false );
		m_aniShadow.enabled = false;
		m_aniShadow.loop = false;
		m_aniShadow.namePrefix = m_szStartName;
		m_aniShadow.ResetToBeginning( false );
	}

	/// <summary>
	/// 清空
	/// </summary>
	public void clear()
	{
		init();
	}

	/// <summary>
	/// 開始播動畫
	/// </summary>
	public void play()
	{
		if( !m_goShadow.activeInHierarchy )
			m_goShadow.SetActive( true );

		m_aniShadow.loop = false;
		m_aniShadow.namePrefix = m_szStartName;
		m_aniShadow.ResetToBeginning( false );
		// _onStartOK is handed over as the finish callback, so the loop prefix replaces the start
		// prefix only after one full pass.
		m_aniShadow.Play( _onStartOK );
		m_aniShadow.enabled = true;
	}
	#endregion

	#region CallBack functions
	/// <summary>
	/// 開始動畫ok時執行,執行迴圈動畫
	/// </summary>
	private void _onStartOK()
	{
		// Looping stays on until init or clear rewinds to the start prefix.
		m_aniShadow.loop = true;
		m_aniShadow.namePrefix = m_szLoopName;
		m_aniShadow.ResetToBeginning( false );
		m_aniShadow.enabled = true;
	}
	#endregion
}
