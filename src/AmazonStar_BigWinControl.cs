/*
 * Shows the big-win celebration for one win. StartEffect, run as a coroutine, picks a rank text
 * and a looping sound from the odds, then starts the root text's TweenScale. WaitScaleEffect1End
 * waits out that tween and starts the number roll toward the stored win. When the roll finishes,
 * the NumberAnimation calls NumberRunFin, and CheckIfAllEffectRunFin passes the stored scatter
 * flag to bwCallBack_WhenBigWinEffectRunEnd. HideAllEffect clears the flags, stops sound and hides
 * everything; Start also calls it, so the effect begins hidden.
 */
using UnityEngine;
using System.Collections;

public class AmazonStar_BigWinControl : MonoBehaviour {

    public AmazonStar_GameManager m_gameManager;

    public GameObject m_bigWinTextRootObj;
    public GameObject[] m_bigWinText;

    public GameObject m_GoOfNumberOfWin;
    public IG_NumberAnimation m_NumberAnimation;

    /// <summary>
    /// StartEffect sets this and HideAllEffect clears it; PlayerSoundLoop keeps replaying while it
    /// is true.
    /// </summary>
    public bool m_isBigWinShowing = false;
	public delegate void bwCallBack( bool isFromScatter );

	/// <summary>
	/// Receives the isFromScatter value of the latest StartEffect call; when null, the end of the
	/// effect is not reported.
	/// </summary>
	public bwCallBack bwCallBack_WhenBigWinEffectRunEnd = null;

    /// <summary>
    /// Completion flags read by CheckIfAllEffectRunFin; only HideAllEffect resets them.
    /// </summary>
    bool isRunNumberEffectEnd = false, isScaleEffect1End = false, isScaleEffect2End = false;

    /// <summary>
    /// StartEffect compares against only the BIG and MEGA values; any odds below 20, including
    /// below 10, get the first text.
    /// </summary>
    enum RateOfBigWin
    {
        RATE_OF_YOU_WIN = 10,
        RATE_OF_BIG_WIN = 20,
        RATE_OF_MEGA_WIN = 50
    }

    
	// Use this for initialization
	void Start ()
    {
        // Registering the finish callback here is what lets the roll's end reach NumberRunFin and
        // then the end callback.
        m_NumberAnimation.SetFinishRollingCB(NumberRunFin);
        m_NumberAnimation.SetRollingCB(NumberRunIng);

        HideAllEffect();
    }
	
	// Update is called once per frame
	void Update () {
	}

	bool bisFromScatter = false;
    int winThisTime = 0;
    public IEnumerator StartEffect( int winNumber, float odds, bool isFromScatter = false, float waitSces = 0 )
    {
        yield return new WaitForSeconds( waitSces );

        //有大獎正在秀
        m_isBigWinShowing = true;

        //設定暫存變數
        winThisTime = winNumber;

        //決定文字+音效  
        AudioClip effectSound;
        // Ranks from highest first: odds 35 fails the 50 test and passes 20, so the big-win sound
        // plays and m_bigWinText[1] shows; odds 5 falls to the else and shows m_bigWinText[0].
        if ( odds >= (float)RateOfBigWin.RATE_OF_MEGA_WIN ) { effectSound = m_gameManager.GlobalResource.SoundManager._winRank_MegaWin; m_bigWinText[2].SetActive( true ); }
        else if ( odds >= (float)RateOfBigWin.RATE_OF_BIG_WIN ) { effectSound = m_gameManager.GlobalResource.SoundManager._winRank_BigWin; m_bigWinText[1].SetActive( true ); }
        else { effectSound = m_gameManager.GlobalResource.SoundManager._winRank_YouWin; m_bigWinText[0].SetActive( true ); }
        StartCoroutine( 
            PlayerSoundLoop( effectSound ) 
        );

        // Kept in a field because the end callback fires later, from NumberRunFin.
        bisFromScatter = isFromScatter;

        m_bigWinTextRootObj.SetActive( true );
        TweenScale ts = m_bigWinTextRootObj.GetComponent<TweenScale>();
        ts.enabled = true;

        //等第一個特效結束
        StartCoroutine( WaitScaleEffect1End() );
    }

    int soundFlag;
    IEnumerator PlayerSoundLoop( AudioClip sound )
    {
        // The flag is checked only after each wait, so after HideAllEffect the loop ends at its
        // next turn without playing again.
        for (int i = 0; m_isBigWinShowing; i++ )
        {
            if (i == 0)
            {
                //第一次的話停掉之前撥的所有音樂
                m_gameManager.GlobalResource.SoundManager.StopSound();//全部停止
            }

            
                m_gameManager.GlobalResource.SoundManager.Play( sound, false, -1f );
                // Leaves one second between repeats.
                yield return new WaitForSeconds( sound.length + 1 );
        
        }
        
    }

    IEnumerator WaitScaleEffect1End()
    {
        TweenScale ts = m_bigWinTextRootObj.GetComponent<TweenScale>();
        // Uses the tween's configured duration as the delay, so changing that duration also moves
        // the start of the roll.
        yield return new WaitForSeconds( ts.duration );

        isScaleEffect1End = true;

        //開始數字特效
        m_GoOfNumberOfWin.SetActive( true );
        m_NumberAnimation.SetRollingTime( 2 );
        m_NumberAnimation.SetTargetNumber( winThisTime );
    }

    IEnumerator WaitScaleEffect2End()
    {
        TweenScale ts = m_GoOfNumberOfWin.GetComponent<TweenScale>();
        yield return new WaitForSeconds( ts.duration );

        isScaleEffect2End = true;
        CheckIfAllEffectRunFin();
    }

    public void HideAllEffect()
    {
        // Clearing this stops PlayerSoundLoop at its next check; StopSound silences what plays
        // now.
        m_isBigWinShowing = false;
        m_gameManager.GlobalResource.SoundManager.StopSound();

        isRunNumberEffectEnd = false;
        isScaleEffect1End = false;
        isScaleEffect2End = false;

        m_bigWinTextRootObj.SetActive( false );
        m_GoOfNumberOfWin.SetActive( false );

        TweenScale ts = m_bigWinTextRootObj.GetComponent<TweenScale>();
        ts.ResetToBeginning();

        m_NumberAnimation.SetTargetNumberNow( 0 );

        // StartEffect turns on one text per call, and only this loop turns them off.
        for ( int i = 0; i < m_bigWinText.Length; i++ )
        {
            m_bigWinText[i].SetActive( false );
        }
    }
    
    public void NumberRunFin()
    {
        soundFlag = 0;
        
        isRunNumberEffectEnd = true;
        CheckIfAllEffectRunFin();
    }
    
    void NumberRunIng ()
    {
    }

	public void CheckIfAllEffectRunFin()
    {        
        bool isEverythingEnd = false;

        // The roll starts only after the first scale ends, so in practice this passes once the
        // roll finishes.
        if ( isScaleEffect1End && isRunNumberEffectEnd )
        {
            isEverythingEnd = true;
        }

        if ( bwCallBack_WhenBigWinEffectRunEnd!=null && isEverythingEnd )
			bwCallBack_WhenBigWinEffectRunEnd( bisFromScatter );
    }
    
}
