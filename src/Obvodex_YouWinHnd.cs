/*
 * Shows the win banner with an animated count. Each show method restarts its own scale tween,
 * activates the object with one of three word objects and picks a bitmap font. It then starts a
 * coroutine that waits one second, resets the number animation to 0 and rolls it up to the stored
 * win. clear hides the banner and resets the stored win.
 */
using UnityEngine;
using System.Collections;

public class Obvodex_YouWinHnd : MonoBehaviour {
	
	public GameObject[] m_objWord;
	public IG_NumberAnimation m_numAniWin;
	public UILabel FontLabel;
	public UIFont[] Font;
	private int m_iWin;
	private bool m_bShow;
	public float m_iRollingTime = 2.0f;
	public TweenScale[] tweenscale;

	
	
	
	public bool isShow { get { return m_bShow; } }
	
	// Use this for initialization
	void Awake() {
		
		m_numAniWin.SetRollingTime( m_iRollingTime );
	}
	
	void Start() {
		// Disabling the component only stops Update. The banner object stays as it is until a show
		// method or clear changes it.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update() {
	}
	
	public void showYouWin( int winNum ) {
		
		tweenscale[0].ResetToBeginning();
		tweenscale[0].enabled = true;

		this.gameObject.SetActive(true);
		m_objWord[0].SetActive( true );
		m_objWord[1].SetActive( false );
		m_objWord[2].SetActive( false );
		
		m_iWin = winNum;
		// Font[1] is used for the you-win and big-win banners, Font[0] for the jackpot banner.
		FontLabel.bitmapFont = Font[1];
		m_bShow = true;
		
		StartCoroutine( onWordDownOK() );
	}
	
	public void showBigWin( int winNum ) {

		tweenscale[1].ResetToBeginning();
		tweenscale[1].enabled = true;

		this.gameObject.SetActive(true);
		m_objWord[0].SetActive( false );
		m_objWord[1].SetActive( true );
		m_objWord[2].SetActive( false );
		
		m_iWin = winNum;
		FontLabel.bitmapFont = Font[1];
		m_bShow = true;
		
		StartCoroutine( onWordDownOK() );
	}

	public void showJpWin( int winNum ) {
		
		tweenscale[2].ResetToBeginning();
		tweenscale[2].enabled = true;
		
		this.gameObject.SetActive(true);
		m_objWord[0].SetActive( false );
		m_objWord[1].SetActive( false );
		m_objWord[2].SetActive( true );
		
		m_iWin = winNum;
		FontLabel.bitmapFont = Font[0];
		m_bShow = true;
		
		StartCoroutine( onWordDownOK() );
	}
	
	public void clear() {
		
		// Deactivating the object also stops a pending onWordDownOK coroutine. A banner cleared
		// within its first second therefore never starts counting.
		this.gameObject.SetActive(false);
		m_objWord[0].SetActive( false );
		m_objWord[1].SetActive( false );
		this.m_numAniWin.gameObject.SetActive( false );
		
		m_iWin = 0;
		m_bShow = false;
	}
	
	IEnumerator onWordDownOK() {
		Debug.LogWarning( "----- onWordDownOK -----" );
		
		yield return new WaitForSeconds( 1.0f );
		
		// Setting 0 immediately, before the target, makes each showing count up from zero rather
		// than from the previous win.
		m_numAniWin.SetTargetNumberNow( 0 );
		m_numAniWin.SetTargetNumber( m_iWin );
		m_numAniWin.gameObject.SetActive( true );
	}
}
