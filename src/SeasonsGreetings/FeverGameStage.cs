/*
 * Runs the fever bonus round as a six-step ProcessChain. First it marks the reels already showing
 * the fever symbol as held and waits for the start button. It then spins the unheld reels again
 * and again, sending command 8 and applying each fever spin ack as it arrives, until the ack marks
 * the round as ended. After that it plays the line pattern, the symbol greeting and the win
 * display, writes the fever result into the shared main spin ack and changes back to the main game
 * stage. Each state method and delayed callback first checks that the chain is still in its own
 * state, so late timers or acks from an earlier step do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bralefen.Common;
using DG.Tweening;

namespace SeasonsGreetings
{
    public class FeverGameStage : BaseStage
    {
        /// <summary>
        /// Hold count at or above which a spin uses the 2300 ms reel stop duration, stop tween 1
        /// and the alternate wheel loop sound. For example, 11 held slots picks 2300 ms and 10
        /// picks 900 ms.
        /// </summary>
        const int FEVER_FINAL_MODE_LEN = 11;

        public FeverEnter m_feverEnter;
        public List<FeverFrame> m_feverFrame;
        public List<FeverNumber> m_feverNum;
        /// <summary>
        /// Slot indices holding the fever symbol. STATE_WAIT_ENTER_FINISH builds it from the main
        /// reel face and _OnSingleReelFinish grows it; its count chooses the final-mode and 15-slot
        /// branches. Each index also addresses m_feverFrame, m_feverNum and slotMgt.slotCtls, so
        /// those lists must line up position by position.
        /// </summary>
        public List<int> m_holdVec;
        public bool m_beFstStopFeverReel;

        bool m_beEnableStop;

        private ProcessChain m_state;

        /// <summary>
        /// Children whose names start with fv or fvNum are sorted by x then y, so list index i
        /// lines up with reel slot index i as used by m_holdVec and slotMgt.slotCtls.
        /// </summary>
        public FeverGameStage()
        {
            m_feverFrame = new List<FeverFrame>();
            GameObject feverFrameP = GameObject.Find("Panel35_FeverFrame");
            GameObject[] feverFrameGobjs = Utility.FindChildsStartWithName(feverFrameP, "fv");
            Array.Sort(feverFrameGobjs, Utility.SortGameObjectByXThenY);
            foreach (GameObject feverFrameGobj in feverFrameGobjs)
            {
                m_feverFrame.Add(new FeverFrame(feverFrameGobj));
            }

            m_feverNum = new List<FeverNumber>();
            GameObject feverNumP = GameObject.Find("Panel36_FeverNumbers");
            GameObject[] feverNumGobjs = Utility.FindChildsStartWithName(feverNumP, "fvNum");
            Array.Sort(feverNumGobjs, Utility.SortGameObjectByXThenY);
            foreach (GameObject feverNumGobj in feverNumGobjs)
            {
                m_feverNum.Add(new FeverNumber(feverNumGobj));
            }

            m_feverEnter = new FeverEnter();

            m_holdVec = new List<int>();

            m_state = new ProcessChain();

            // The array order is the state order that m_state.Next() walks, and every callback
            // compares m_state.state against these same delegates.
            Action[] actions = new Action[]{STATE_WAIT_ENTER_FINISH, //show fever num and fever frame associate with holded symbol
            STATE_WAIT_CLICK_TO_START,
            STATE_WAIT_CMD_ACK_FINISH,
            STATE_WAIT_LINE_PATTERN_FINISH,
            STATE_WAIT_SYMBOL_GREETING_END,
            STATE_WAIT_YOU_WIN_END};

            m_state.Initialize(actions);

        }

        /// <summary>
        /// True while the join-lobby recover data reports state 2, the value LoginStage uses to
        /// route into this stage. STATE_WAIT_CMD_ACK_FINISH overwrites it with -1, so it holds only
        /// until the first fever spin starts.
        /// </summary>
        private bool beRecover
        {
            get
            {
                return SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState == 2;
            }
        }

        private SlotMgt slotMgt
        {
            get
            {
                return SG_GameApp.instance.mainGameStage.m_slotMgt;
            }
        }

        public void Start()
        {
            SGGameLog.Log("FeverGameStage - Start");

            slotMgt.SetRealSpinMode(true);

            SG_GameApp.instance.btnBarCtl.SetCallback(_OnSpinBtnClick, _OnTakeBtnClick, _OnStartBtnClick, _OnInfoBtnClick, _OnHomeBtnClick,
                                                     _OnAddBtnClick, _OnSubBtnClick, _OnAutoModeChange);

            // On recovery the main reel face is rebuilt from the fever reel face, which LoginStage
            // filled from the recover data. This lets the hold scan in STATE_WAIT_ENTER_FINISH
            // find the fever symbol positions saved before reconnecting.
            if (beRecover)
            {
                SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.Clear();
                for(int i=0;i<SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace.Count;i++)
                {
                    SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.Add(Convert.ToByte(SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace[i]));
                }
                slotMgt.SetReelFace(Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_feverReelFace.ToArray()));  
                SG_GameApp.instance.btnBarCtl.SetBetForce(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curLineBet);
                SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin, true);
                SG_GameApp.instance.m_cmdMainSpinAck.m_feverSymbol = Convert.ToSByte(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_feverSymbol);

                // Total bet is the recovered line bet times 9; for example, line bet 10 gives 90.
                SG_GameApp.instance.mainGameStage.totalBet = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curLineBet * 9;
                SG_GameApp.instance.mainGameStage.totalWin = SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_curTotalWin;
            }

            m_feverEnter.Show(false);

            // Reset comes before Start so each entry into this stage runs from the first action in
            // the array.
            m_state.Reset();
            m_state.Start();
        }

        public void End()
        {
            SGGameLog.Log("FeverGameStage - End");
        }

        public void Update()
        {
            // Drives the shared slot manager, which raises the spin callbacks passed in
            // _BeginFeverSpin.
            slotMgt.Update();
        }

        /// <summary>
        /// Only command types 8 (fever spin ack) and 9 (fever settle ack) are handled; all other
        /// types are ignored here.
        /// </summary>
        public void OnCommand(Bralefen.Common.Command cmd)
        {
            switch (cmd.type)
            {
                case 8:
                    _OnFeverSpinAck(cmd);
                    break;
                case 9:
                    _OnFeverSettleAck(cmd);
                    break;
            }
        }


        #region private method
        private void _OnFeverSettleAck(Bralefen.Common.Command cmd)
        {
            SGGameLog.Log(" -- recv fever settle ack");
        }

        void _OnSpinBtnClick(int totalBet)
        {

        }

        void _OnTakeBtnClick()
        {
        }

        void _OnStopBtnClick()
        {
        }

        void _OnInfoBtnClick()
        {
        }

        void _OnHomeBtnClick()
        {
        }

        void _OnAddBtnClick()
        {
        }

        void _OnSubBtnClick()
        {
        }

        void _OnAutoModeChange(bool beAutoMode)
        {
            SG_GameApp.instance.mainGameStage.OnAutoModeChange(beAutoMode);
        }

        /// <summary>
        /// Hides every number and frame and dims every reel, then undims and frames each slot whose
        /// main reel face equals the fever symbol. For example, a face with the fever symbol at
        /// slots 0, 4 and 9 gives m_holdVec {0, 4, 9}.
        /// </summary>
        void STATE_WAIT_ENTER_FINISH() //show fever num and fever frame associate with holded symbol
        {
            if (m_state.state != STATE_WAIT_ENTER_FINISH)
                return;

            SGGameLog.Log("Fever - STATE_WAIT_ENTER_FINISH");

            foreach (FeverNumber num in m_feverNum)
                num.Show(false);

            foreach (FeverFrame frame in m_feverFrame)
                frame.Show(false);

            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_FEVER_READY);
            foreach (SlotCtl slotCtl in slotMgt.slotCtls)
            {
                slotCtl.SetSymbolDark(true);
            }

            m_holdVec.Clear();
            for (int i = 0; i < SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.Count; i++)
            {
                if (SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace[i] == SG_GameApp.instance.m_cmdMainSpinAck.m_feverSymbol)
                    m_holdVec.Add(i);
            }

            //reset
            if (beRecover)
            {
                // On recovery, index i of m_lastHitNum addresses m_feverNum[i], and only nonzero
                // entries have their number restored and played.
                for (int i = 0; i < SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_lastHitNum.Count; i++)
                {
                    if (SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_lastHitNum[i] != 0)
                    {
                        m_feverNum[i].Show(true);
                        m_feverNum[i].SetNumber(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_lastHitNum[i]);
                        m_feverNum[i].Play(true);
                    }
                }
            }

            foreach (int index in m_holdVec)
            {
                slotMgt.slotCtls[index].SetSymbolDark(false);
                m_feverFrame[index].Show(true);
                m_feverFrame[index].Play();
            }

            if (beRecover)//重连时不用播音效了，直接开始下次spin
            {
                m_feverEnter.Show(false);
                _OnDelayShowEnterFrame(null);
            }
            else
            {
                SoundPlayer.StopSound();
                SoundPlayer.Play(Sound.instance.SD_56run, false);
                m_feverEnter.Show(false);
                // Removing any pending callback first keeps repeated entries from queuing two
                // delayed panel shows.
                Call.instance.Remove(_OnDelayShowEnterFrame);
                // The entry panel appears 2500 ms after the run sound starts.
                Call.instance.AddTimeUpdate(_OnDelayShowEnterFrame, 1, 2500);
            }
        }


        /// <summary>
        /// Serves as the entry delay timer, and is also called directly with null on recovery. In
        /// that case it skips the panel and advances straight to the click-to-start state.
        /// </summary>
        private void _OnDelayShowEnterFrame(ICallItem item)
        {
            if (m_state.state != STATE_WAIT_ENTER_FINISH)
                return;
            if (beRecover)
            {
                m_state.Next();
            }
            else
            {
                m_feverEnter.Show(true);
                m_feverEnter.PlayShowAction(_OnShowFeverEntryFinish);
                // The second sound plays 280 ms after the show animation starts; the animation's
                // completion, not this timer, advances the state.
                Call.instance.AddTimeUpdate(ICallItem => { SoundPlayer.Play(Sound.instance.SD_47APOn, false); }, 1, 280);
            }
        }

        private void _delayPlayBoardFlashSound(ICallItem item)
        {
            SoundPlayer.Play(Sound.instance.SD_21Line, false);
        }

        void _OnShowFeverEntryFinish()
        {
            if (m_state.state != STATE_WAIT_ENTER_FINISH)
                return;

            m_state.Next();
        }

        /// <summary>
        /// Only switches the button bar; leaving this state happens in _OnStartBtnClick.
        /// </summary>
        void STATE_WAIT_CLICK_TO_START()
        {
            if (m_state.state != STATE_WAIT_CLICK_TO_START)
                return;

            SGGameLog.Log("Fever - STATE_WAIT_CLICK_TO_START");
            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_FEVER_CLICL_TO_START);
        }

        void _OnStartBtnClick()
        {
            
            if (m_state.state != STATE_WAIT_CLICK_TO_START)
                return;

            SG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_FEVER_PLAY_MODE);

            if (beRecover)//重连时不用播入场动画，直接点击开始播放更新后面的界面
            {
                m_state.Next();
            }
            else
            {
                m_feverEnter.PlayHideAction(null);
                m_state.Next();//WARN:MUST FIRST BECAUSE m_state.state WILL BE CHANGED WHEN NEXT WAIT ACTION BEGIN
                SoundPlayer.Play(Sound.instance.SD_47APOn, false);
            }
        }

        void STATE_WAIT_CMD_ACK_FINISH()
        {
            if (m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            SGGameLog.Log("Fever - STATE_WAIT_CMD_ACK_FINISH");
            //TEMP SOLUTION FOR RECONNECT
            SG_GameApp.instance.m_cmdJoinLobbyComplete.m_recoverData.m_recoverState = -1;
            
            // Setting the recover state to -1 makes beRecover false from here on. Later entries
            // into this stage then take the animated path.
            _BeginFeverSpin();
        }

        /// <summary>
        /// Starts one fever spin. It runs again after each non-final result through
        /// _DelayDarkNotHolderSymbol, so each pass re-reads m_holdVec, which has grown by the reels
        /// that landed on the fever symbol.
        /// </summary>
        void _BeginFeverSpin()
        {
            if (m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            m_beFstStopFeverReel = true;

            //start spinning
            if (m_holdVec.Count >= FEVER_FINAL_MODE_LEN)
                slotMgt.singleReelStopDuration = 2300;
            else
                slotMgt.singleReelStopDuration = 900;

            int useTween = m_holdVec.Count >= FEVER_FINAL_MODE_LEN ? 1 : 0;
            foreach (SlotCtl slotCtl in slotMgt.slotCtls)
            {
                slotCtl.spinCtl.SwitchStopTween(useTween);
            }
            slotMgt.ClearAllEffect();
            slotMgt.ReadyNextSpin();

            // Held slot indices stay still. The result reaches the reels later through
            // _OnFeverSpinAck, in reply to the command 8 sent next.
            slotMgt.Spin(_OnSpinStopable, _OnSingleReelFinish, _OnAllReelFinish, holdReelIndex: m_holdVec.ToArray());
            SGCmdSender.instance.SendCommand(8, (AutoFieldStrSeriable)null);
            // Numbers still shown from the previous pass leave after 500 ms.
            foreach (FeverNumber num in m_feverNum)
            {
                if (num.isActive)
                    num.DelayLeave(500);

            }

            SoundPlayer.StopMusic();
            SoundPlayer.StopSound();
            SoundPlayer.Play(Sound.instance.SD_09Start, false);
            
            if (m_holdVec.Count >= FEVER_FINAL_MODE_LEN)
            {
                SoundPlayer.Play(Sound.instance.SD_67Wheel3, true);
            }
            else
            {
                SoundPlayer.Play(Sound.instance.SD_67Wheel, true);
            }
        }

        /// <summary>
        /// The ack is stored globally because the reel-finish, line-pattern and win states read its
        /// reel face, end flag, line info and total win. Acks that arrive in any other state are
        /// dropped.
        /// </summary>
        void _OnFeverSpinAck(Bralefen.Common.Command cmd)
        {
            if(m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            CMD_FeverSpinAck ack = new CMD_FeverSpinAck();
            ack.Unserialize(cmd);
            SG_GameApp.instance.m_cmdFeverSpinAck = ack ;

            slotMgt.SetSpinResult(Utility.ConvertArrayType<int>(ack.m_feverReelFace.ToArray()));

            SGGameLog.Log(" -- recv fever spin ack, data: " + TraceLog.toStr(ack));
        }

        void _OnSpinStopable()
        {
            if (m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            m_beEnableStop = true;

        }

        /// <summary>
        /// For each stopped reel, plays a win or stop sound and undims the slot. If the reel landed
        /// on the fever symbol, it is appended to m_holdVec and its number shows the new hold
        /// count; for example, with 5 held the next match shows 6 and the one after shows 7.
        /// </summary>
        void _OnSingleReelFinish(int index)
        {
            if (m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            if (SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace[index] == SG_GameApp.instance.m_cmdMainSpinAck.m_feverSymbol)
            {
                SoundPlayer.Play(Sound.instance.SD_70Win, false);
            }
            else
            {
                SoundPlayer.Play(Sound.instance.SD_70WStop, false);
            }
            
            if (m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            m_beEnableStop = true;

            slotMgt.slotCtls[index].SetSymbolDark(false);

            if (SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace[index] == SG_GameApp.instance.m_cmdMainSpinAck.m_feverSymbol)
            {
                int num = m_holdVec.Count + 1;
                m_holdVec.Add(index);
                m_feverNum[index].Show(true);
                m_feverNum[index].SetNumber(num);
                m_feverNum[index].DelayPlay(1);

                m_feverFrame[index].Show(true);
                m_feverFrame[index].Play();
            }


        }

        /// <summary>
        /// Sends command 9 once all reels have stopped. If the ack marks the end, the round
        /// finishes after 1500 ms for a 15-slot hold or 500 ms otherwise; if not, the next spin is
        /// queued.
        /// </summary>
        void _OnAllReelFinish()
        {
            if (m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            SGCmdSender.instance.SendCommand(9, (AutoFieldStrSeriable)null);
            SoundPlayer.StopMusic();
            if (SG_GameApp.instance.m_cmdFeverSpinAck.m_beEnd)
            {
                if (m_holdVec.Count == 15)//jackpot
                    Call.instance.AddTimeUpdate(_AllSpinFinish, 1, 1500);
                else
                    Call.instance.AddTimeUpdate(_AllSpinFinish, 1, 500);
            }
            else
            {
                Call.instance.AddTimeUpdate(_DelayDarkNotHolderSymbol, 1, 400);
            }
        }


        /// <summary>
        /// Queues _BeginFeverSpin 1000 ms later, so consecutive fever spins are separated by 400 ms
        /// plus 1000 ms after all reels stop.
        /// </summary>
        private void _DelayDarkNotHolderSymbol(ICallItem item)
        {
            if (m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            Call.instance.AddTimeUpdate(it => { _BeginFeverSpin(); }, 1, 1000);
        }

        /// <summary>
        /// Hides every frame and number before the line pattern state, so the win display starts
        /// from an empty board.
        /// </summary>
        void _AllSpinFinish(ICallItem item)
        {
            if (m_state.state != STATE_WAIT_CMD_ACK_FINISH)
                return;

            foreach (FeverFrame matchFrame in m_feverFrame)
            {
                matchFrame.Show(false);
            }
            foreach (FeverNumber feverNum in m_feverNum)
            {
                feverNum.Show(false);
            }
            m_state.Next();
        }

        /// <summary>
        /// A 15-slot hold copies the fever total win to the main stage and skips the line pattern,
        /// advancing 300 ms after the jackpot sound. Otherwise the line pattern controller plays
        /// m_lineInfo and calls back when done.
        /// </summary>
        void STATE_WAIT_LINE_PATTERN_FINISH()
        {
            if (m_state.state != STATE_WAIT_LINE_PATTERN_FINISH)
                return;

            SGGameLog.Log("Fever - STATE_WAIT_LINE_PATTERN_FINISH");
            
            if (m_holdVec.Count == 15)//jackpot
            {
                SG_GameApp.instance.mainGameStage.totalWin = SG_GameApp.instance.m_cmdFeverSpinAck.m_totalWin;
                SoundPlayer.Play(Sound.instance.SD_20JPWord, false);
                Call.instance.AddTimeUpdate(it => { _OnLinePatternPlayEnd(); }, 1, 300);
            }
            else
                SG_GameApp.instance.mainGameStage.linePatternCtl.Play(SG_GameApp.instance.m_cmdFeverSpinAck.m_lineInfo, _OnLinePatternPlayEnd, scapeTime: 500);
        }

        void _OnLinePatternPlayEnd()
        {
            if (m_state.state != STATE_WAIT_LINE_PATTERN_FINISH)
                return;

            m_state.Next();
        }

        /// <summary>
        /// With 1 to 14 held slots, the fever symbol's music starts now and this state lasts 1500
        /// ms. With 0 or 15 it lasts 500 ms, and a 15-slot hold starts the music in
        /// _OnSymbolGreetingEnd instead.
        /// </summary>
        void STATE_WAIT_SYMBOL_GREETING_END()
        {
            if (m_state.state != STATE_WAIT_SYMBOL_GREETING_END)
                return;

            SGGameLog.Log("Fever - STATE_WAIT_SYMBOL_GREETING_END");
                if(m_holdVec.Count < 15 && m_holdVec.Count > 0)
                {
                    _PlaySymbolSound(true);
                    Call.instance.AddTimeUpdate(_OnSymbolGreetingEnd, 1, 1500);
                }
                else {
                    Call.instance.AddTimeUpdate(_OnSymbolGreetingEnd, 1, 500);
                }

        }

        void _OnSymbolGreetingEnd(ICallItem item)
        {
            if (m_state.state != STATE_WAIT_SYMBOL_GREETING_END)
                return;

            m_state.Next();//WARN:MUST FIRST BECAUSE m_state.state WILL BE CHANGED WHEN NEXT WAIT ACTION BEGIN
            if(m_holdVec.Count == 15)
            {
                _PlaySymbolSound(true);
            }
        }

        /// <summary>
        /// Maps fever symbols 1 to 7 to their line sounds, mostly as background music; symbol 7
        /// plays a one-shot sound and then a background one. Other values play nothing, and passing
        /// false stops all music and sound.
        /// </summary>
        void _PlaySymbolSound(bool bePlay)
        {
            if (bePlay == true)
            {
                switch (SG_GameApp.instance.m_cmdMainSpinAck.m_feverSymbol)
                {
                    case 1: SoundPlayer.Play(Sound.instance.SD_13Line2, isBGM: true); break;
                    case 2: SoundPlayer.Play(Sound.instance.SD_12Line1, isBGM: true); break;
                    case 3: SoundPlayer.Play(Sound.instance.SD_14Line3, isBGM: true); break;
                    case 4: SoundPlayer.Play(Sound.instance.SD_15Line4, isBGM: true); break;
                    case 5: SoundPlayer.Play(Sound.instance.SD_16Line5, isBGM: true); break;
                    case 6: SoundPlayer.Play(Sound.instance.SD_18Line7, isBGM: true); break;
                    case 7:
                        SoundPlayer.Play(Sound.instance.SD_17Line61, isBGM: false);
                        SoundPlayer.Play(Sound.instance.SD_17Line62, isBGM: true); break;
                }

            }
            else
            {
                SoundPlayer.StopMusic();
                SoundPlayer.StopSound();
            }
        }

        /// <summary>
        /// Copies the fever reel face, prize type and total win into the main spin ack, so it
        /// carries the fever result when control returns to the main game stage. Prize type is 7
        /// for a 15-slot hold, otherwise 1 if anything was won and 0 if not; for example, 12 held
        /// with a total win of 300 gives 1.
        /// </summary>
        void STATE_WAIT_YOU_WIN_END()
        {
            if (m_state.state != STATE_WAIT_YOU_WIN_END)
                return;

            SGGameLog.Log("Fever - STATE_WAIT_YOU_WIN_END");
            SG_GameApp.instance.btnBarCtl.SetSlotBarWinMoney(SG_GameApp.instance.m_cmdFeverSpinAck.m_totalWin, true);
            SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.Clear();
            for (int i = 0; i < SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace.Count; i++)
            {
                SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.Add(Convert.ToByte(SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace[i]));
            }

            if (m_holdVec.Count == 15)//JACKPOT
            {
                SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType = 7;
            }
            else
            {
                SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType = SG_GameApp.instance.m_cmdFeverSpinAck.m_totalWin>0 ? 1 : 0;
            }
            SG_GameApp.instance.m_cmdMainSpinAck.m_totalWin = SG_GameApp.instance.m_cmdFeverSpinAck.m_totalWin;

            // A zero win skips the you-win animation and continues after 1000 ms.
            if (SG_GameApp.instance.m_cmdFeverSpinAck.m_totalWin == 0)
                Call.instance.AddTimeUpdate(it=> { _OnYouWinPlayFinish(); }, 1, 1000);
            else
            {
                SG_GameApp.instance.mainGameStage.youWin.Ready();
                SG_GameApp.instance.mainGameStage.youWin.Show(true);
                SG_GameApp.instance.mainGameStage.youWin.Play(_OnYouWinPlayFinish);
            }
        }

        void _OnYouWinPlayFinish()
        {
            if (m_state.state != STATE_WAIT_YOU_WIN_END)
                return;

            //show accumulated money when you win end
            SG_GameApp.instance.btnBarCtl.AddTopBarMoney(SG_GameApp.instance.m_cmdFeverSpinAck.m_totalWin, false);

            //goto next stage
            Call.instance.AddTimeUpdate(_DelayChangeStage, 1, 500);
        }

        /// <summary>
        /// The state check drops the stage change if the chain has moved on during the 500 ms
        /// delay.
        /// </summary>
        private void _DelayChangeStage(ICallItem item)
        {
            if (m_state.state != STATE_WAIT_YOU_WIN_END)
                return;

            SG_GameApp.instance.fsm.ChangeStage(SG_GameApp.instance.mainGameStage);
        }

        #endregion


    }

}
