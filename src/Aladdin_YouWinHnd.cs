/*
 * Shows the You Win or Big Win word and waits for its scale tween to finish. It then rolls a
 * number up to the score and reports completion to the main game manager. _init must run first,
 * because it caches both TweenScale components that the show methods attach to.
 */
using UnityEngine;

public class Aladdin_YouWinHnd : MonoBehaviour {

	// You Win
	public GameObject[] m_objWord;
	public IG_NumberAnimation m_numAniWin;
	public UILabel FontLabel;
	public UIFont[] Font;
	public bool isShow { get { return m_bShow; } }
	
	public float m_iRollingTime = 2.0f;
	
	private int m_iWin;
	private bool m_bShow;
	
	private Aladdin_GlobalResource GlobalResourceMgr = null;
	public TweenScale[] tweenscale;
	private TweenScale YouWinScale;
	private TweenScale BigWinScale;
	/// <summary>
	/// Score shared between a show call and ShowWin; a second show call before the tween ends
	/// replaces it.
	/// </summary>
	private int m_iScore;
	
	// Use this for initialization
	void Start () {
		GlobalResourceMgr = Aladdin_GlobalResource.Instance;
	}

	public void ShowYouWin(int iScore){
		m_iScore = iScore;
		m_objWord[0].gameObject.SetActive(true);
		// Clearing before adding keeps exactly one ShowWin handler, even when ShowYouWin is called
		// repeatedly.
		YouWinScale.onFinished.Clear();
		YouWinScale.onFinished.Add(new EventDelegate(ShowWin));
	}
	
	public void ShowBigWin(int iScore){
		m_iScore = iScore;
		m_objWord[1].gameObject.SetActive(true);
		BigWinScale.onFinished.Clear();
		BigWinScale.onFinished.Add(new EventDelegate(ShowWin));
	}
	
	void ShowWin() {
		m_numAniWin.gameObject.SetActive(true);
		m_numAniWin.SetTargetNumber(m_iScore);
		// When rolling ends, MainGameMgr.onShowYouWinOK is called.
		m_numAniWin.SetFinishRollingCB(GlobalResourceMgr.MainGameMgr.onShowYouWinOK);
	}
	
	public void _init(){
		YouWinScale = m_objWord[0].GetComponent<TweenScale>();
		BigWinScale = m_objWord[1].GetComponent<TweenScale>();
		m_numAniWin.SetTargetNumberNow(0);
		// Both tweens are rewound once per word object; word 0 uses the You Win tween and word 1
		// the Big Win tween.
		for(int i=0;i<m_objWord.Length;i++){
			m_objWord[i].gameObject.SetActive(false);
		 	YouWinScale.ResetToBeginning();
			YouWinScale.enabled = true;
			BigWinScale.ResetToBeginning();
			BigWinScale.enabled = true;
		}
		m_numAniWin.gameObject.SetActive(false);
	}	
}
