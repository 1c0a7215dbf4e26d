/*
 * Plays the win-line presentation after a spin. Play finishes through a short Call timer when
 * there are no lines and no free-game prize; otherwise it steps through the line list one entry
 * per timer tick. Each _Show tick darkens everything, lights one line and its bulb, un-darkens
 * that line's winning cells and adds its win to the bar. Once the list is exhausted, _PlayFinal
 * lights every winning line at once with flashing bulbs, frames and symbol effects, plays sounds
 * and calls the finish callback. Clear unregisters both timers and disables the callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SeasonsGreetings
{
    class LinePatternModel
    {
        private List<LineCtrl> m_lineVec;
        private List<BulbCtl> m_bulbVec;
        private List<FrameCtl> m_frameVec;
        private List<SlotCtl> m_gridSymbol;

        private List<CMD_LineInfo> m_playScript;
        private System.Action m_playFinishCb;
        /// <summary>
        /// Cleared by Clear and by _NoPlayScriptCb, so after Clear a pending timer cannot invoke
        /// the callback until the next Play sets it again.
        /// </summary>
        private bool m_beEnableCb;
        private int m_showIndex;

        public LinePatternModel(List<LineCtrl> lines, List<BulbCtl> bulbs, List<FrameCtl> frames, List<SlotCtl> gridSymbols)
        {
            m_lineVec = lines;
            m_bulbVec = bulbs;
            m_frameVec = frames;
            m_gridSymbol = gridSymbols;
        }

        public void Clear()
        {
            m_beEnableCb = false;
            Call.instance.Remove(_Show);
            Call.instance.Remove(_NoPlayScriptCb);
        }

        public void Play(List<CMD_LineInfo> playScript, System.Action cb, int scapeTime)
        {
            m_beEnableCb = true;
            m_playFinishCb = cb;

            bool beFreeGamePrize = false;
            // During the main-game stage, prize types 4, 5 and 6 count as a free-game prize, which
            // forces the full presentation even with an empty line list.
            if (SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.mainGameStage)
            {
                switch (SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType)
                {
                    case 6:
                    case 5:
                    case 4:
                        beFreeGamePrize = true;
                        break;
                }    
            }

            if (false == beFreeGamePrize && playScript.Count == 0)
            {
                foreach (var obj in m_bulbVec )
                    obj.SetNormal();
                foreach (var obj in m_lineVec)
                    obj.Show(false);
                foreach (var obj in m_frameVec)
                    obj.Show(false);
                foreach (var obj in m_gridSymbol)
                    obj.SetSymbolDark(false);

                // Even with nothing to show, the finish callback is deferred to a Call timer
                // rather than invoked inside Play.
                Call.instance.AddTimeUpdate(_NoPlayScriptCb, 1, 10);
                return;
            }

            m_playScript = playScript;
            m_showIndex = 0;
            
            // The direct _Show call shows the first line at once and the timer shows the rest, one
            // per tick; with an empty list this first call goes straight to _PlayFinal.
            Call.instance.AddTimeUpdate(_Show, 0, scapeTime);
            _Show(null);
        }

        public bool IsSymbolEffectPlaying()
        {
            foreach (var symbol in m_gridSymbol)
            {
                if (symbol.bePlayingEffect == true)
                    return true;
            }
            return false;
        }

        private void _NoPlayScriptCb(ICallItem item)
        {
            var cb = m_playFinishCb;
            m_playFinishCb = null;

            if (null != cb && m_beEnableCb)
            {
                m_beEnableCb = false;
                cb();
            }
        }

        private void _Show(ICallItem item)
        {
            // Past the end of the script the timer unregisters itself before the final display.
            if (m_showIndex >= m_playScript.Count)
            {
                Call.instance.Remove(_Show);
                _PlayFinal();
                return;
            }

            foreach (var obj in m_bulbVec)
                obj.SetDark();

            foreach (var line in m_lineVec)
                line.Show(false);

            foreach (var obj in m_frameVec)
                obj.Show(false);

            foreach (var obj in m_gridSymbol)
                obj.SetSymbolDark(true);

            int id = m_playScript[m_showIndex].m_lineNo - 1;
            m_lineVec[id % 9].Show(true);
            m_bulbVec[id % 9].SetLight();

            int[] lineDef = Define.LINE_DEF[id];
            // Only the first m_lineLen cells of the line definition are un-darkened, e.g. a length
            // of 3 lights cells lineDef[0], lineDef[1] and lineDef[2].
            for (int i = 0; i < m_playScript[m_showIndex].m_lineLen; ++i)
                m_gridSymbol[ lineDef[i] ].SetSymbolDark(false);

            // Win money is added per line as each is shown, so the bar total grows line by line.
            SG_GameApp.instance.btnBarCtl.AddSlotBarWinMoney(m_playScript[m_showIndex].m_lineWin, true);

            m_showIndex++;

            SoundPlayer.Play(Sound.instance.SD_21Line, false);

        }

        private void _PlayFinal()
        {
            foreach (var obj in m_bulbVec)
                obj.SetDark();

            foreach (var obj in m_lineVec)
                obj.Show(false);

            foreach (var obj in m_frameVec)
                obj.Show(false);

            foreach (var obj in m_gridSymbol)
                obj.SetSymbolDark(true);

            // A bulb shared by two lines (same id modulo 9) gets Flash twice, which re-registers
            // its timer; a cell on two lines gets Play twice, and FrameCtl ignores the second
            // call.
            for (int i = 0; i < m_playScript.Count; ++i)
            {
                int id = m_playScript[i].m_lineNo - 1;
                m_bulbVec[id % 9].Flash();

                int[] lineDef = Define.LINE_DEF[id];
                for (int j = 0; j < m_playScript[i].m_lineLen; ++j)
                {
                    m_frameVec[lineDef[j]].Show(true);
                    m_frameVec[lineDef[j]].Play();
                    m_gridSymbol[lineDef[j]].PlaySymbolEffect();
                }
            }
            if (SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.mainGameStage)
            {
                switch (SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType)
                {
                    case 6:
                    case 5:
                    case 4:
                        for(int i = 0; i < 15; i++)
                        {
                            // Every one of the 15 grid cells whose main reel face value is 8 is
                            // un-darkened and animated, whether or not it lies on a winning line.
                            if (SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace[i] == 8)
                            {
                                m_gridSymbol[i].SetSymbolDark(false);
                                m_gridSymbol[i].PlaySymbolEffect();
                            }
                        }

                        SoundPlayer.Play(Sound.instance.SD_22Win, false);
                        break;
                    default:
                        break;
                }
            }


            // Runs for every prize type, but it plays a sound only for prize type 1.
            _PlaySymbolActionSound();

            var cb = m_playFinishCb;
            m_playFinishCb = null;
            // Nulling m_playFinishCb keeps the callback from running twice; unlike
            // _NoPlayScriptCb, this leaves m_beEnableCb set.
            if (null != cb && m_beEnableCb)
                cb();
        }

        private void _DelayPlayBonusSymbol()
        {
            for (int i = 0; i < 15; i++)
            {
                if (SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace[i] == 8)
                {
                    m_gridSymbol[i].SetSymbolDark(false);
                    m_gridSymbol[i].PlaySymbolEffect();
                }
            }

            SoundPlayer.Play(Sound.instance.SD_22Win, false);
        }

        private void _PlaySymbolWinSound(int symbolId)
        {
            // Ids 1 to 7 each map to a sound played with true as the second argument; id 7 first
            // plays one sound with false and then another with true, and any other id plays
            // nothing.
            switch (symbolId)
            {
                case 1:
                    SoundPlayer.Play(Sound.instance.SD_13Line2, true);
                    break;
                case 2:
                    SoundPlayer.Play(Sound.instance.SD_12Line1, true);
                    break;
                case 3:
                    SoundPlayer.Play(Sound.instance.SD_14Line3, true);
                    break;
                case 4:
                    SoundPlayer.Play(Sound.instance.SD_15Line4, true);
                    break;
                case 5:
                    SoundPlayer.Play(Sound.instance.SD_16Line5, true);
                    break;
                case 6:
                    SoundPlayer.Play(Sound.instance.SD_18Line7, true);
                    break;
                case 7:
                    SoundPlayer.Play(Sound.instance.SD_17Line61, false);
                    SoundPlayer.Play(Sound.instance.SD_17Line62, true);
                    break;
                default:
                    break;
            }
        }

        private void _PlaySymbolActionSound()
        {
            switch (SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType)
            {
                case 1:
                    int symbolId = Utility.GetMaxLineWinSymbol(SG_GameApp.instance.m_cmdMainSpinAck.m_lineInfo, Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray()));
                    // A negative symbol id skips every win sound.
                    if (symbolId < 0)
                        break;

                    int maxIndex = Utility.GetMaxLineWinIndex(SG_GameApp.instance.m_cmdMainSpinAck.m_lineInfo);
                    // The win-to-bet ratio picks the sound, e.g. 7x on a 4-cell best line plays
                    // SD_23Small, 3x plays SD_23SSmall, and 7x on a 5-cell best line or anything
                    // at 10x or more plays the symbol's own sound.
                    double rate = SG_GameApp.instance.mainGameStage.totalWin / SG_GameApp.instance.mainGameStage.totalBet;
                    if (rate < 10.0 && SG_GameApp.instance.m_cmdMainSpinAck.m_lineInfo[maxIndex].m_lineLen == 5)
                    {
                        _PlaySymbolWinSound(symbolId);
                    }
                    else if (rate < 5.0)
                    {
                        SoundPlayer.Play(Sound.instance.SD_23SSmall, true);
                    }
                    else if (rate < 10.0)
                    {
                        SoundPlayer.Play(Sound.instance.SD_23Small, true);
                    }
                    else
                    {
                        _PlaySymbolWinSound(symbolId);
                    }
                    break;
                case 2:
                case 3:
                    break;
                default:
                    break;
            }
        }
    }
}
