/*
 * Shows one element as a frame with up to three balls, picking lit, dark or frame sprite names
 * from tables indexed by nElementID. initElementBallNumber sets how many balls are visible and
 * where they sit. ShowEnableFrame and ShowAllBallEnable switch the visuals to lit, and
 * DisableElement returns everything to the dark, empty state. The animation methods toggle the
 * UISpriteAnimation on each ball, and stopping restores the static lit ball sprite.
 */
using UnityEngine;

public class FS_ElementSingleCtrl : MonoBehaviour {

    public const int FONGSHEN_ELEMENT_MAX = 3;
    public int nElementID;
    public UISprite m_SpriteFrame;

    public UISprite[] mAry_SpriteBall;
    public UISpriteAnimation[] mAry_SpriteAnimationBall;

    int m_BallTimes;
    /// <summary>
    /// Each of these three tables holds five names, so nElementID must be 0 to 4.
    /// </summary>
    string[] strFrameSpriteName = new string[] { "Ball_Earth_Frame_01", "Ball_Fire_Frame_01", "Ball_Water_Frame_01", "Ball_Wood_Frame_01", "Ball_Gold_Frame_01" };
    string[] strBallSpriteName = new string[] { "Ball_Earth_01", "Ball_Fire_01", "Ball_Water_01", "Ball_Wood_01", "Ball_Gold_01" };
    string[] strBallDisableSpriteName = new string[] { "Ball_Dark_Earth", "Ball_Dark_Fire", "Ball_Dark_Water", "Ball_Dark_Wood", "Ball_Dark_Gold" };
    /// <summary>
    /// The row is the number of visible balls and the column is the ball slot, giving local x
    /// positions. Two balls sit at -25 and 25, and three sit at -40, 0 and 40.
    /// </summary>
    float[,] posX_ForMark = new float[,] 
    {
        {-1, -1, -1},
        {0, -1, -1},
        {-25, 25, -1},
        {-40, 0, 40},
    };

	// Use this for initialization
	void Awake () {
        // -1 marks that no ball count has been set yet; initElementBallNumber overwrites it.
        m_BallTimes = -1;
	}

    void Start()
    {
        DisableElement();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    // 關閉某一群組效果
    public void StopSingleElementAllEffect()
    {
        for (int i = 0; i < FONGSHEN_ELEMENT_MAX; i++)
        {
            mAry_SpriteAnimationBall[i].enabled = false;
            mAry_SpriteBall[i].spriteName = strBallSpriteName[nElementID];
        }
    }

    // 啟動特效，以顯示game服務端送來的五行群組
    public void StartSingleElementEffect(int nIndex)
    {
        // Stopping every ball first makes this the only animating ball in the bar.
        StopSingleElementAllEffect();
        mAry_SpriteAnimationBall[nIndex].enabled = true;
        mAry_SpriteAnimationBall[nIndex].ResetToBeginning();
        mAry_SpriteAnimationBall[nIndex].Play();
    }

    // 啟動某一行全部效果
    public void StartAllElementEffect()
    {
        for (int i = 0; i < mAry_SpriteAnimationBall.Length; i++)
        {
            mAry_SpriteAnimationBall[i].enabled = true;
            mAry_SpriteAnimationBall[i].ResetToBeginning();
            mAry_SpriteAnimationBall[i].Play();
        }
    }

    // 開啟某一個formation, 始能作用(外框框起來，會顯示時的效果，用於進入須知)
    public void ShowEnableFrame()
    {
        m_SpriteFrame.spriteName = strFrameSpriteName[nElementID];
    }

    // 點亮該行的球，呈現效果(用於進入須知)
    public void ShowAllBallEnable()
    {
        for (int i = 0; i < FONGSHEN_ELEMENT_MAX; i++)
        {
            mAry_SpriteAnimationBall[i].enabled = false;
            mAry_SpriteBall[i].spriteName = strBallSpriteName[nElementID];
        }
    }

    
    // 進入須知群組效果，決定某一行啟動幾格(以系統贈送為主)
    public void initElementBallNumber(int nTimes)
    {
        // Counts outside 0..FONGSHEN_ELEMENT_MAX are logged and ignored, and the current layout
        // stays as it is.
        if (nTimes >= 0 && nTimes <= FONGSHEN_ELEMENT_MAX)
        { }
        else { Debug.LogError("initElementBallNumber , nElementID = " + nElementID + " , Error !!!"); return; }

        m_BallTimes = nTimes;
        for (int i = 0; i < 3; i++)
        {
            mAry_SpriteBall[i].gameObject.SetActive(false);
            // Every slot is repositioned from the row for this count, then only the first nTimes
            // slots are reactivated. With nTimes = 2, slots 0 and 1 show and slot 2 stays hidden.
            mAry_SpriteBall[i].gameObject.transform.localPosition = new Vector3(posX_ForMark[m_BallTimes, i], 0, 0);
            if (m_BallTimes > i)
            {
                mAry_SpriteBall[i].gameObject.SetActive(true);
            }
        }
    }

    // 停用此元素，通常用在初始化，或進入基本遊戲時使用
    public void DisableElement()
    {
        // A count of 0 hides all balls, so the dark ball sprites set below stay out of view until
        // a later call with a positive count.
        initElementBallNumber(0);
        for (int i = 0; i < FONGSHEN_ELEMENT_MAX; i++)
        { mAry_SpriteAnimationBall[i].enabled = false; }
        m_SpriteFrame.spriteName = "Ball_Dark_Frame";

        for (int i = 0; i < FONGSHEN_ELEMENT_MAX; i++)
        {
            mAry_SpriteBall[i].spriteName = strBallDisableSpriteName[nElementID];
        }
    }
}
