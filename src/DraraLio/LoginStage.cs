/*
 * Runs login as a chain of request and response commands: lobby complete, odds list, bet levels
 * and join room. Each response is checked against m_state before the next request is sent. Every
 * reply is parsed into a shared command object on MG_GameApp for the other stages to read. The
 * join-room reply resets the stage panels and seeds faces, bet, jackpots and bonus odds. It then
 * switches the state machine to the stage matching the server's play state, which resumes an
 * interrupted free or bonus game.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Bralefen.Common;
using lannelio;

namespace DraraLio
{
    public class LoginStage : MonoBehaviour, BaseStage
    {
        /// <summary>
        /// The states advance in the order lobby, odds, bet levels, then room. Note that bet levels
        /// arrive before the room even though the constants are numbered otherwise.
        /// </summary>
        const int STATE_NONE = 0;
        const int STATE_WAIT_JOINED_LOBBY_CMD = 1;
        const int STATE_WAIT_JOINED_ROOM_CMD = 2;
        const int STATE_WAIT_ODDS_LIST_CMD = 3;
        const int STATE_WAIT_LEVEL_BET_CMD = 4;
        const int STATE_LOGINED = 5;

        /// <summary>
        /// These identifiers are passed to ClientNetwork when the game client is registered.
        /// </summary>
        const int PUBLISHER_ID = 3202;
        const string GAME_CODE = "IG_MagicPlus";

        int m_state;

        public void StartStage()
        {
            Utility.Log("LoginStage start");
            m_state = STATE_NONE;
            // no network: the local server answers the join
            if (!ClientNetwork.IsInstanceExist())
            {
                // The state is set before the send, so a reply delivered during the call still
                // passes the lobby check.
                m_state = STATE_WAIT_JOINED_LOBBY_CMD;
                MGCmdSender.instance.SendJoinedLobbyCmp();
                return;
            }
            ClientNetwork.Instance.RegistGameClient(MGGameClient.Instance, PUBLISHER_ID, GAME_CODE);
            m_state = STATE_WAIT_JOINED_LOBBY_CMD;
        }

        public void EndStage()
        {
        }

        public void UpdateStage()
        {
        }

        /// <summary>
        /// A response that arrives in any state other than the one expected throws, which stops
        /// login rather than continuing on partial data.
        /// </summary>
        public void OnCommand(Command cmd)
        {
            switch (cmd.type)
            {
                case (byte)MGProtocol.ENTER_LOBBY_COMPLETE:
                    if (m_state != STATE_WAIT_JOINED_LOBBY_CMD)
                    {
                        throw new System.Exception("recv joined lobby ack, but state error. state:" + m_state);
                    }

                    Cmd_JoinedLobbyComplete ackCmp = new Cmd_JoinedLobbyComplete();
                    ackCmp.Unserialize(cmd);
                    Utility.Log("recv cmd: joinedLobbyCmp", ackCmp);
                    MG_GameApp.instance.m_cmdJoinLobbyComplete = ackCmp;
                    m_state = STATE_WAIT_ODDS_LIST_CMD;
                    MGCmdSender.instance.SendCommand((byte)MGProtocol.GET_ODDS_LIST_REQUEST);
                    break;
                case (byte)MGProtocol.GET_ODDS_LIST_RESPONSE:
                    if (m_state != STATE_WAIT_ODDS_LIST_CMD)
                    {
                        throw new System.Exception("recv odds list ack, but state error. state:" + m_state);
                    }
                    Cmd_OddsListAck oddsCmp = new Cmd_OddsListAck();
                    oddsCmp.Unserialize(cmd);
                    MG_GameApp.instance.m_cmdOddsListAck = oddsCmp;
                    Utility.Log("recv cmd: odds list ack", oddsCmp);
                    // The three bonus odds lists are reversed in place after being stored.
                    // m_cmdOddsListAck and the bonus stages therefore both see the reversed order.
                    oddsCmp.m_bonus1Odds.Reverse();
                    oddsCmp.m_bonus2Odds.Reverse();
                    oddsCmp.m_bonus3Odds.Reverse();
                    m_state = STATE_WAIT_LEVEL_BET_CMD;
                    // The ENTER_LOBBY request is what returns the bet-level list, handled below as
                    // ENTER_LOBBY_RESPONSE.
                    MGCmdSender.instance.SendCommand((byte)MGProtocol.ENTER_LOBBY_REQUEST);
                    break;
                case (byte)MGProtocol.ENTER_LOBBY_RESPONSE:
                    if (m_state != STATE_WAIT_LEVEL_BET_CMD)
                    {
                        throw new System.Exception("recv odds list ack, but state error. state:" + m_state);
                    }
                    Cmd_MainBetLevel levelCmp = new Cmd_MainBetLevel();
                    levelCmp.Unserialize(cmd);
                    MG_GameApp.instance.m_cmdMainBetLevelAck = levelCmp;
                    Utility.Log("recv cmd: main bet listack", levelCmp);
                    m_state = STATE_WAIT_JOINED_ROOM_CMD;
                    MGCmdSender.instance.SendCommand((byte)MGProtocol.JOIN_ROOM_REQUEST);
                    break;
                case (byte)MGProtocol.JOIN_ROOM_RESPONSE:
                    if (m_state != STATE_WAIT_JOINED_ROOM_CMD)
                    {
                        throw new System.Exception("recv joined room ack, but state error. state:" + m_state);
                    }
                    Utility.Log("recv cmd: joinedRoomAck");

                    // Hides the bonus panels, win banner, jackpot wins and transition stage so
                    // that the chosen stage opens on a blank screen.
                    MG_GameApp.instance.bonus1Stage.m_srcPanel.SetActive(false);
                    MG_GameApp.instance.bonus2Stage.m_srcPanel.SetActive(false);
                    MG_GameApp.instance.bonus3Stage.m_srcPanel.SetActive(false);
                    MG_GameApp.instance.mainGameStage.m_youWin.gameObject.SetActive(false);
                    foreach (var jpob in MG_GameApp.instance.mainGameStage.jpWin)
                    {
                        jpob.gameObject.SetActive(false);
                    }
                    MG_GameApp.instance.mainGameStage.m_transStage.gameObject.SetActive(false);
                    MG_GameApp.instance.mainGameStage.m_youWin.gameObject.SetActive(false);
                    MG_GameApp.instance.mainGameStage.m_youWin.Ready();

                    // Seeds the last main and free faces from the lobby data. The free face is
                    // converted to uint, the type the free-spin ack stores.
                    MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols = MG_GameApp.instance.m_cmdJoinLobbyComplete.m_mainFace;
                    MG_GameApp.instance.m_cmdFreeSpinAck.m_resultSymbols = Utility.Trans<int, uint>(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_freeFace);

                    MG_GameApp.instance.btnBarCtl.SetBetLevel(MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel.ToArray());
                    // Money syncing is unlocked and the display refreshed.
                    // _SetRecoverBetWinAndBtnInfo locks it again for recovered features.
                    MG_GameApp.instance.lockSyncMoney = false;
                    MG_GameApp.instance.SynncMoneyUI(true);
                    // The bet starts as the first recovered bet, falling back to the first bet
                    // level when zero or negative. In the main-game state it becomes 1 if 1 is a
                    // level, otherwise the first level. For example, levels [5,10,1] in main play
                    // give 1, while free play with a recovered bet of 10 keeps 10.
                    int curBet = MG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverBet[0];
                    if (curBet <= 0)
                    {
                        curBet = MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel[0];
                    }
                    if (MG_GameApp.instance.m_cmdJoinLobbyComplete.m_playState == (int)eGAME_DEFINE.GAME_PLAY_MAIN)
                    {
                        if (MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel.IndexOf(1) != -1)
                        {
                            curBet = 1;
                        }
                        else
                        {
                            curBet = MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel[0];
                        } 
                    }
                    MG_GameApp.instance.mainGameStage.curBetIndex = MG_GameApp.instance.m_cmdMainBetLevelAck.m_betLevel.IndexOf(curBet);
                    MG_GameApp.instance.btnBarCtl.SetBetForce(curBet);
                    // Jackpot rolling starts from the last entry of each jackpot list, converted
                    // from cents to credits, so each list needs at least one entry.
                    MG_GameApp.instance.mainGameStage.InitializeJPRolling(Utility.CentToCredit(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_jpMoney.m_pjp[MG_GameApp.instance.m_cmdJoinLobbyComplete.m_jpMoney.m_pjp.Count - 1]),
                                                                           Utility.CentToCredit(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_jpMoney.m_jp1[MG_GameApp.instance.m_cmdJoinLobbyComplete.m_jpMoney.m_jp1.Count - 1]),
                                                                           Utility.CentToCredit(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_jpMoney.m_jp2[MG_GameApp.instance.m_cmdJoinLobbyComplete.m_jpMoney.m_jp2.Count - 1]));

                    MG_GameApp.instance.bonus1Stage.oddsTable.SetOddsNumber(MG_GameApp.instance.m_cmdOddsListAck.m_bonus1Odds.ToArray());
                    MG_GameApp.instance.bonus2Stage.oddsTable.SetOddsNum(MG_GameApp.instance.m_cmdOddsListAck.m_bonus2Odds.ToArray());
                    MG_GameApp.instance.bonus3Stage.SetOdds(MG_GameApp.instance.m_cmdOddsListAck.m_bonus3Odds.ToArray());
                    switch (MG_GameApp.instance.m_cmdJoinLobbyComplete.m_playState)
                    {
                        case (int)eGAME_DEFINE.GAME_PLAY_MAIN:
                            MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.mainGameStage);
                            break;
                        case (int)eGAME_DEFINE.GAME_PLAY_FREE:
                            // FreeGameStage.StartStage reads the remaining count and face from
                            // m_cmdMainSpinAck, so the recovered values are copied there before
                            // the stage change.
                            MG_GameApp.instance.m_cmdMainSpinAck.m_freeGameTimes = (UInt32)MG_GameApp.instance.m_cmdJoinLobbyComplete.m_freeRemainedCounts;
                            MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols = (List<int>)MG_GameApp.instance.m_cmdJoinLobbyComplete.m_freeFace;
                            _SetRecoverBetWinAndBtnInfo();
                            MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.freeGameStage);
                            break;
                        case (int)eGAME_DEFINE.GAME_PLAY_BONUS1:
                            _SetRecoverBetWinAndBtnInfo();
                            MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.bonus1Stage);
                            break;
                        case (int)eGAME_DEFINE.GAME_PLAY_BONUS2:
                            _SetRecoverBetWinAndBtnInfo();
                            MG_GameApp.instance.bonus2Stage.SetUseRecover();
                            MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.bonus2Stage);
                            break;
                        case (int)eGAME_DEFINE.GAME_PLAY_BONUS3:
                            _SetRecoverBetWinAndBtnInfo();
                            MG_GameApp.instance.bonus3Stage.SetUseRecoverData();
                            MG_GameApp.instance.fsm.ChangeStage(MG_GameApp.instance.bonus3Stage);
                            break;
                    }

                    // The game is marked ready after this switch for every play state, including
                    // one that matches no case and so leaves the stage unchanged.
                    LoadingBar.SetGameReady();
                    break;
            }
        }

        /// <summary>
        /// Puts the recovered bet and win on the button bar and main stage and copies the win into
        /// m_cmdMainSpinAck.m_win. It then locks money syncing again, reversing the unlock made
        /// earlier during join-room handling.
        /// </summary>
        void _SetRecoverBetWinAndBtnInfo()
        {
            MG_GameApp.instance.btnBarCtl.SetBetForce(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverBet[0]);
            MG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverWin, true);
            MG_GameApp.instance.mainGameStage.SetRecoverBetWin(MG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverBet[0],
                            MG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverWin);
            MG_GameApp.instance.m_cmdMainSpinAck.m_win = MG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverWin;
            MG_GameApp.instance.lockSyncMoney = true;
        }
    }
}
