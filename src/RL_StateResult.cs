/*
 * Runs the payout phase after a spin as a per-frame state machine that starts when the component
 * is enabled. INIT writes the total win and starts the win chip animation. That animation's
 * callback waits, clears the win chips, then shows a big-win or normal win display. SHOW_RESULT
 * waits until RewardMgr reports completion, then rolls the win counter down while adding the
 * amount to the top bar. CHANGE_STATE picks the next target once the roll ends or there was no
 * win. A server betting message received during the phase decides between NEXT_STATE_WAIT and
 * NEXT_STATE_BETTING.
 */
using System;
using System.Collections;
using UnityEngine;

public class RL_StateResult : MonoBehaviour {

    // Change Game State.
    public enum State {
        NONE = 0,
        WAIT,
        INIT,
        SHOW_RESULT,
        CHANGE_STATE,
        WAIT_RECV_BETTING,
        NEXT_STATE_WAIT,
        NEXT_STATE_BETTING,
    }

    // filed
    [HideInInspector] public State m_sStu = State.NONE;
    [HideInInspector] public State m_sBefStu = State.NONE;
    [HideInInspector] private RL_UIMgr UIMgr;
    private RL_SoundMgr SndMgr;
    private float DEF_SHOW_RESULT_TIME = 10f;
    private bool m_bRecvBetting = false;
    /// <summary>
    /// Set only when the win roll ends or when there is no win; clear does not reset it, so _init
    /// does.
    /// </summary>
    private bool m_bCanChangeStage = false;

    // Init
    private void Start() {
        UIMgr = RL_UIMgr.Instance;
        SndMgr = UIMgr.SndMgr;

        // If the component starts enabled, OnEnable has already run before Start, so disabling
        // here triggers OnDisable, which removes that subscription and calls clear.
        this.enabled = false;
    }

    // Update
    private void Update() {
        switch (m_sStu) {
            case State.INIT:
                _init();
                break;
            case State.SHOW_RESULT:
                _showResult();
                break;
            case State.CHANGE_STATE:
                _changeState();
                break;
            case State.WAIT_RECV_BETTING:
                _waitRecvBetting();
                break;
        }
    }

    private void OnEnable() {
        iG07_Join_Recv.Instance.cbBetting += onRecv_GAME_BETTING;
        m_sStu = State.INIT;
    }

    private void OnDisable() {
        iG07_Join_Recv.Instance.cbBetting -= onRecv_GAME_BETTING;

        clear();
    }

    // clear.
    public void clear() {
        m_sBefStu = m_sStu;
        m_sStu = State.NONE;

        UIMgr.RewardMgr.clear();
        UIMgr.Result.clear();
        UIMgr.BetBarBtnMgr.unShowBetResultMsg();
        m_bRecvBetting = false;

        UIMgr.TimeOutChk.Stop();

        SndMgr.StopMusic();
    }

    ////////////////////////////////////////////////////////////////////////
    #region State Run.

    private void _init() {
        trace("### ResultState ###");

        m_sBefStu = m_sStu;
        m_sStu = State.SHOW_RESULT;
        
        m_bRecvBetting = false;
        m_bCanChangeStage = false;

        RL_GameData.m_iStartRun = DateTime.Now.Ticks;

        UIMgr.TimeOutChk.StartCD(DEF_SHOW_RESULT_TIME, -1f, "ResultState");

        // 籌碼
        UIMgr.BetBarBtnMgr.m_txtWin.text = RL_GameData.m_iTotalWin.ToString();
        UIMgr.BetBtnMgr.callWinChipAnim((int)RL_GameData.m_iBallNum, _onWinChipOK);
    }

    private void _showResult() {
        if (UIMgr.RewardMgr.m_bIsCompleted) {
            m_sBefStu = m_sStu;
            m_sStu = State.CHANGE_STATE;

            // total Win
            int winMoney = (int)RL_GameData.m_iTotalWin;
            if (winMoney > 0) {
                IG_NumberAnimation naWin = UIMgr.BetBarBtnMgr.naWin;
                if (null != naWin) {
                    // The win counter jumps to winMoney and rolls down to 0 over the same rolling
                    // time used for adding the amount to the top bar; _onWinRollingOK fires when
                    // the counter finishes.
                    naWin.SetTargetNumberNow(winMoney);
                    naWin.SetRollingTime(1);
                    naWin.SetTargetNumber(0);
                    naWin.SetFinishRollingCB(_onWinRollingOK);

                    UIMgr.TopBar.SetMoneyRollingTime(1);
                    UIMgr.TopBar.AddMoney(winMoney);
                }
            }
            else {
                m_bCanChangeStage = true;
            }
        }
    }

    private void _changeState() {
        if (m_bCanChangeStage) {
            m_sBefStu = m_sStu;

            RL_GameData.printRunTime("結算時間");

            // m_bWaitNextRound is set by onRecv_GAME_BETTING when a betting message arrives before
            // this phase reaches WAIT_RECV_BETTING; in that case the phase ends through
            // NEXT_STATE_WAIT instead of waiting for another message.
            if (!RL_GameData.m_bWaitNextRound) {
                m_sStu = State.WAIT_RECV_BETTING;
            }
            else {
                m_sStu = State.NEXT_STATE_WAIT;
            }
        }
    }

    private void _waitRecvBetting() {
        if (m_bRecvBetting) {
            m_sBefStu = m_sStu;
            m_sStu = State.NEXT_STATE_BETTING;
        }
    }

    // 收到server押注結果進行下一步.
    public void onRecv_GAME_BETTING() {
        m_bRecvBetting = true;

        // In any other state the message arrived before this phase finished, so the server gets a
        // log line and _changeState will route to NEXT_STATE_WAIT; for example, a betting message
        // during SHOW_RESULT leads there.
        if (m_sStu != State.WAIT_RECV_BETTING) {
            iG07_Join_Send.Instance.Send_Client_Log("wait for next round = true, [Result state] hasn't finish");
            RL_GameData.m_bWaitNextRound = true;
		}
    }

    private void _onChipOut() {
        UIMgr.BetBtnMgr.callWinChipAnim((int)RL_GameData.m_iBallNum, _onWinChipOK);
    }

    private void _onWinChipOK() {
        StartCoroutine(_waitToShowYouWin());
    }

    private IEnumerator _waitToShowYouWin() {
        yield return new WaitForSeconds(1f);
        UIMgr.BetBtnMgr.callCleanWinChip(null);

        yield return new WaitForSeconds(0.5f);
        int winMoney = (int)RL_GameData.m_iTotalWin;

        if (winMoney > 0) {
            SndMgr.StopMusic();
            SndMgr.Play(SndMgr.VOICE_YOU_WIN);
        }

        // The threshold scales with the theme's money ratio: with m_iMoneyRatio 5 the big-win
        // display needs 500 or more, so 499 goes to showYouWin.
        bool isBigWin = winMoney >= (100 * RL_GameData.m_ThemeSetting.m_iMoneyRatio);

        if (isBigWin) {
            UIMgr.RewardMgr.showBigWin(winMoney);
            SndMgr.Play(SndMgr.SE_BIG_WIN);
        }
        else {
            if (winMoney > 0) {
                SndMgr.Play(SndMgr.SE_YOU_WIN);
            }

            // showYouWin is called even when winMoney is 0; only the win sound above is skipped.
            UIMgr.RewardMgr.showYouWin(winMoney);
        }
    }

    private void _onWinRollingOK() {
        m_bCanChangeStage = true;
        SndMgr.Play(SndMgr.SE_TAKE);

        // Outside local mode the top bar is then set to the money held by the Roulette client's
        // user, replacing the locally added amount.
        if (!iG_cmdSender.Instance.isLocalMode) {
            UIMgr.TopBar.SetMoneyNow(Roulette.Roulette_Client.Instance.m_userClient.money);
        }
    }

    #endregion

    #region other helpermethod
    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL) {
        string message = ((bShowTime) ? DateTime.Now + " " : string.Empty) + msg;
        Debug.LogWarning(message);
        DebugConsole.Log(message, msgType);
    }
    #endregion
}
