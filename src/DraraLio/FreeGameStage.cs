/*
 * Runs the free-spin round as a stage. StartStage swaps the backgrounds, seeds the remaining-spin
 * counter from the main spin result and points the shared button bar and reel manager at this
 * stage's handlers, then waits for a start click. Each click queues the _StartSpin coroutine on
 * psJob. That coroutine spins the reels, sends a free-spin request and waits for OnCommand to
 * store the reply. It then plays the win lines and either queues itself again while spins remain
 * or fades back to the main game. The reel and network callbacks report back only by setting
 * boolean fields that the coroutine polls, and _StartSpin resets those flags at the start of every
 * spin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Bralefen.Common;
using DG.Tweening;

namespace DraraLio
{
    public class FreeGameStage : MonoBehaviour, BaseStage
    {
        /// <summary>
        /// The reel callbacks compare against WAIT_STOP and START_SPIN so that notifications
        /// arriving outside those steps are ignored.
        /// </summary>
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_START_SPIN = 2;
        const int STATE_WAIT_STOP = 3;
        const int STATE_START_STOP = 4;
        const int STATE_SHOW_ANIMATION = 5;
        const int STATE_PLAY_EXTRA_GAME = 6;
        const int STATE_WAIT_SETTLE = 7;

        /// <summary>
        /// This is the server result value meaning the spin awarded extra free spins; _StartSpin
        /// treats a negative result as a bet error.
        /// </summary>
        const int RESULT_FEATURE_REMAIN = 2;

        [SerializeField] GameObject[] m_mainBgObjects;
        [SerializeField] GameObject[] m_freeBgObjects;
        [SerializeField] UILabel m_freeCounter;
        [SerializeField] GameObject m_freeLogo;

        /// <summary>
        /// _OnStartBtnClick starts a spin only while this equals STATE_READY.
        /// </summary>
        int m_state = 0;
        bool m_beAutoPlayMode;
        /// <summary>
        /// The wait-for-stop loop checks this every frame and calls StopAll on the reels while it
        /// is true.
        /// </summary>
        bool m_beCallStop = false;

        bool m_beSetedReelPanelResult = false;
        bool m_beStopable;
        /// <summary>
        /// OnCommand sets this when a free-spin reply arrives, and _StartSpin yields frame by frame
        /// until it is true.
        /// </summary>
        bool m_recvSpinAck;
        bool m_recvSettleAck;
        /// <summary>
        /// _OnAllReelFinish sets this, but only while the state is STATE_WAIT_STOP.
        /// </summary>
        bool m_beAllReelStop;
        bool m_beTakeBtnClick;
        SpriteAnimation m_logoAnima;
        /// <summary>
        /// This is set after extra spins are awarded, so the next spin restarts the looping
        /// free-game music.
        /// </summary>
        bool m_bePlayFreeGmaeBg = false;

        /// <summary>
        /// The server's m_win is cumulative, so this holds the previous value and the difference
        /// gives one spin's win. For example, a previous value of 300 and a reply of 450 give
        /// thisTurnWin 150.
        /// </summary>
        int m_totalWin;

        private void Start()
        {
            // This must run before _showUIBg, which calls Pause on m_logoAnima.
            if (m_logoAnima == null)
            {
                m_logoAnima = new SpriteAnimation(m_freeLogo.gameObject, 12, "free game_");
            }
            _showUIBg(true);
        }

        /// <summary>
        /// Turns the two background sets on and off in opposite directions. Passing true restores
        /// the main-game look, passing false shows the free-game look; either way the logo
        /// animation pauses and the win banner hides.
        /// </summary>
        void _showUIBg(bool beMainGame)
        {
            foreach (var bg in m_mainBgObjects)
            {
                bg.SetActive(beMainGame);
            }
            foreach (var bg in m_freeBgObjects)
            {
                bg.SetActive(!beMainGame);
            }
            m_logoAnima.Pause();
            MG_GameApp.instance.mainGameStage.m_youWin.gameObject.SetActive(false);
        }

        public void StartStage()
        {
            m_state = STATE_READY;
            m_bePlayFreeGmaeBg = false;
            Utility.Log("Enter Free Game");
            MG_GameApp.instance.lockSyncMoney = true;
            _showUIBg(false);
            // The remaining count starts from the free spins stored in the main spin ack. On
            // recovery, LoginStage copies the server's remaining count into that field first.
            MG_GameApp.instance.m_cmdFreeSpinAck.m_freeGameRemainedTimes = MG_GameApp.instance.m_cmdMainSpinAck.m_freeGameTimes;
            m_freeCounter.text = MG_GameApp.instance.m_cmdFreeSpinAck.m_freeGameRemainedTimes + "";

            // The reels and button bar belong to the main stage. Re-pointing their callbacks here
            // routes reel and button events to this stage, except Take, which still goes to the
            // main stage's handler.
            MG_GameApp.instance.mainGameStage.m_slotMgt.onEachReelReadyStop = _OnEachReelReadyStop;
            // Shows the face of the last main result, so the reels look unchanged on entry.
            MG_GameApp.instance.mainGameStage.m_slotMgt.SetReelFace(MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols.ToArray());
            _SetReadySpinFace();
            MG_GameApp.instance.btnBarCtl.SetCallback(
                _OnSpinBtnClick,
                MG_GameApp.instance.mainGameStage.OnTakeBtnClick,
                _OnStartBtnClick,
                _OnInfoBtnClick,
                _OnHomeBtnClick,
                _OnAddBtnClick,
                _OnSubBtnClick,
                OnAutoModeChange
                );
            MG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_FREE_CLICL_TO_START);

            _OnReady();

            m_logoAnima.SetBeginIndex(0);
            m_logoAnima.Play(0);
            // Seeds the cumulative baseline from the main stage, so the first free spin's win
            // excludes what was already won.
            m_totalWin = MG_GameApp.instance.mainGameStage.totalWin;
            // The looping free-game music is scheduled through Call.instance rather than played
            // immediately.
            Action<ICallItem> action = delegate (ICallItem it)
            {
                SoundPlayer.Play(Sound.instance.SD_21FREE_01, true);
            };
            Call.instance.AddTimeUpdate(action, 1, 500, null);
        }

        void _OnReady()
        {
            m_state = STATE_READY;
        }

        public void EndStage()
        {
        }

        public void UpdateStage()
        {
        }

        public void OnCommand(Command cmd)
        {
            switch (cmd.type)
            {
                case (byte)MGProtocol.FREE_SPIN_RESPONSE:
                	Cmd_FreeSpinAck spinAck = new Cmd_FreeSpinAck();
                	spinAck.Unserialize(cmd);
                	Utility.Log("recv free spin ack", spinAck);
                	MG_GameApp.instance.m_cmdFreeSpinAck = spinAck;
                	m_recvSpinAck = true;
                	break;
            }
        }

        void _OnTakeBtnClick()
        {
            m_beTakeBtnClick = true;
        }

        void _OnStartBtnClick()
        {
            if (m_state == STATE_READY)
            {
                SoundPlayer.Play(Sound.instance.SD_18_AutoON_01, false);
                psJob.AddJob(_StartSpin(), true);
            }
        }

        void _OnSpinBtnClick(int totalBet)
        {
        }

        /// <summary>
        /// Plays one free spin from start to settle. The spin ends by queueing a fresh copy of this
        /// coroutine, so a whole free round is a chain of these rather than a loop.
        /// </summary>
        IEnumerator _StartSpin()
        {
            Debug.Log("Start free spin");
            MG_GameApp.instance.btnBarCtl.SetState(BtnBarCtl.STATE_FREE_PLAY_MODE);
            _OnReady();
            _SetReadySpinFace();
            m_beCallStop = false;

            // Every handshake flag is cleared so that signals left over from the previous spin
            // cannot release this spin's waits.
            m_beSetedReelPanelResult = false;
            m_beStopable = false;
            m_recvSpinAck = false;
            m_recvSettleAck = false;
            m_beAllReelStop = false;
            if (m_bePlayFreeGmaeBg)
            {
                m_bePlayFreeGmaeBg = false;
                SoundPlayer.Play(Sound.instance.SD_21FREE_01, true);
            }

            // The counter is decremented locally for display. The reply then replaces
            // m_cmdFreeSpinAck, so later reads of the remaining count come from the server.
            MG_GameApp.instance.m_cmdFreeSpinAck.m_freeGameRemainedTimes--;
            m_freeCounter.text = MG_GameApp.instance.m_cmdFreeSpinAck.m_freeGameRemainedTimes + "";
            MG_GameApp.instance.mainGameStage.m_slotMgt.ClearAllEffect();
            MG_GameApp.instance.mainGameStage.m_slotMgt.ReadyNextSpin();
            // The reels start before the request is sent, so they animate during the round trip.
            // The real faces are applied later with SetSpinResult.
            MG_GameApp.instance.mainGameStage.m_slotMgt.Spin(_OnSpinStopable, _OnSingleReelFinish, _OnAllReelFinish);
            m_recvSpinAck = false;
            MGCmdSender.instance.SendCommand((byte)MGProtocol.FREE_SPIN_REQUEST);
            while (m_recvSpinAck == false)
            {
                yield return 0;
            }
            int thisTurnWin = MG_GameApp.instance.m_cmdFreeSpinAck.m_win - m_totalWin;
            m_totalWin = MG_GameApp.instance.m_cmdFreeSpinAck.m_win;
            // A negative result shows a bet error. After the player confirms, the reels receive a
            // fixed face so they can stop, and the state returns to ready to accept another click.
            if (MG_GameApp.instance.m_cmdFreeSpinAck.m_result < 0)
            {
                TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Warning, TopViewModel.MessageUI_BtnType.OnlyConfirm, lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.BET_ERROR), () =>
                {
                    int[] faces = new int[] { 1,2,3,4,5,6,7,8, 3,2,1, 4,5,5,6 };
                    MG_GameApp.instance.mainGameStage.m_slotMgt.SetSpinResult(faces);
                    m_state = STATE_READY;
                }, null);
                yield break;
            }

            // The server sends symbols as uint; they are converted to int for the reel manager.
            MG_GameApp.instance.mainGameStage.m_slotMgt.SetSpinResult(Utility.Trans<uint, int>(MG_GameApp.instance.m_cmdFreeSpinAck.m_resultSymbols).ToArray());

            // Entering WAIT_STOP is what lets _OnAllReelFinish set m_beAllReelStop. An all-stopped
            // call received before this line is ignored.
            m_state = STATE_WAIT_STOP;
            while (m_beAllReelStop == false)
            {
                if (m_beCallStop)
                {
                    MG_GameApp.instance.mainGameStage.m_slotMgt.StopAll();
                }
                yield return 0;
            }

            yield return new waitTime(500);
            m_state = STATE_SHOW_ANIMATION;
            // Plays the left and right win lines, waits until the pattern stops playing, then
            // waits for the symbol greeting coroutine.
            MG_GameApp.instance.mainGameStage.linePatternCtl.Play(MG_GameApp.instance.m_cmdFreeSpinAck.m_winLineLeft, MG_GameApp.instance.m_cmdFreeSpinAck.m_winLineRight, null, 500);
            while (MG_GameApp.instance.mainGameStage.linePatternCtl.isPlayLinePattern)
            {
                yield return 0;
            }
            yield return MG_GameApp.instance.mainGameStage.linePatternCtl.StartSymbolGreeting();

            // When extra spins are awarded, the counter is animated up and the top-bar money is
            // not added. Otherwise only a positive turn win is added to the top bar.
            if (MG_GameApp.instance.m_cmdFreeSpinAck.m_result == RESULT_FEATURE_REMAIN)
            {
                yield return _PlayAddFreeCounter();
                m_bePlayFreeGmaeBg = true;
            }
            else
            {
                if (thisTurnWin > 0)
                {
                    MG_GameApp.instance.mainGameStage.btnBarCtl.AddTopBarMoney(thisTurnWin, false);
                }
            }

            // Keeps the main stage's total equal to the server's cumulative free-round win.
            MG_GameApp.instance.mainGameStage.totalWin = MG_GameApp.instance.m_cmdFreeSpinAck.m_win;
            // While spins remain, the pause before queueing the next spin is 1000 if any left or
            // right line won and 500 otherwise.
            if (MG_GameApp.instance.m_cmdFreeSpinAck.m_freeGameRemainedTimes > 0)
            {
                if (MG_GameApp.instance.m_cmdFreeSpinAck.m_winLineLeft.Count + MG_GameApp.instance.m_cmdFreeSpinAck.m_winLineRight.Count > 0)
                {
                    yield return new waitTime(1000);
                }
                else
                {
                    yield return new waitTime(500);
                }
                psJob.AddJob(_StartSpin(), true);
                yield break;
            }

            yield return new waitTime(1000);
            // The last free face becomes the main result face, so the main reels show it after
            // returning.
            MG_GameApp.instance.m_cmdMainSpinAck.m_resultSymbols = Utility.Trans<uint, int>(MG_GameApp.instance.m_cmdFreeSpinAck.m_resultSymbols);
            // Fades back to the main game with the round's cumulative win, and the callback
            // restores the main backgrounds.
            yield return MG_GameApp.instance.mainGameStage.OtherGameBlackFadeInAndBackToMainGame(MG_GameApp.instance.m_cmdFreeSpinAck.m_win, delegate 
            {
                _showUIBg(true);
            }, true);
        }

        void _OnEachReelReadyStop(int index)
        {
        }

        void _SetReadySpinFace()
        {
            foreach (var line in MG_GameApp.instance.mainGameStage.m_lines)
            {
                line.Show(false);
            }
            foreach (var bulb in MG_GameApp.instance.mainGameStage.m_bulbs)
            {
                bulb.Reset();
            }
            foreach (var frame in MG_GameApp.instance.mainGameStage.m_frames)
            {
                frame.Show(false);
            }
            foreach (var ctl in MG_GameApp.instance.mainGameStage.m_slotMgt.slotCtls)
            {
                ctl.ClearAllEffect();
            }
            foreach (var feature in MG_GameApp.instance.mainGameStage.m_featureWinCtl)
            {
                feature.gameObject.SetActive(false);
            }
        }

        void _OnSpinStopable()
        {
            // A stoppable notice outside START_SPIN or WAIT_STOP is dropped.
            if ((m_state != STATE_WAIT_STOP) && (m_state != STATE_START_SPIN))
            {
                return;
            }
            m_beStopable = true;
        }

        void _OnSingleReelFinish(int index)
        {
            // Reels 0 to 4 all play the same stop sound; any other index plays nothing.
            if (index == 0)
            {
                SoundPlayer.Play(Sound.instance.SD_08Stop_01, false);
            }
            if (index == 1)
            {
                SoundPlayer.Play(Sound.instance.SD_08Stop_01, false);
            }
            if (index == 2)
            {
                SoundPlayer.Play(Sound.instance.SD_08Stop_01, false);
            }
            if (index == 3)
            {
                SoundPlayer.Play(Sound.instance.SD_08Stop_01, false);
            }
            if (index == 4)
            {
                SoundPlayer.Play(Sound.instance.SD_08Stop_01, false);
            }
        }

        void _OnAllReelFinish()
        {
            if (m_state != STATE_WAIT_STOP)
            {
                return;
            }
            m_beAllReelStop = true;
        }

        /// <summary>
        /// Counts the display up from the pre-award count to the new remaining count, one step per
        /// 300 wait with a coin sound. For example, 8 remaining with 3 added shows 5, 6, 7, 8.
        /// </summary>
        IEnumerator _PlayAddFreeCounter()
        {
            uint plusTimes = MG_GameApp.instance.m_cmdFreeSpinAck.m_freePlusTimes;
            for (uint i = MG_GameApp.instance.m_cmdFreeSpinAck.m_freeGameRemainedTimes - plusTimes; i <= MG_GameApp.instance.m_cmdFreeSpinAck.m_freeGameRemainedTimes; i++)
            {
                uint count = i;
                // The label never shows more than 99, even if the count is higher.
                if (count > 99)
                {
                    count = 99;
                }
                m_freeCounter.text = count.ToString();
                SoundPlayer.Play(Sound.instance.SD_01Coin_01, false);
                yield return new waitTime(300);
            }
            yield return 0;
        }

        void _OnStopBtnClick()
        {
        }

        void _OnInfoBtnClick()
        {
        }

        void _OnShowInfoPageFinish()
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

        public void OnAutoModeChange(bool beAutoMode)
        {
        }
    }
}
