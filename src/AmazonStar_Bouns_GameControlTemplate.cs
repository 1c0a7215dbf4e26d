/*
 * Base class for every bonus stage. It holds the link to the bonus manager, a sound switch and the
 * current and next result lists, and it declares the stage-flow methods that derived stages
 * override; methods that are not overridden only log. Its Update disables all slot buttons on
 * every frame while the component runs.
 */
using UnityEngine;
using System.Collections.Generic;


/**
 * 所有Bouns關卡都要繼承的父類別, 規範一些必備的function介面
 * 統一控制關卡的進行流程
 */

public class AmazonStar_Bouns_GameControlTemplate : MonoBehaviour {
    public AmazonStar_BounsManager m_bounsManager;
    public bool isCanPlaySound;

    /// <summary>
    /// ID of the last symbol passed to OnSymbolClick, or -1 before any click.
    /// </summary>
    public int mIndexOfSelect = -1;
    private List<int> mListOfResultNow;
    /// <summary>
    /// Indexed by symbol ID. The manager reads this list on a click and stores server button
    /// results in m_listOfResultNext.
    /// </summary>
    public List<int> m_listOfResultNow
    {
        get { return mListOfResultNow; }
        set { mListOfResultNow = value; }
    }
    private List<int> mListOfResultNext;
    public List<int> m_listOfResultNext
    {
        get { return mListOfResultNext; }
        set { mListOfResultNext = value; }
    }

    public delegate void cbFunc();

    public cbFunc m_bounsGiftFadeInFin;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        m_bounsManager.m_GameManager._setSlotBtnStu(AmazonStar_GameManager.BtnState.DISABLE_ALL);
	}

    public virtual void LevelBegin(bool needWaitTransform)
    {
        Debug.Log("Need Implement LevelBegin!!");
    }

    public virtual void LevelEnd()
    {
        Debug.Log("Need Implement LevelEnd!!");
    }
	
	public virtual void LockAllBtn()
	{
		Debug.Log("Need Implement LockAllBtn!!");
	}

	public virtual void UnLockAllBtn()
	{
		Debug.Log("Need Implement UnLockAllBtn!!");
	}
    
	public virtual void OnSymbolClick(int ID)
	{
        mIndexOfSelect = ID;
	}

    public virtual void ShowEffect(bool nextStage, bool isGameOver, int winInThisSelect)
    {
        Debug.Log("Need Implement ShowEffect!!");
    }

	public virtual void EndStage()
	{
		Debug.Log("Need Implement EndStage!!");
	}

	public virtual void GoNextStage()
	{
		Debug.Log("Need Implement GoNextStage!!");
	}

    /// <summary>
    /// Turns sound off. An override that skips the base call leaves isCanPlaySound unchanged.
    /// </summary>
    public virtual void ResetStage()
    {
        isCanPlaySound = false;
    }

    //============= SoundCtrl
    public virtual void PlayBGM()
    {
        Debug.Log("Need Implement PlayBGM!!");
    }

    public virtual void PlaySound(AudioClip sound)
    {
        // Sounds are ignored until the manager's CanPlaySound has set the switch.
        if (isCanPlaySound)
        {
            m_bounsManager.m_GameManager.GlobalResource.SoundManager.Play(sound);
        }
    }

    //=============
}
