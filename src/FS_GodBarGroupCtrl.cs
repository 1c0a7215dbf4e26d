/*
 * Manages the bar of god balls, each showing a count from 0 to 3. The counts live in the shared
 * FongShen_GameData.m_Game_AllSamePlayTimes array. Add and Sub change that array, then push the
 * new value to the ball at the same index, so the array and m_GodBallGroup must line up index for
 * index. Other methods flash one ball at a time, redraw all counts at once, or darken a ball whose
 * recorded count is zero.
 */
using UnityEngine;

public class FS_GodBarGroupCtrl : MonoBehaviour {
    public FS_GodBarSingleBallCtrl[] m_GodBallGroup;

    public enum emFongShenGodBallID
    {
        Ball_Null = 0,
        Ball_Dog,
        Ball_Crane,
        Ball_Phoenix,
        Ball_Kirin,
        Ball_Child,
        Ball_Man,
        Ball_Woman,
        Ball_Taigong,
        Ball_Max
    }

    int nMax;

    void Awake()
    {
        // Cached for the init and flash loops. DirectShowGodBarPlayTimes loops over the shared
        // array's length instead.
        nMax = m_GodBallGroup.Length;
    }

	// Use this for initialization
	void Start () {
        initGodBar();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void HideGodBar()
    {
        gameObject.SetActive(false);
    }

    public void ShowGodBar()
    {
        gameObject.SetActive(true);
    }

    public void initGodBar()
    {
        for (int i = 0; i < nMax; i++)
        {
            m_GodBallGroup[i].clearTimes();
        }
    }

    public void AddGodBarPlayTimes(int nGodID, bool bRunScale)
    {
        // The shared count changes even if the ball rejects the new value. A count of 4 leaves the
        // ball cleared while the array keeps 4.
        FongShen_GameData.m_Game_AllSamePlayTimes[nGodID]++;
        m_GodBallGroup[nGodID].setTimes(FongShen_GameData.m_Game_AllSamePlayTimes[nGodID], bRunScale);
    }

    public void SubGodBarPlayTimes(int nGodID, bool bRunScale)
    {
        FongShen_GameData.m_Game_AllSamePlayTimes[nGodID]--;
        m_GodBallGroup[nGodID].setTimes(FongShen_GameData.m_Game_AllSamePlayTimes[nGodID], bRunScale);
    }

    public void DirectShowGodBarPlayTimes()
    {
        // m_GodBallGroup must have at least as many entries as the shared array.
        for (int i = 0; i < FongShen_GameData.m_Game_AllSamePlayTimes.Length; i++)
        {
            m_GodBallGroup[i].DirectShowTimes(FongShen_GameData.m_Game_AllSamePlayTimes[i]);
        }
    }
    
    // 設置法餘連線球中的某一類型閃爍開始。
    public void setGodBarFlashEnableOne(int nGodID)
    {
        // Turning all flashing off first leaves nGodID as the only flashing ball.
        setGodBarFlashAllDisable();
        m_GodBallGroup[nGodID].setFlashState(true);
    }

    // 停止所有類型的球閃爍
    public void setGodBarFlashAllDisable()
    {
        for (int i = 0; i < nMax; i++)
        {
            m_GodBallGroup[i].setFlashState(false);
        }
    }

    // 用來判斷，如果次數為零時，呈現空白狀態
    public void CheckGodBarClearTimes(int nGodID)
    {
        // setTimes with 0 leaves the ball lit with an empty number, so this darkens the ball once
        // its recorded count is zero.
        if (m_GodBallGroup[nGodID].ReadTimes() == 0)
        {
            m_GodBallGroup[nGodID].clearTimes();
        }
    }

}
