/*
 * Shows one god ball with a count badge. setTimes lights the ball and shows the number sprite for
 * counts 1 to 3, optionally popping it with a scale tween. clearTimes darkens the ball and blanks
 * the number. m_RecTimes holds the displayed count, which ReadTimes returns so callers can compare
 * it with the shared game data. While flashing is on, Update blinks both sprites by frame count.
 */
using UnityEngine;

public class FS_GodBarSingleBallCtrl : MonoBehaviour {

    const float small_scale_size = 0.2f;
    const float scale_speed = 0.5f;
    public int m_GodBallTypeID;
    public UISprite m_Sprite_Ball;
    public UISprite m_Sprite_Times;
    public TweenScale twScale_Times;

    int m_RecTimes;
    /// <summary>
    /// Eight entries in each table, indexed by m_GodBallTypeID, so that ID must be 0 to 7.
    /// </summary>
    string[] strLightSpriteName = new string[] { "GodBall_01_Dog", "GodBall_02_Crane", "GodBall_03_Phoenix", "GodBall_04_Kirin"
    , "GodBall_05_Child", "GodBall_06_Man", "GodBall_07_Woman", "GodBall_08_Taigong"};
    string[] strDarkSpriteName = new string[] { "GodBall_01_Dark_Dog", "GodBall_02_Dark_Crane", "GodBall_03_Dark_Phoenix", "GodBall_04_Dark_Kirin"
    , "GodBall_05_Dark_Child", "GodBall_06_Dark_Man", "GodBall_07_Dark_Woman", "GodBall_08_Dark_Taigong"};
    /// <summary>
    /// Indexed by the count. Entry 0 is never read, because a count of 0 sets the number sprite to
    /// null instead.
    /// </summary>
    string[] strTimesSpriteName = new string[] { string.Empty, "SNum_01", "SNum_02", "SNum_03" };

    bool bFlashFlag;
    int m_FlashCnt;

	// Use this for initialization
	void Awake ()
    {
        m_RecTimes = 0;

        bFlashFlag = false;
        m_FlashCnt = 0;
	}

    void Start()
    {
        clearTimes();
    }
	
	// Update is called once per frame
	void Update () {

        if (bFlashFlag)
        {
            // The sprites switch on at counts 0, 60, 120… and off at 30, 90…, so each state lasts
            // 30 frames and the real speed follows the frame rate. m_FlashCnt is not reset when
            // flashing restarts, so a new flash continues from the old phase.
            if ((m_FlashCnt % 30) == 0)
            {
                if ((m_FlashCnt % 60) == 0)
                {
                    m_Sprite_Ball.enabled = true;
                    m_Sprite_Times.enabled = true;
                }
                else
                {
                    m_Sprite_Ball.enabled = false;
                    m_Sprite_Times.enabled = false;
                }
            }
            m_FlashCnt++;
        }
	}

    // 設置此球點亮次數
    public void setTimes(int nTimesValue, bool bRunScale)
	{
	    // Out-of-range counts log a warning and clear the ball, which also sets m_RecTimes to 0.
	    if (nTimesValue < 0 || nTimesValue > 3) {
            Debug.LogWarning("nTimesValue Error !!! " + nTimesValue);
            clearTimes();
            return;
        }

        m_Sprite_Ball.spriteName = strLightSpriteName[m_GodBallTypeID];
	    m_RecTimes = nTimesValue;
	    // A count of 0 keeps the ball lit but shows no number, unlike clearTimes, which also
	    // darkens the ball.
	    if (m_RecTimes == 0) {
	        m_Sprite_Times.spriteName = null;
	    }
	    else {

	        m_Sprite_Times.spriteName = strTimesSpriteName[m_RecTimes];

	        if (bRunScale) {
	            RunScale();
	        }
	    }
	}

    // 數字清除,球變暗
    public void clearTimes()
    {
        m_Sprite_Ball.spriteName = strDarkSpriteName[m_GodBallTypeID];
        m_Sprite_Times.spriteName = null;
        m_RecTimes = 0;
    }

    // 讀取目前記錄次數，由於有時序問題，待球變化完成後，才進行實際數字增減。因此服務端次數與程式端次數不符\
    // 所以中間需要有紀錄並讀取出來的函數來協調使用。
    public int ReadTimes()
	{
	    return m_RecTimes;
	}

    // 數字有增減的話，數字會以特效的方式進行
    public void RunScale()
    {
        // The tween is looked up or added on first use, so the inspector field may be left empty.
        if (twScale_Times == null) {
            Component t1 = gameObject.GetComponent("TweenScale");
            if (t1 == null) { twScale_Times = gameObject.AddComponent<TweenScale>(); }
            else { twScale_Times = (TweenScale)t1; }
        }

        Vector3 scale_value;
        scale_value.x = small_scale_size;
        scale_value.y = small_scale_size;
        scale_value.z = 1;

        // Setting value to the small scale at once shrinks the number before the first tween tick.
        // It then grows linearly from 0.2 to full size over scale_speed (0.5 s), with z kept at 1.
        twScale_Times.value = scale_value;
        twScale_Times.method = UITweener.Method.Linear;
        twScale_Times.style = UITweener.Style.Once;
        twScale_Times.duration = scale_speed;
        twScale_Times.from = scale_value;
        scale_value.x = 1;
        scale_value.y = 1;
        twScale_Times.ResetToBeginning();
        twScale_Times.to = scale_value;
        twScale_Times.enabled = true;
    }

    // 球類閃爍設置
    public void setFlashState(bool bFlag)
    {
        bFlashFlag = bFlag;
        if (bFlag == false)
        {
            m_Sprite_Ball.enabled = true;
            m_Sprite_Times.enabled = true;
        }
    }

    // 直接秀出某個次數
    public void DirectShowTimes(int nTimesValue)
    {
        // Unlike setTimes, a zero count here goes through clearTimes and darkens the ball, and no
        // scale effect runs.
        if (nTimesValue <= 0 || nTimesValue > 3)
        {
            clearTimes();
            return;
        }
        
        m_Sprite_Ball.spriteName = strLightSpriteName[m_GodBallTypeID];
        m_RecTimes = nTimesValue;
        if (m_RecTimes == 0)
        {
            m_Sprite_Times.spriteName = null;
        }
        else
        {
            m_Sprite_Times.spriteName = strTimesSpriteName[m_RecTimes];
        }
    }
}
