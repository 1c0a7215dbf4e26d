/*
 * Plays the slot game's server side locally when no network client exists, and otherwise passes
 * commands on to the game client. Each local request is decoded by its protocol byte, checked
 * against the current play state, and answered with a serialized ack that reaches the single
 * receive callback m_delayTime ms later. SendJoinedLobbyCmp must run first, since it creates the
 * local account and sets the main state. A main spin takes the bet and may move the state into
 * free games or a bonus. Those handlers add to m_totalWin and return to main, where a settle pays
 * it out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bralefen.Common;
using UnityEngine;

namespace DraraLio
{
    internal class MGCmdSender
    {
        /// <summary>
        /// Created on first read of instance; the constructor is public, so other instances with
        /// their own state can also exist.
        /// </summary>
        static MGCmdSender m_instance = null;
        /// <summary>
        /// Delay in milliseconds that SendToClientCommand passes to the timer for every local
        /// reply.
        /// </summary>
        int m_delayTime = 100;
        /// <summary>
        /// Current play phase, an eGAME_DEFINE value; every spin and bonus handler checks it first
        /// and some of them change it.
        /// </summary>
        int m_state;
        /// <summary>
        /// Single receiver for both network and local replies; while it is null, replies are
        /// dropped.
        /// </summary>
        Action<Command> m_recvCb;
        /// <summary>
        /// One-shot test key set by a cheat request; the next main spin uses it to force a reel
        /// face and then clears it, and a free spin clears it too.
        /// </summary>
        int m_cheatKey = 0;

        /// <summary>
        /// Jackpot pools for the three tiers; each main spin grows them by 10%, 30% and 50% of its
        /// total bet.
        /// </summary>
        double[] m_jpBuf = new double[] { 1000000, 50000, 3000 };
        /// <summary>
        /// Free spins left; the free state ends when this drops to zero or below.
        /// </summary>
        int m_freeGameTimes = 0;
        int m_freeTotalCounts = 0;
        int m_bonus2Times = 0;
        /// <summary>
        /// Line bet of the last main spin (total bet / lines); free spins and all bonus wins are
        /// scaled by it.
        /// </summary>
        int m_lineBet = 0;
        /// <summary>
        /// Win not yet paid to the account: a main spin overwrites it, free spins and bonuses add
        /// to it, and a settle pays it and zeroes it.
        /// </summary>
        int m_totalWin = 0;
        /// <summary>
        /// Credits-to-cents factor, used for the jackpot amounts and the settled cent balance.
        /// </summary>
        int m_ratio = 1;
        /// <summary>
        /// Bonus2 pick held between a retry and the take that banks it.
        /// </summary>
        int m_bonus2CurSymbolWin = 0;

        /// <summary>
        /// Hit flags for the 12 bonus3 targets; the number of set flags picks the next payout
        /// level.
        /// </summary>
        bool[] m_bonus3Dart = new bool[12];
        /// <summary>
        /// Throws made in the current bonus3 round; the ninth throw (index 8) ends the round.
        /// </summary>
        int m_bonus3TurnIndex = 0;

        /// <summary>
        /// Scripted bonus1 results, consumed from the front and refilled from Config when empty, so
        /// the script repeats.
        /// </summary>
        List<int> m_bonus1FakeData = new List<int>();
        List<int> m_bonus2FakeData = new List<int>();

        /// <summary>
        /// The local account: the spins take their bet from it and the settles pay the win.
        /// </summary>
        LocalUserClient m_userClient;

        public static MGCmdSender instance
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new MGCmdSender();
                }
                return m_instance;
            }
        }

        public MGCmdSender()
        {
            m_cheatKey = 0;
        }

        /// <summary>
        /// On the local path the reply comes back later through SendToClientCommand, not during
        /// this call.
        /// </summary>
        void SendCommand(Command cmd)
        {
            // no network: the local replies stand in for the server
            if (!ClientNetwork.IsInstanceExist())
            {
                OnRecvClientCmdByLocal(cmd);
                return;
            }
            MGGameClient.Instance.SendCommand(cmd);
        }

        /// <summary>
        /// Builds a command from the protocol byte and the optional payload; if serialization
        /// throws, the error is logged and nothing is sent, and the caller is not told.
        /// </summary>
        public void SendCommand(Byte protocol, AutoFieldStrSeriable data = null)
        {
            Utility.Log(string.Format("send cmd: id({0}), data:{1}", protocol, TraceLog.toStr(data)));
            Command cmd = new Command(protocol);

            // With null data the command carries only its protocol byte.
            if (null != data)
            {
                try
                {
                    data.Serialize(cmd);
                }
                catch (System.Exception e)
                {

                    MGGameLog.Error("Exception! msg: " + e.Message);
                    return;
                }

            }
            SendCommand(cmd);
        }

        /// <summary>
        /// Network replies go to the same callback as local ones, so the client handles both the
        /// same way.
        /// </summary>
        public void OnRecvNetCommand(Command cmd)
        {
            if (null == m_recvCb) return;
            m_recvCb(cmd);
        }

        /// <summary>
        /// Replaces any earlier callback; only one listener is kept.
        /// </summary>
        public void SetOnCommandCb(Action<Command> cb)
        {
            m_recvCb = cb;
        }

        /// <summary>
        /// fake net: the reply reaches the client m_delayTime ms later through
        /// _delaySendToClientCommand, read from its start as a received command is.
        /// </summary>
        public void SendToClientCommand(Command cmd)
        {
            cmd.ResetContentPosition();
            Call.instance.AddTimeUpdate((ICallItem item) => { _delaySendToClientCommand(cmd); }, 1, m_delayTime);
        }

        /// <summary>
        /// The callback is read when the timer fires, so one set or cleared during the delay
        /// decides whether the reply is delivered.
        /// </summary>
        void _delaySendToClientCommand(Command cmd)
        {
            if (null != m_recvCb) m_recvCb(cmd);
        }

        /// <summary>
        /// Handles requests that never left the client. Types with no case get no reply at all.
        /// </summary>
        void OnRecvClientCmdByLocal(Command cmd)
        {
            // The request was just written, so its position is at the end; resetting lets the
            // handlers read the payload from the start.
            cmd.ResetContentPosition();
            MGGameLog.Log(string.Format("recv local cmd:{0}", cmd.type));
            switch (cmd.type)
            {
                case (byte)MGProtocol.ENTER_LOBBY_REQUEST:
                    _OnMainBetLevelReq(cmd);
                    break;
                case (byte)MGProtocol.JOIN_ROOM_REQUEST:
                    _OnJoinRoomReq(cmd);
                    break;
                case (byte)MGProtocol.MAIN_SPIN_REQUEST:
                    _OnMainSpinReq(cmd);
                    break;
                case (byte)MGProtocol.MAIN_SETTLE_REQUEST:
                    _OnMainSettleReq(cmd);
                    break;
                case (byte)MGProtocol.FREE_SPIN_REQUEST:
                    _OnFreeGameSpinReq(cmd);
                    break;
                case (byte)MGProtocol.BONUS3_START_REQUEST:
                    _OnBonus3StarReq(cmd);
                    break;
                case (byte)MGProtocol.BONUS3_SPIN_REQUEST:
                    _OnBonus3SpinReq(cmd);
                    break;
                case (byte)MGProtocol.BONUS1_START_REQUEST:
                    _OnBonus1StartReq(cmd);
                    break;
                case (byte)MGProtocol.BONUS1_SPIN_REQUEST:
                    _OnBonus1SpinReq(cmd);
                    break;
                case (byte)MGProtocol.BONUS2_START_REQUEST:
                    _OnBonus2StartReq(cmd);
                    break;
                case (byte)MGProtocol.BONUS2_RETRY_REQUEST:
                    _OnBonus2RetryReq(cmd);
                    break;
                case (byte)MGProtocol.BONUS2_TAKE_REQUEST:
                    _OnBonus2TakeReq(cmd);
                    break;
                case (byte)MGProtocol.GET_ODDS_LIST_REQUEST:
                    _OnOddsListReq(cmd);
                    break;
                // All five cheat protocols share one handler, which only stores the key.
                case (byte)MGProtocol.CHEAT:
                case (byte)MGProtocol.CHEAT1:
                case (byte)MGProtocol.CHEAT2:
                case (byte)MGProtocol.CHEAT3:
                case (byte)MGProtocol.CHEAT4:
                    _OnCheatReq(cmd);
                    break;
            }
        }

        /// <summary>
        /// Scores a 15-cell face over every line in Define.LINE_DEF. It counts the run of equal
        /// symbols from each line's first cell, turns runs of 3 or more into win lines, and adds
        /// lineBet * odds for symbols 1 to 8 into lineWin. It fills left and right, then returns
        /// one outcome code by priority: jackpot line, three or more bonus symbols, the three pair
        /// patterns, plain win, none.
        /// </summary>
        static int _CountLineInfo(int lineBet, List<int> reelFace,
            List<ST_WinLine> left, List<ST_WinLine> right,
            ref int lineWin)
        {
            List<ST_WinLine> victoryLine = new List<ST_WinLine>();
            // A wrong length throws before lineWin, left or right are touched, so the caller's
            // values stay as they were.
            if (reelFace.Count != 15)
            {
                throw (new System.Exception("_CountLineInfo len != 15"));
            }

            // -1 means no jackpot line; when several lines hit, the last one scanned decides the
            // tier.
            int multiLineId = -1;

            int symbol = 0;
            lineWin = 0;

            int matchCounts = 0;
            for (int lineIndex = 0; lineIndex < Define.LINE_DEF.Length; ++lineIndex)
            {
                int[] eachLine = Define.LINE_DEF[lineIndex];
                matchCounts = 0;
                symbol = reelFace[eachLine[0]];
                for (int position = 0; position < eachLine.Length; ++position)
                {
                    if (reelFace[eachLine[position]] == symbol)
                    {
                        matchCounts++;
                    }
                    else
                    {
                        break;
                    }
                }

                // Example: a line reading 4,4,4,2,4 gives matchCounts 3 and uses odds column 0;
                // 4,4,4,4,4 gives 5 and column 2.
                if (matchCounts < 3) continue;

                ST_WinLine slotLine = new ST_WinLine();
                // The odds are read for every run of three or more, paying or not, so
                // LOCAL_MAIN_ODDS needs a row for every symbol value that can form one.
                slotLine.m_odds = Local.LOCAL_MAIN_ODDS[symbol][matchCounts - 3];
                slotLine.m_index = lineIndex;

                for (int i = 0; i < matchCounts; ++i)
                {
                    slotLine.m_slotIds.Add(Define.LINE_DEF[lineIndex][i]);
                }

                bool isExist = false;
                for (int i = 0; i < victoryLine.Count; ++i)
                {
                    if (victoryLine[i].m_index == slotLine.m_index % 9)
                    {
                        if (victoryLine[i].m_slotIds.Count == 5)
                        {
                            isExist = true;
                            break;
                        }
                    }
                }

                if (isExist) continue;

                // Only symbols 1 to 8 pay and are listed; a run of any other symbol adds nothing
                // to lineWin.
                if (symbol >= 1 && symbol <= 8)
                {
                    lineWin += lineBet * slotLine.m_odds;
                    victoryLine.Add(slotLine);
                }
                else
                {
                    if (matchCounts == 5)
                    {
                        if (symbol == 0xB || symbol == 0xC || symbol == 0xA)
                        {
                            multiLineId = symbol;
                        }
                    }
                }
            }

            // The caller's lists are emptied, so they end up holding only this face's lines.
            left.Clear();
            right.Clear();
            for (int q = 0; q < victoryLine.Count; ++q)
            {
                // Indices 0 to 8 (left-to-right lines) go to left; the reversed lines 9 to 17 go
                // to right, folded mod 9 onto the line they mirror.
                if (victoryLine[q].m_index < 9)
                {
                    left.Add(victoryLine[q]);
                }
                else
                {
                    // Folds the index inside the win line object itself, which this call created.
                    victoryLine[q].m_index = victoryLine[q].m_index % 9;
                    right.Add(victoryLine[q]);
                }
            }

            // A jackpot outcome beats every other outcome, even with line wins present; lineWin
            // still holds the line total, which the caller replaces.
            if (multiLineId == 0xA)
            {
                return (int)SynevelGameProtocol.STATE3_MULTIposIONLINE;
            }
            else if (multiLineId == 0xB)
            {
                return (int)SynevelGameProtocol.STATE3_MULTI2xONLINE;
            }
            else if (multiLineId == 0xC)
            {
                return (int)SynevelGameProtocol.STATE3_MULTI3xONLINE;
            }

            // Bonus symbols are counted anywhere on the face, not along lines.
            int bonusCounts = 0;
            reelFace.ForEach(delegate (int id)
            {
                if (id == (int)SymbolId.sidBonus0)
                {
                    bonusCounts++;
                }
            });
            if (bonusCounts >= 3)
            {
                return (int)SynevelGameProtocol.STATE3_WILD;
            }

            // The pattern checks run in this order and the first one that hits decides; -1 means
            // no hit.
            if (-1 != Utility.IsHitPairPattern(10, 1, reelFace))
            {
                return (int)SynevelGameProtocol.STATE3_FREEX2;
            }

            if (-1 != Utility.IsHitPairPattern(11, 1, reelFace))
            {
                return (int)SynevelGameProtocol.STATE3_BONUS_DART;
            }

            if (-1 != Utility.IsHitPairPattern(12, 1, reelFace))
            {
                return (int)SynevelGameProtocol.STATE3_MONEY_WHEEL;
            }
            if (lineWin > 0)
            {
                return (int)SynevelGameProtocol.STATE3_WIN;
            }
            return (int)SynevelGameProtocol.STATE3_NONE;
        }

        /// <summary>
        /// For each tier and each of its bet levels: pool * percent / 10000 * m_ratio, truncated to
        /// int. Example: pool 3000 at percent 500 and ratio 1 gives 150. The percent tables must be
        /// at least as long as the level tables.
        /// </summary>
        ST_JPMoney _GetCurJpMoneyCent(double[] curJpBuf)
        {
            ST_JPMoney curJp = new ST_JPMoney();
            for (int i = 0; i < Local.JP_BET_LEVEL[0].Length; ++i)
            {
                curJp.m_pjp.Add((int)(curJpBuf[0] * Local.JP_BET_PERCENT[0][i] / 10000.0 * m_ratio));

            }

            for (int i = 0; i < Local.JP_BET_LEVEL[1].Length; ++i)
            {
                curJp.m_jp1.Add((int)(curJpBuf[1] * Local.JP_BET_PERCENT[1][i] / 10000.0 * m_ratio));
            }

            for (int i = 0; i < Local.JP_BET_LEVEL[2].Length; ++i)
            {
                curJp.m_jp2.Add((int)(curJpBuf[2] * Local.JP_BET_PERCENT[2][i] / 10000.0 * m_ratio));
            }

            return curJp;
        }

        /// <summary>
        /// percent holds the percent for the bet's level, in hundredths. totalCredit 50000 at
        /// 300 gives 1500.
        /// </summary>
        int _GetCurWinJPCredit(int totalBet, int[] betLevel, int[] levelPercent, int totalCredit)
        {
            // GetLevelIndex picks which level's percent applies to this bet.
            int percent = levelPercent[Utility.GetLevelIndex(totalBet, betLevel)];
            // The long cast keeps totalCredit * percent from overflowing int before the division.
            return (int)((long)totalCredit * percent / 10000);
        }


        /// <summary>
        /// Resets the local state to a fresh main game. The state fields are copied from the same
        /// reply object so the two cannot disagree. The game client gets the local account that
        /// holds the balance, as a server's join hands over the user's.
        /// </summary>
        public void SendJoinedLobbyCmp()
        {
            // A new account is made from localCustomMoney on every call, so any earlier local
            // balance is replaced.
            m_userClient = new LocalUserClient(MG_GameApp.instance.localCustomMoney);
            MGGameClient.Instance.OnInit(m_userClient, "IG_MagicPlus");
            Cmd_JoinedLobbyComplete JoinedLobbyComplete = new Cmd_JoinedLobbyComplete();
            JoinedLobbyComplete.m_result = 0;
            JoinedLobbyComplete.m_playState = (int)eGAME_DEFINE.GAME_PLAY_MAIN;
            // Nine bets of 1; only the first becomes m_lineBet below.
            JoinedLobbyComplete.m_recoverBet.AddRange(new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 });
            JoinedLobbyComplete.m_recoverWin = 0;
            JoinedLobbyComplete.m_mainFace.AddRange(Local.LOCAL_RECOVER_MAIN_REEL_FACE);
            JoinedLobbyComplete.m_freeFace.AddRange(Local.LOCAL_RECOVER_FREE_REEL_FACE);
            JoinedLobbyComplete.m_freeTotalCounts = 0;
            JoinedLobbyComplete.m_freeRemainedCounts = 0;
            JoinedLobbyComplete.m_bonus2Symbol = -1;
            JoinedLobbyComplete.m_bonus2Rounds = 3;
            JoinedLobbyComplete.m_bonusWin = 0;
            JoinedLobbyComplete.m_bonus3SwordPosition = new List<bool>();
            // Twelve entries, one per bonus3 target, copied into m_bonus3Dart below.
            for (int i = 0; i < 12; ++i)
            {
                JoinedLobbyComplete.m_bonus3SwordPosition.Add(false);
            }

            JoinedLobbyComplete.m_themeSetting.m_maxLineBet = 50;
            JoinedLobbyComplete.m_themeSetting.m_moneyRatio = 1;
            JoinedLobbyComplete.m_themeSetting.m_minBetForJP = 0;
            JoinedLobbyComplete.m_themeSetting.m_maxGate = 9999999;
            JoinedLobbyComplete.m_themeSetting.m_pjpBetLevel.AddRange(Local.JP_BET_LEVEL[0]);
            JoinedLobbyComplete.m_themeSetting.m_pjpPercent.AddRange(Local.JP_BET_PERCENT[0]);
            JoinedLobbyComplete.m_themeSetting.m_jp1BetLevel.AddRange(Local.JP_BET_LEVEL[1]);
            JoinedLobbyComplete.m_themeSetting.m_jp1Percent.AddRange(Local.JP_BET_PERCENT[1]);
            JoinedLobbyComplete.m_themeSetting.m_jp2BetLevel.AddRange(Local.JP_BET_LEVEL[2]);
            JoinedLobbyComplete.m_themeSetting.m_jp2Percent.AddRange(Local.JP_BET_PERCENT[2]);
            JoinedLobbyComplete.m_jpMoney = _GetCurJpMoneyCent(m_jpBuf);
            m_totalWin = JoinedLobbyComplete.m_recoverWin;
            m_state = JoinedLobbyComplete.m_playState;
            m_ratio = JoinedLobbyComplete.m_themeSetting.m_moneyRatio;
            m_freeGameTimes = JoinedLobbyComplete.m_freeRemainedCounts;
            m_freeTotalCounts = JoinedLobbyComplete.m_freeTotalCounts;
            m_bonus2Times = (int)JoinedLobbyComplete.m_bonus2Rounds;
            m_lineBet = (int)JoinedLobbyComplete.m_recoverBet[0];
            for (int i = 0; i < JoinedLobbyComplete.m_bonus3SwordPosition.Count; ++i)
            {
                m_bonus3Dart[i] = JoinedLobbyComplete.m_bonus3SwordPosition[i];
            }

            Command cmd = new Command((byte)MGProtocol.ENTER_LOBBY_COMPLETE);
            JoinedLobbyComplete.Serialize(cmd);
            SendToClientCommand(cmd);
            // Starts the periodic jackpot broadcast.
            psJob.AddJob(_BroadcastJp(), true);
        }

        /// <summary>
        /// Never finishes on its own. Each round waits waitTime(5 * 1000) and then pushes the pools
        /// as they are, so pool growth from spins shows at the next broadcast.
        /// </summary>
        IEnumerator _BroadcastJp()
        {
            while (true)
            {
                yield return new waitTime(5 * 1000);
                Cmd_BroadcastJP ack = new Cmd_BroadcastJP();
                ack.m_jpMoney = _GetCurJpMoneyCent(m_jpBuf);

                Command ackCmd = new Command((byte)MGProtocol.BROADCAST_JP);
                ack.Serialize(ackCmd);
                SendToClientCommand(ackCmd);
            }
        }

        void _OnMainBetLevelReq(Command cmd)
        {
            Cmd_MainBetLevel ack = new Cmd_MainBetLevel();
            // Fixed list of selectable bet levels, sent as the answer to ENTER_LOBBY_REQUEST.
            ack.m_betLevel.AddRange(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20, 30, 40, 50, 60 });

            Command ackCmd = new Command((byte)MGProtocol.ENTER_LOBBY_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }

        void _OnJoinRoomReq(Command reqCmd)
        {
            // The reply has no payload; the type alone answers the request.
            Command ackCmd = new Command((byte)MGProtocol.JOIN_ROOM_RESPONSE);
            SendToClientCommand(ackCmd);
        }

        /// <summary>
        /// Main spin. Throws unless the state is main. It takes the bet, grows the pools, gets a
        /// face (forced by the cheat key or random), and scores it. It then adjusts the win or
        /// state by outcome, stores the line bet, clears the cheat key, and replies.
        /// </summary>
        void _OnMainSpinReq(Command reqCmd)
        {
            if (m_state != (byte)eGAME_DEFINE.GAME_PLAY_MAIN)
            {
                throw (new System.Exception("state error:" + m_state));
            }

            Cmd_MainSpinReq req = new Cmd_MainSpinReq();
            req.Unserialize(reqCmd);
            // The bet leaves the account before the result is known; any win reaches the account
            // only at a later settle.
            m_userClient.SetMoney(m_userClient.money - req.m_totalBet, MGGameClient.Instance);
            // Integer division: a total bet of 90 on 9 lines gives 9. Zero lines throws after the
            // bet has been taken.
            int betLevel = (int)req.m_totalBet / (int)req.m_lines;

            // The pools grow before the jackpot amounts are computed, so this spin's share is in
            // them. A 90 bet adds about 9, 27 and 45.
            m_jpBuf[0] += req.m_totalBet * 0.1f;
            m_jpBuf[1] += req.m_totalBet * 0.3f;
            m_jpBuf[2] += req.m_totalBet * 0.5f;

            Cmd_MainSpinAck ack = new Cmd_MainSpinAck();
            ack.m_result = (int)SynevelGameProtocol.STATE3_NONE;
            ack.m_jpMoneyCent = _GetCurJpMoneyCent(m_jpBuf);

            // Keys 8, 9 and 10 share one face and differ only later, when a wild outcome picks the
            // bonus. Keys with no case leave the list empty, so a random face is drawn.
            switch (m_cheatKey)
            {
                case 8:
                case 9:
                case 10:
                    ack.m_resultSymbols.Clear();
                    ack.m_resultSymbols.AddRange(new int[] { 5, 1, 9, 3, 4, 5, 6, 7, 8, 9, 9, 2, 3, 4, 6 });
                    break;
                case 2:
                    ack.m_resultSymbols.Clear();
                    ack.m_resultSymbols.AddRange(new int[] { 11, 1, 2, 3, 4, 5, 6, 7, 8, 3, 1, 2, 3, 4, 6 });
                    break;
                case 3:
                    ack.m_resultSymbols.Clear();
                    ack.m_resultSymbols.AddRange(new int[] { 12, 1, 2, 3, 4, 5, 6, 7, 8, 3, 1, 2, 3, 4, 6 });
                    break;
                case 1:
                    ack.m_resultSymbols.Clear();
                    ack.m_resultSymbols.AddRange(new int[] { 4, 1, 2, 3, 4, 5, 6, 7, 8, 3, 10, 1, 3, 4, 6 });
                    break;
                case 4:
                    ack.m_resultSymbols.Clear();
                    ack.m_resultSymbols.AddRange(new int[] { 4, 1, 2, 3, 4, 10, 10, 10, 10, 10, 2, 1, 3, 4, 6 });
                    break;
                case 5:
                    ack.m_resultSymbols.Clear();
                    ack.m_resultSymbols.AddRange(new int[] { 4, 1, 2, 3, 4, 11, 11, 11, 11, 11, 10, 1, 3, 4, 6 });
                    break;
                case 6:
                    ack.m_resultSymbols.Clear();
                    ack.m_resultSymbols.AddRange(new int[] { 4, 1, 2, 3, 4, 12, 12, 12, 12, 12, 10, 1, 3, 4, 6 });
                    break;
            }

            if (ack.m_resultSymbols.Count == 0) //vs fake
            {
                // One base value is drawn per spin; each cell adds a second draw to it.
                // Convert.ToByte throws if the sum leaves 0 to 255.
                int random = (int)(Rnd.Next() * 3 + 1);
                for (int i = 0; i < 15; ++i)
                {
                    ack.m_resultSymbols.Add(Convert.ToByte((int)(Rnd.Next() * 3) + random));
                }
            }

            // betLevel serves as the line bet for the line payouts.
            ack.m_result = _CountLineInfo(betLevel, ack.m_resultSymbols,
                ack.m_winLineLeft, ack.m_winLineRight, ref ack.m_win);
            // The jackpot tiers replace the line win with the tier's share of its pool at this
            // bet, and report it in cents too.
            if (ack.m_result == (int)SynevelGameProtocol.STATE3_MULTIposIONLINE)
            {
                ack.m_win = _GetCurWinJPCredit((int)req.m_totalBet, Local.JP_BET_LEVEL[0], Local.JP_BET_PERCENT[0], (int)m_jpBuf[0]);
                ack.m_jpWinCent = m_ratio * ack.m_win;
            }
            else if (ack.m_result == (int)SynevelGameProtocol.STATE3_MULTI2xONLINE)
            {
                ack.m_win = _GetCurWinJPCredit((int)req.m_totalBet, Local.JP_BET_LEVEL[1], Local.JP_BET_PERCENT[1], (int)m_jpBuf[1]);
                ack.m_jpWinCent = m_ratio * ack.m_win;
            }
            else if (ack.m_result == (int)SynevelGameProtocol.STATE3_MULTI3xONLINE)
            {
                ack.m_win = _GetCurWinJPCredit((int)req.m_totalBet, Local.JP_BET_LEVEL[2], Local.JP_BET_PERCENT[2], (int)m_jpBuf[2]);
                ack.m_jpWinCent = m_ratio * ack.m_win;
            }
            else if (ack.m_result == (int)SynevelGameProtocol.STATE3_FREEX2)
            {
                // Free games start; later free spin requests are answered only in this state.
                m_state = (int)eGAME_DEFINE.GAME_PLAY_FREE;
                ack.m_freeGameTimes = Local.FREE_GAME_SPIN_TIMES;
                m_freeGameTimes = Local.FREE_GAME_SPIN_TIMES;
            }
            else if (ack.m_result == (int)SynevelGameProtocol.STATE3_BONUS_DART)
            {
                // Dart and wheel outcomes add a fixed 9 and 3 line bets to any line win.
                ack.m_win += betLevel * 9;
            }
            else if (ack.m_result == (int)SynevelGameProtocol.STATE3_MONEY_WHEEL)
            {
                ack.m_win += betLevel * 3;
            }
            else if (ack.m_result == (int)SynevelGameProtocol.STATE3_WILD)
            {
                // Under a wild outcome, keys 9 and 10 turn the result into the raw codes 3 and 4,
                // which lead to bonus2 and bonus3. Any other key keeps bonus1. This reads
                // m_cheatKey before it is cleared below.
                if (m_cheatKey == 8)
                {
                    ack.m_result = (int)SynevelGameProtocol.STATE3_WILD;
                }
                else if (m_cheatKey == 9)
                {
                    ack.m_result = 3;
                }
                else if (m_cheatKey == 10)
                {
                    ack.m_result = 4;
                }

                if (ack.m_result == (int)SynevelGameProtocol.STATE3_WILD)
                {
                    m_state = (int)eGAME_DEFINE.GAME_PLAY_BONUS1;
                }
                else if (ack.m_result == 3)
                {
                    m_state = (int)eGAME_DEFINE.GAME_PLAY_BONUS2;
                    // Bonus2 starts with three retries, which the ack reports.
                    m_bonus2Times = 3;
                    ack.m_bonusGameTimes = (uint)m_bonus2Times;
                }
                else if (ack.m_result == 4)
                {
                    m_state = (int)eGAME_DEFINE.GAME_PLAY_BONUS3;
                }
            }

            m_lineBet = (int)betLevel;
            // Clearing here, after the wild branch has read the key, makes a cheat last one spin.
            m_cheatKey = 0;
            // This spin's win replaces the held total instead of adding to it.
            m_totalWin = ack.m_win;

            Command ackCmd = new Command((byte)MGProtocol.MAIN_SPIN_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }

        /// <summary>
        /// Settle. Outside the main state the request is ignored and gets no reply. It resets
        /// bonus3 progress, pays m_totalWin into the account, zeroes it, and reports the balance in
        /// credits and cents.
        /// </summary>
        void _OnMainSettleReq(Command reqCmd)
        {
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_MAIN)
            {
                return;
            }
            for (int i = 0; i < m_bonus3Dart.Length; ++i) m_bonus3Dart[i] = false;
            m_bonus3TurnIndex = 0;
            m_userClient.SetMoney(m_userClient.money + m_totalWin, MGGameClient.Instance);
            m_totalWin = 0;
            Cmd_MainSettleAck ack = new Cmd_MainSettleAck();
            ack.m_userCentMoney = m_userClient.money * m_ratio;
            ack.m_userCredit = m_userClient.money;

            Command ackCmd = new Command((byte)MGProtocol.MAIN_SETTLE_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }

        /// <summary>
        /// Free spin. The request is ignored unless in free state. It scores a face at the stored
        /// line bet, adds the result to the running total, and counts down the remaining games.
        /// </summary>
        void _OnFreeGameSpinReq(Command reqCmd)
        {
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_FREE)
            {
                return;
            }

            Cmd_FreeSpinAck ack = new Cmd_FreeSpinAck();
            int elementWin = 0;

            int ackState = 0;
            // Repeats while the outcome is anything but none, win or extra free games. The left
            // and right lists are cleared by each scoring pass.
            do
            {
                // A key equal to the free-games outcome value forces this face; the key is cleared
                // right after, in every case.
                if (m_cheatKey == (int)SynevelGameProtocol.STATE3_FREEX2)
                {
                    ack.m_resultSymbols.Clear();
                    ack.m_resultSymbols.AddRange(new uint[] { 4, 1, 2, 3, 4, 5, 6, 7, 8, 3, 10, 1, 3, 4, 6 });
                }
                m_cheatKey = 0;

                if (ack.m_resultSymbols.Count == 0) //vs fake
                {
                    // Random cells come only from the paying symbols 1 to 8.
                    uint[] canBit = new uint[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                    for (int i = 0; i < 15; ++i)
                    {
                        ack.m_resultSymbols.Add(canBit[(int)(Rnd.Next() * canBit.Length)]);
                    }
                }

                // m_lineBet comes from the main spin that started the free games.
                ackState = _CountLineInfo((int)m_lineBet, Utility.ToIntList(ack.m_resultSymbols),
                    ack.m_winLineLeft, ack.m_winLineRight, ref elementWin);
            } while (ackState != (int)SynevelGameProtocol.STATE3_NONE &&
                ackState != (int)SynevelGameProtocol.STATE3_WIN &&
                ackState != (int)SynevelGameProtocol.STATE3_FREEX2);

            if (ackState == (int)SynevelGameProtocol.STATE3_NONE)
            {
                ack.m_result = (int)SynevelGameProtocol.STATE3_NONE;
            }
            else if (ackState == (int)SynevelGameProtocol.STATE3_WIN)
            {
                ack.m_result = (int)SynevelGameProtocol.STATE3_WIN;
            }
            else if (ackState == (int)SynevelGameProtocol.STATE3_FREEX2)
            {
                // Extra games add FREE_GAME_SPIN_TIMES before this spin's decrement.
                ack.m_result = 2; // extra free games
                m_freeGameTimes += Local.FREE_GAME_SPIN_TIMES;
            }
            // Example: with 1 game left and no retrigger, this gives 0 and the state returns to
            // main below.
            m_freeGameTimes--;
            m_totalWin += elementWin;
            // The reported win is the running total, including the win of the main spin that
            // started the free games.
            ack.m_win = m_totalWin;
            ack.m_freeGameRemainedTimes = (uint)m_freeGameTimes;
            ack.m_freePlusTimes = ack.m_result == 2 ? (uint)Local.FREE_GAME_SPIN_TIMES : (uint)0;
            if (m_freeGameTimes <= 0)
            {
                m_state = (int)eGAME_DEFINE.GAME_PLAY_MAIN;
            }

            Command ackCmd = new Command((byte)MGProtocol.FREE_SPIN_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }

        // bonus 3 work
        void _OnBonus3StarReq(Command reqCmd)
        {
            // Resets every target and the throw count, so each bonus3 round starts from the top of
            // the ladder.
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_BONUS3) throw (new System.Exception("bonus3 start req state error, state:" + m_state));
            for (int i = 0; i < m_bonus3Dart.Length; ++i) m_bonus3Dart[i] = false;
            m_bonus3TurnIndex = 0;
            Cmd_Bonus3StartAck ack = new Cmd_Bonus3StartAck();
            ack.m_result = (int)eGAME_DEFINE.GAME_RESULT_SUCCESS;
            Command ackCmd = new Command((byte)MGProtocol.BONUS3_START_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }
        void _OnBonus3SpinReq(Command reqCmd)
        {
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_BONUS3) throw (new System.Exception("bonus3 spin req state error, state:" + m_state));
            Cmd_Bonus3DartReq req = new Cmd_Bonus3DartReq();
            req.Unserialize(reqCmd);
            Cmd_Bonus3DartAck ack = new Cmd_Bonus3DartAck();
            ack.m_result = (int)eGAME_DEFINE.GAME_RESULT_SUCCESS;
            // The round ends at index 8, so throws 1 to 9 all take the win branch.
            bool hitWin = m_bonus3TurnIndex >= 9 ? false : true;
            int spinWin = 0;

            // With a table of length L, throw k brings the round's total to lineBet * 9 * odds[L -
            // k], since each throw pays only the difference from the level below.
            if (hitWin)
            {
                ack.m_result = (int)SynevelGameProtocol.STATE3_WIN;
                // The odds are read from the end of the table, moving one step further in for each
                // target already hit. It uses the count from before this throw is marked. The
                // levels are a ladder, as the client shows them: a hit pays up to its level's prize,
                // the prize of the level below already paid.
                int level = Local.LOCAL_BONUS3_ODDS.Length - 1 - Utility.Count<bool>(m_bonus3Dart, true);
                int paid = level + 1 < Local.LOCAL_BONUS3_ODDS.Length ? Local.LOCAL_BONUS3_ODDS[level + 1] : 0;
                spinWin = m_lineBet * 9 * (Local.LOCAL_BONUS3_ODDS[level] - paid);
            }
            else
            {
                ack.m_result = (int)SynevelGameProtocol.STATE3_NONE;
                spinWin = 0;
            }
            // hitIndex must be 0 to 11, or the array access throws after the payout is already
            // computed.
            m_bonus3Dart[req.m_hitIndex] = true;
            ack.m_beStop = !hitWin;
            if (m_bonus3TurnIndex >= 8)
            {
                ack.m_beStop = true;
            }
            m_totalWin += spinWin;
            ack.m_win = m_totalWin;
            // Stopping returns to main; the bonus win waits in m_totalWin for the settle.
            if (ack.m_beStop) m_state = (int)eGAME_DEFINE.GAME_PLAY_MAIN;
            m_bonus3TurnIndex++;
            Command ackCmd = new Command((byte)MGProtocol.BONUS3_SPIN_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }


        // bnous1 work
        void _OnBonus1StartReq(Command reqCmd)
        {
            // Bonus1 start only checks the state and acknowledges; results come from the spins.
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_BONUS1) throw (new System.Exception("bonus1StartReq state error, state:" + m_state));
            Cmd_Bonus1StartAck ack = new Cmd_Bonus1StartAck();
            ack.m_result = (int)eGAME_DEFINE.GAME_RESULT_SUCCESS;
            Command ackCmd = new Command((byte)MGProtocol.BONUS1_START_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }
        void _OnBonus1SpinReq(Command reqCmd)
        {
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_BONUS1) throw (new System.Exception("bonus1 spin req state error, state:" + m_state));
            Cmd_Bonus1SpinAck ack = new Cmd_Bonus1SpinAck();
            ack.m_result = (int)eGAME_DEFINE.GAME_RESULT_SUCCESS;

            int spinWin = 0;
            // Refilling on empty makes the Config script repeat from its start.
            if (m_bonus1FakeData.Count == 0)
            {
                m_bonus1FakeData.AddRange(Config.B1_SPIN_ACK_FAKE_DATA);
            }
            int bonus1Result = m_bonus1FakeData[0];
            m_bonus1FakeData.RemoveAt(0);
            // -1 in the script ends bonus1 with no win for that spin.
            if (bonus1Result == -1)
            {
                spinWin = 0;
                ack.m_type = (uint)SynevelGameProtocol.SYM_NULL;
                ack.m_beStop = true;
                m_state = (int)eGAME_DEFINE.GAME_PLAY_MAIN;
            }
            else
            {
                // The script value indexes LOCAL_BONUS1_ODDS. Example: lineBet 5 and odds 10 give
                // 5 * 9 * 10 = 450.
                spinWin = m_lineBet * 9 * Local.LOCAL_BONUS1_ODDS[bonus1Result];
                ack.m_beStop = false;
                ack.m_type = (uint)bonus1Result;
            }
            m_totalWin += spinWin;
            ack.m_win = m_totalWin;
            Command ackCmd = new Command((byte)MGProtocol.BONUS1_SPIN_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
            Utility.Log("[EX] bonus1 spinAck", ack);
        }

        void _OnBonus2StartReq(Command reqCmd)
        {
            // Resets the retries to three and drops any held pick.
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_BONUS2) throw (new System.Exception("bonus2 start req state error, state:" + m_state));

            m_bonus2Times = 3;
            m_bonus2CurSymbolWin = 0;
            Cmd_Bonus2StartAck ack = new Cmd_Bonus2StartAck();
            ack.m_result = (int)eGAME_DEFINE.GAME_RESULT_SUCCESS;
            Command ackCmd = new Command((byte)MGProtocol.BONUS2_START_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }

        void _OnBonus2RetryReq(Command reqCmd)
        {
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_BONUS2) throw (new System.Exception("bonus2 retry req state error, state:" + m_state));
            // A retry needs one left; the third retry is the last.
            if (m_bonus2Times <= 0) throw new System.Exception("bonus2 retry time error");
            m_bonus2Times--;
            if (m_bonus2Times < 0) throw new System.Exception("bonus2 play times < 0");
            int[] outResult = new int[] { 0, 1, 2, 3, 4 };
            Cmd_Bonus2SpinAck ack = new Cmd_Bonus2SpinAck();
            ack.m_result = (int)eGAME_DEFINE.GAME_RESULT_SUCCESS;

            if (m_bonus2FakeData.Count == 0)
            {
                m_bonus2FakeData.AddRange(Config.B2_SPIN_ACK_FAKE_DATA);
            }
            // The scripted value indexes LOCAL_BONUS2_ODDS and is sent as the drawn type.
            ack.m_type = m_bonus2FakeData[0];
            m_bonus2FakeData.RemoveAt(0);
            // Shows the current total plus this pick. The pick is held in m_bonus2CurSymbolWin
            // until the player takes it.
            ack.m_win = m_totalWin + m_lineBet * 9 * Local.LOCAL_BONUS2_ODDS[ack.m_type];
            ack.m_beStop = false;
            if (m_bonus2Times <= 0)
            {
                ack.m_beStop = true;
            }
            // Example: lineBet 2 and odds 5 give a pick of 90; each new retry replaces the held
            // pick instead of adding to it.
            m_bonus2CurSymbolWin = ack.m_win - m_totalWin;
            // The last draw ends the round and is counted here: the client takes it with no take
            // request, except the top symbol, whose take is only answered.
            if (ack.m_beStop)
            {
                m_state = (int)eGAME_DEFINE.GAME_PLAY_MAIN;
                m_totalWin += m_bonus2CurSymbolWin;
            }
            Command ackCmd = new Command((byte)MGProtocol.BONUS2_RETRY_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }

        void _OnBonus2TakeReq(Command reqCmd)
        {
            // The client also takes a last draw of the top symbol; that draw already ended bonus2
            // and was counted, so the take is only answered.
            bool beLastDraw = m_state == (int)eGAME_DEFINE.GAME_PLAY_MAIN && m_bonus2Times <= 0;
            if (m_state != (int)eGAME_DEFINE.GAME_PLAY_BONUS2 && !beLastDraw) throw (new System.Exception("bonus2 take req state error, state:" + m_state));
            // Only the held pick is added; earlier picks that were retried away are lost.
            if (!beLastDraw) m_totalWin += m_bonus2CurSymbolWin;
            m_state = (int)eGAME_DEFINE.GAME_PLAY_MAIN;
            Command ackCmd = new Command((byte)MGProtocol.BONUS2_TAKE_RESPONSE);
            SendToClientCommand(ackCmd);
        }

        void _OnOddsListReq(Command reqCmd)
        {
            // One odds row per main symbol, followed by the three bonus tables.
            Cmd_OddsListAck ack = new Cmd_OddsListAck();
            for (int i = 0; i < Local.LOCAL_MAIN_ODDS.Length; ++i)
            {
                ack.m_mainOdds.Add(new ST_OddsList(Local.LOCAL_MAIN_ODDS[i]));
            }
            ack.m_bonus1Odds.AddRange(Local.LOCAL_BONUS1_ODDS);
            ack.m_bonus2Odds.AddRange(Local.LOCAL_BONUS2_ODDS);
            ack.m_bonus3Odds.AddRange(Local.LOCAL_BONUS3_ODDS);
            // The bonus lists are sent in the reverse of the local tables' order.
            ack.m_bonus1Odds.Reverse();
            ack.m_bonus2Odds.Reverse();
            ack.m_bonus3Odds.Reverse();
            Command ackCmd = new Command((byte)MGProtocol.GET_ODDS_LIST_RESPONSE);
            ack.Serialize(ackCmd);
            SendToClientCommand(ackCmd);
        }

        /// <summary>
        /// Reads one Int32 from the start of the payload (the position was reset on receipt) and
        /// keeps it for the next spin. No reply is sent.
        /// </summary>
        void _OnCheatReq(Command reqCmd)
        {
            int cheatKey = reqCmd.ReadInt32();
            m_cheatKey = cheatKey;
        }
    }
}
