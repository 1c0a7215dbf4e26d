/*
 * Runs the bonus game. It maps server level numbers to a state enum, picks the matching stage
 * controller from m_bounsLvControl, and reacts to the two server replies that follow a selection.
 * A symbol click sends a select request and locks the stage. After_Recv_SunTemple then reads
 * AmazonStar_GameData.m_SunTemple, sends the settle request, starts the stage effect and hands the
 * next game state to the game manager. After_Recv_SunTempleSettle reopens selection.
 * LoadBounsLevel and PlayBGM send levels above 2 to controller index 2, while the over-level paths
 * in After_Recv_SunTemple use the last controller.
 */
using UnityEngine;

public class AmazonStar_BounsManager : MonoBehaviour 
{
    #region boGame member

    /// <summary>
    /// Values 0 to 4 equal server levels 0 to 4, so a state can be cast straight to a controller
    /// index. NONE (5) means no level has been set.
    /// </summary>
    public enum BounesGameState
    {
        BOUNES_GAME_STATE_LEVEL_1 = 0,
        BOUNES_GAME_STATE_LEVEL_2 = 1,
        BOUNES_GAME_STATE_LEVEL_3 = 2,      
        BOUNES_GAME_STATE_4 = 3,
        BOUNES_GAME_STATE_5 = 4,
        BOUNES_GAME_STATE_NONE = 5,						//Wait for Set
    }
    /// <summary>
    /// Now is the stage on screen. Next is the level most recently set from a load or a server
    /// reply. After_Recv_SunTemple treats a difference between them as a stage change.
    /// </summary>
    BounesGameState bounesGameStateNow = BounesGameState.BOUNES_GAME_STATE_NONE;
    BounesGameState bounesGameStateNext = BounesGameState.BOUNES_GAME_STATE_NONE;
    public delegate void boGameCB();
    public AmazonStar_BounsManager.boGameCB boGame_Lv1_LoadDoneCB;
    public AmazonStar_BounsManager.boGameCB boGame_Lv2_LoadDoneCB;
    public AmazonStar_BounsManager.boGameCB boGame_Lv3_LoadDoneCB;
    public AmazonStar_BounsManager.boGameCB boGame_LoadIn_CB;
    #endregion

    /// <summary>
    /// True when a selection may be sent. A select request clears it, and
    /// After_Recv_SunTempleSettle sets it again, so clicks in between only log.
    /// </summary>
    public bool isSelectSettle = true;

    public AmazonStar_BounsManager.BounesGameState m_bounesGameStateNow
    {
        get { return bounesGameStateNow; }
    }

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    //============================
    public GameObject[] m_gameObjectLevel;
    public AmazonStar_Bouns_GameControlTemplate[] m_bounsLvControl;
    public GameObject m_gObjLabelOfThisWin;
    public bool isLocal;

    public AmazonStar_GameManager m_GameManager;
    //============================ Func for X
    public void LoadBounsLevel(int level , bool needWaitTransform)
    {
        // Sets both the current and the next state to this level. The next After_Recv_SunTemple
        // therefore counts a change only when the server reports a different level.
        SetBounesGameStateIntFormat(level, true);//for Check
        
		SetBounesGameStateIntFormat(level , false);

        // Only the controller index is clamped. For example, LoadBounsLevel(4) leaves both states
        // at STATE_5 and begins controller 2.
        if (level > 2)
        {
            level = 2;
            //像遊戲結束了
        }
        
        m_bounsLvControl[level].LevelBegin(needWaitTransform);
        
        if (boGame_LoadIn_CB != null)
        {
            boGame_LoadIn_CB();
        }
    }

	/// <summary>
	/// A select is sent only when the clicked symbol's current result equals 31 and no earlier
	/// selection is waiting to settle. level indexes m_bounsLvControl directly, with no clamp.
	/// </summary>
	public void OnSymbolClick(int level , int ID)
	{
        int k = m_bounsLvControl[level].m_listOfResultNow[ID];

        if (k == 31 && isSelectSettle)
        {
            AmazonStar_Join_Send.Instance.Send_SunTempleSelect(ID);
            m_bounsLvControl[level].LockAllBtn();
            
            isSelectSettle = false;
        }
        else if (!isSelectSettle)
        {
            Debug.Log(" Not Settle!!!");
        }
        else
        {
            Debug.Log("Already Open!!!");

        }

	}

    public void LockCurrentStageButton()
    {
        // The index comes straight from the current state, so the state must be within the array's
        // bounds.
        m_bounsLvControl[(int)bounesGameStateNow].LockAllBtn();
    }

    public void UnlockCurrentStageButton()
    {
        m_bounsLvControl[(int)bounesGameStateNow].UnLockAllBtn();
    }
    //========================
    
    //============================ Func for Recv
    public void After_Recv_SunTemple()
    {
        // Runs once the sun temple reply has been stored. The reported level becomes the next
        // state, and the current state keeps its old value until the end of the method.
        int levelFromServer = AmazonStar_GameData.m_SunTemple.m_iSunTempleLevel;
        
        SetBounesGameStateIntFormat(levelFromServer, false);
        
        //Check if is bouns03 need a Else
        bool isBouns03OverLevel = false;
        // Levels above 2 count as past the three regular stages. In that case the button results
        // are not handed to a stage.
        if (levelFromServer > 2)            //5> 2
        {
            levelFromServer = 2;
            isBouns03OverLevel = true;
        }
        
        //Init UnOpenNum
        if (isBouns03OverLevel == false)
        {
            m_bounsLvControl[(int)bounesGameStateNow].m_listOfResultNext = AmazonStar_GameData.m_SunTemple.m_vecSunTempleButton;
        }

        //Check Need Change Scene or Not
        bool isNeedStageChangeEffect = false;
        // A reported level that differs from the current state means the stage changes. The settle
        // request then goes out before any effect plays.
        if (bounesGameStateNow != bounesGameStateNext)
        {
            isNeedStageChangeEffect = true;
        }

        //Settle
        AmazonStar_Join_Send.Instance.Send_SunTempleSelect_Settle();

        //Check if IsGameOver
        bool isThisLvIsTheEndOfGame = false;
        // A next game state of 0 marks this selection as the last one of the bonus game.
        if (AmazonStar_GameData.m_SunTemple.m_iNextGameState == 0)
        {
            isThisLvIsTheEndOfGame = true;
        }
        
        //Show Content   Bouns03及Bouns05 因為沒有要Show出來, 所以可以簡化流程, 直接End丟到Bouns03進行顯示
        if (bounesGameStateNow != BounesGameState.BOUNES_GAME_STATE_4)
        {
            // For levels 0 to 2, the current stage plays its effect. An over-level reply uses the
            // last controller, unless the current state is still NONE; then the manager's end
            // sequence runs directly.
            if (isBouns03OverLevel == false)
            { 
            m_bounsLvControl[(int)bounesGameStateNow].ShowEffect(isNeedStageChangeEffect,isThisLvIsTheEndOfGame, AmazonStar_GameData.m_SunTemple.m_iThisWin );
            }
            else
            {
                if (bounesGameStateNow != BounesGameState.BOUNES_GAME_STATE_NONE)
                {
                m_bounsLvControl[m_bounsLvControl.Length - 1].ShowEffect(isNeedStageChangeEffect, isThisLvIsTheEndOfGame, AmazonStar_GameData.m_SunTemple.m_iThisWin);
                }
                else
                {
                    StartCoroutine(m_GameManager.DelayAndEnd(false));
                }
            }
        }
        else
        {
            // With the current state at STATE_4, the last controller is cast to the third-stage
            // type, so it must be an AmazonStar_Bouns03_GameControl. It handles the win itself.
            AmazonStar_Bouns03_GameControl bouns03GameControl = (AmazonStar_Bouns03_GameControl)m_bounsLvControl[m_bounsLvControl.Length - 1];          //取得最後一個, 也就是Bouns03的Control
            bouns03GameControl.AfterGetLevel5FromServer(AmazonStar_GameData.m_SunTemple.m_iThisWin);
        }

        //Change
        if (isNeedStageChangeEffect)
        {
        // The current state moves to the reported level only after the effect has started with the
        // old stage. For example, at LEVEL_1 with a reported level of 1, controller 0 plays with
        // nextStage true, and then the current state becomes LEVEL_2.
        SetBounesGameStateIntFormat(AmazonStar_GameData.m_SunTemple.m_iSunTempleLevel, true);
        }

        // The next game state from the reply goes to the manager last, whatever branch ran above.
        m_GameManager.SetGameState(AmazonStar_GameData.m_SunTemple.m_iNextGameState);
    }

    public void ShowTotalWin()
    {
        // Shows the total bonus win from the last stored sun temple reply on the slot bar.
        m_GameManager.GlobalResource.SlotBar.SetWinMoneyNow(AmazonStar_GameData.m_SunTemple.m_iTotalWin);
    }

    public void After_Recv_SunTempleSettle()
    {

        isSelectSettle = true;
    }
    //==========================

    //============================
    public void SetBounesGameStateIntFormat(int level , bool isNowState)
    {
        //Mapping
        BounesGameState state = BounesGameState.BOUNES_GAME_STATE_NONE;
        
        // -1 and any value outside 0 to 4 map to NONE. isNowState chooses which of the two state
        // fields is written.
        switch(level)
        {
            case -1:
                {
                    state = BounesGameState.BOUNES_GAME_STATE_NONE;
                    break;
                }
            case 0:
                {
                    state = BounesGameState.BOUNES_GAME_STATE_LEVEL_1;
                    break;
                }
            case 1:
                {
                    state = BounesGameState.BOUNES_GAME_STATE_LEVEL_2;
                    break;
                }
            case 2:
                {
                    state = BounesGameState.BOUNES_GAME_STATE_LEVEL_3;
                    break;
                }
                case 3:
                {
                    state = BounesGameState.BOUNES_GAME_STATE_4;
                    break;
                }
                case 4:
                {
                    state = BounesGameState.BOUNES_GAME_STATE_5;
                    break;
                }

            default:
                {
                    state = BounesGameState.BOUNES_GAME_STATE_NONE;
                    break;
                }
        }

        //Set
        if (isNowState)
        {
            bounesGameStateNow = state;
        }
        else
        {
            bounesGameStateNext = state;

        }
    }

    /// <summary>
    /// Passes the total bonus win to the fade-out as a multiple of this round's total bet. For
    /// example, a win of 500 on a bet of 50 gives 10. Float division by a zero bet yields infinity
    /// or NaN rather than an exception.
    /// </summary>
    public void EndBouns()
    {
        //Call Manager
        float composedNum = ((float)AmazonStar_GameData.m_SunTemple.m_iTotalWin / (float)m_GameManager.GetTotalBetThisTime);

        StartCoroutine(m_GameManager.DelayAndFadeOutToMainGame(2.0f,composedNum));

    }
    
    /// <summary>
    /// Returns both states to NONE, resets every stage controller and hides the this-win label by
    /// setting its alpha to 0.
    /// </summary>
    public void ResetBouns()
    {
        SetBounesGameStateIntFormat(-1, true);
        SetBounesGameStateIntFormat(-1, false);

        for (int i = 0; i < m_bounsLvControl.Length; i++)
        {
            m_bounsLvControl[i].ResetStage();
        }

        m_gObjLabelOfThisWin.GetComponent<UILabel>().alpha = 0.0f;
    }

    public void CanPlaySound()
    {
        // Turns sound on for every stage. ResetStage turns it off again.
        for (int i = 0; i < m_bounsLvControl.Length; i++)
        {//Call All
            m_bounsLvControl[i].isCanPlaySound = true;
        }
    }

    public void PlayBGM()
    {
        // States above 2, including NONE, play controller 2's music.
        int trueNum = (int)bounesGameStateNow;

        if(trueNum > 2)
        {
            trueNum = 2;
        }

        m_bounsLvControl[trueNum].PlayBGM();
    }
    //===============================
}
