/*
 * Runs the odds panel of the lion bonus: it shows five odds labels with their icons, picks out the
 * prize that was hit, shows the win amount with a matching symbol, and plays the surprise and
 * odds-doubling sequences. Each Play method first checks the state, then hands a coroutine to
 * psJob. The coroutine registers _Update, which feeds elapsed seconds to the four shared
 * TweenLines, and it sets the state back to ready before calling its finish callback. _Update
 * removes itself once the state is ready again. Item ids reach the panel through ITEM_ID_TO_INDEX,
 * which turns them into icon and symbol indexes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SeasonsGreetings
{
    /// <summary>
    /// 狮子的赔率表格
    /// </summary>
    class LionOddsTable
    {
        /// <summary>
        /// Sequence states. Only READY lets a new sequence start, and _Update and _FlashOdds read
        /// the state to decide whether to keep working.
        /// </summary>
        const int STATE_NONE = 0;
        const int STATE_READY = 1;
        const int STATE_PLAY_SURPRISE = 2;
        const int STATE_PLAY_ODDS_X_2 = 3;
        const int STATE_PLAY_HIT = 4;
        const int STATE_SHORT_HIT = 5;

        /// <summary>
        /// Tint for the icons and labels of prizes that were not hit; the hit one is set back to
        /// white.
        /// </summary>
        readonly Color DARK_COLOR = new Color(0.9f, 0.9f, 0.9f); //暗时的颜色
        /// <summary>
        /// Turns an item id (the array position) into an index into m_winSymbols, and for indexes 0
        /// to 4 also into m_icons and m_odds. Item 3 gives 2, item 10 gives 5 and item 7 gives 6;
        /// _DarkOdds ignores 5 and 6 because they lie past the five icons.
        /// </summary>
        readonly int[] ITEM_ID_TO_INDEX = new int[]{-1, 0, 1, 2, 3, 4, -1, 6, -1, -1, 5};
        /// <summary>
        /// Vertical shift for the win number on every item except id 10, which keeps the original
        /// height.
        /// </summary>
        const float NORMAL_WIN_OFFSET_Y = -70f;

        int m_state;
        GoAdaptor m_surprise; //大螳螂
        GoAdaptor[] m_icons; //赔率们的图标们
        GoAdaptor[] m_iconLights; //赔率们的图标特效上的光
        UILabel[] m_odds; //赔率们的label
        UILabel m_win; //赢的具体数字
        GoAdaptor m_oddsPanel; //赔率界面
        
        TweenLine m_showWinTw; //显示出赢的钱数的动画
        TweenLine m_surpriseTw; //显示和隐藏大捧哥的动画
        TweenLine m_darkTw; //隐藏赔率的动画
        TweenLine m_oddsTw; //显示赔率的动画
        /// <summary>
        /// Set from ITEM_ID_TO_INDEX at the start of a hit, so that _FlashOdds and the end of
        /// _PlayNormal act on the same icon.
        /// </summary>
        int m_curPrizeIndex; //当前奖品的index
        GoAdaptor m_winGoAdp;
        GoAdaptor m_winSymbolContainer; //“win”字上方的符号容器
        GameObject[] m_winSymbols; //win上方的那些icon
        float m_winSymbolContainerOriginalX; //win容器上方的原始x坐标
        float m_normalWinOriginalY; //字母win原始的高度

        /// <summary>
        /// Holds the sprite animations of the odds-doubling effect. _OnOddsX2EffectFinish and
        /// SetReadyView hide it again.
        /// </summary>
        GameObject m_oddsX2Container;
        SGUISpriteAnimation[] m_oddsX2Effects;

        public LionOddsTable(GoAdaptor darkLayer)
        {
            // Every widget is found by child name under Panel80_Bonus2, so the scene must contain
            // those children. The num and odds children carry 1-based suffixes, while the arrays
            // are 0-based.
            GameObject go = GameObject.Find("Panel80_Bonus2");
            m_win = go.transform.FindChild("WinNumber").GetComponent<UILabel>();
            m_winGoAdp = new GoAdaptor(m_win.gameObject);
            m_normalWinOriginalY = m_winGoAdp.y;
            m_winSymbolContainer = new GoAdaptor(m_win.gameObject.transform.FindChild("WinSymbol").gameObject);
            m_winSymbols = Utility.FindChildsStartWithName(m_winSymbolContainer.gameObject, "s");
            m_winSymbolContainerOriginalX = m_winSymbolContainer.x;

            m_surprise = new GoAdaptor(go.transform.FindChild("Surprise").gameObject);
            m_oddsPanel = new GoAdaptor(go.transform.FindChild("Bonus2Odds").gameObject);
            
            m_odds = new UILabel[5];
            for (int i = 0; i < 5; i++)
            {
                m_odds[i] = m_oddsPanel.gameObject.transform.FindChild(string.Format("num{0}", i + 1)).GetComponent<UILabel>();
            }
            m_icons = new GoAdaptor[5];
            for (int i = 0; i < 5; i++)
            {
                m_icons[i] = new GoAdaptor(m_oddsPanel.gameObject.transform.FindChild(string.Format("odds{0}", i + 1)).gameObject);
            }
            // One light per icon, so m_iconLights, m_icons and m_odds share indexes.
            m_iconLights = new GoAdaptor[m_icons.Length];
            for (int i = 0; i < m_iconLights.Length; i++)
            {
                m_iconLights[i] = new GoAdaptor(m_icons[i].gameObject.transform.Find("light").gameObject);
            }

            m_oddsX2Container = m_oddsPanel.gameObject.transform.FindChild("effect").gameObject;
            GameObject[] animations = Utility.FindChildsStartWithName(m_oddsX2Container.gameObject, "ani");
            m_oddsX2Effects = new SGUISpriteAnimation[animations.Length];
            for (int i = 0; i < animations.Length; i++)
            {
                m_oddsX2Effects[i] = new SGUISpriteAnimation(animations[i], 18);
            }

            // These four tween lines are reused by every sequence and only _Update advances them.
            m_showWinTw = new TweenLine(false);
            m_surpriseTw = new TweenLine(false);
            m_darkTw = new TweenLine(false);
            m_oddsTw = new TweenLine(false);

            m_state = STATE_READY;
        }

        /// <summary>
        /// 主动将赔率值重绑一遍，避免中途进来得不到最新的赔率值
        /// </summary>
        public void ReBindingOdds(int multiple = 1)
        {
            // Labels are rewritten only while idle. During the doubling sequence the state is not
            // READY, so the doubled text it shows is left alone.
            if (m_state != STATE_READY)
            {
                return;
            }
            for (int i = 0; i < m_odds.Length; i++)
            {
                // Label i shows configured lion odds i times multiple, with an x prefix: odds 5
                // with multiple 2 gives x10. The odds array needs at least five entries.
                m_odds[i].text = "x" + Convert.ToString(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting.m_bonusLionOdds[i] * multiple);
            }
        }

        /// <summary>
        /// 重置到准备状态
        /// </summary>
        public void SetReadyView()
        {
            // Forces the ready state whatever is running, which also makes _Update unregister
            // itself on its next call. The win number, surprise, win symbols, doubling effects and
            // icon lights are then hidden.
            m_state = STATE_READY;
            m_win.gameObject.SetActive(false);
            m_surprise.gameObject.SetActive(false);
            _DarkAllOdds(false);
            m_oddsPanel.gameObject.SetActive(true);
            m_winSymbolContainer.gameObject.SetActive(false);
            foreach (var item in m_oddsX2Effects)
            {
                item.Pause();
            }
            m_oddsX2Container.SetActive(false);
            foreach (var item in m_iconLights)
            {
                item.gameObject.SetActive(false);
            }
            
        }

        void _PlayHitSound(int itemId)
        {
            // Items 1 to 3 play the mid sound and items 4 and 5 the small one. Any other id plays
            // nothing.
            switch (itemId)
            {
                case 1: //纸钱
                    SoundPlayer.Play(Sound.instance.SD_76Mid);
                    break;
                case 2: //大捧哥
                    SoundPlayer.Play(Sound.instance.SD_76Mid);
                    break;
                case 3: //小捧哥
                    SoundPlayer.Play(Sound.instance.SD_76Mid);
                    break;
                case 4: //小捧哥
                    SoundPlayer.Play(Sound.instance.SD_77Small);
                    break;
                case 5: //小捧哥
                    SoundPlayer.Play(Sound.instance.SD_77Small);
                    break;
            }
        }

        /// <summary>
        /// 显示对应的图标
        /// </summary>
        void _ShowWinSymbol(int itemId, int win)
        {
            // The stored x is restored first, so the id-10 shift below does not pile up over
            // repeated wins.
            m_winSymbolContainer.x = m_winSymbolContainerOriginalX;
            m_winSymbolContainer.gameObject.SetActive(true);
            // Every symbol is hidden and then only the one for this item is shown.
            foreach (var item in m_winSymbols)
            {
                item.SetActive(false);
            }
            m_winSymbols[ITEM_ID_TO_INDEX[itemId]].SetActive(true);

            // For item 10 the container moves right by 30 for each digit short of eight. A win of
            // 12345 has five digits, so it moves 30 * 3 = 90.
            if (itemId == 10) //对magic/大螳螂/的处理
            {
                m_winSymbolContainer.x += 30 * (8 - win.ToString().Length);
            }
        }

        /// <summary>
        /// 短暂播放中奖效果
        /// </summary>
        public void PlayShortHit(int itemId, int win, Action finishCb)
        {
            // A short hit may also restart while another short hit is running. The other sequences
            // require READY.
            if (m_state != STATE_READY && m_state != STATE_SHORT_HIT)
                return;
            m_state = STATE_SHORT_HIT;
            psJob.AddJob(_PlayShortHit(itemId, win, finishCb));
        }

        /// <summary>
        /// 重置一些为默认参数
        /// </summary>
        void _ResetWinNumberOffsetY(int itemId)
        {
            // Item 10 keeps the stored height. Any other item sits 70 units lower, which is
            // NORMAL_WIN_OFFSET_Y.
            if (itemId == 10)
            {
                m_winGoAdp.y = m_normalWinOriginalY;
            }
            else
            {
                m_winGoAdp.y = m_normalWinOriginalY + NORMAL_WIN_OFFSET_Y;
            }
        }

        IEnumerator _PlayShortHit(int itemId, int win, Action finishCb)
        {
            // Registers _Update so the tween lines advance while this coroutine waits on them.
            Call.instance.AddUpdate(_Update, 0);

            m_surprise.gameObject.SetActive(false);
            m_win.gameObject.SetActive(true);
            m_oddsPanel.gameObject.SetActive(true);
            _DarkAllOdds(true);
            // The hit item's icon and label are set to full colour. An index outside the five
            // icons is ignored by _DarkOdds.
            m_curPrizeIndex = ITEM_ID_TO_INDEX[itemId];
            _DarkOdds(m_curPrizeIndex, false);

            _ShowWinSymbol(itemId, win);

            _ResetWinNumberOffsetY(itemId);
            m_win.text = win.ToString();
            m_win.gameObject.SetActive(true);
            m_winGoAdp.y = m_normalWinOriginalY + NORMAL_WIN_OFFSET_Y;
            m_showWinTw.Reset();
            // The win number grows from 0.8 to full size over 200 ms.
            m_showWinTw.PushTween(0, m_winGoAdp, "scale", 0.8, 1f, 0, 200, null,
                new double[][] { new double[] { 0.75, 0.8 } });
            m_showWinTw.PushEnd();
            m_showWinTw.Start();
            _PlayHitSound(itemId);
            
            //等待动画
            while (m_showWinTw.isPlaying)
            {
                yield return 0;
            }

            // Waits one more frame after the tween ends before going back to ready.
            yield return 0;

            // The updater is removed and the state returns to ready before the callback runs, so
            // the callback can start another sequence.
            Call.instance.Remove(_Update);
            m_state = STATE_READY;
            if (finishCb != null)
            {
                finishCb();
            }
        }

        /// <summary>
        /// 命中某个图标
        /// </summary>
        public void PlayNormal(int itemId, int win, Action finishCb)
        {
            if (m_state != STATE_READY)
                return;
            // The state is set before the coroutine is queued. _FlashOdds toggles only while it
            // stays STATE_PLAY_HIT.
            m_state = STATE_PLAY_HIT;
            psJob.AddJob(_PlayNormal(itemId, win, finishCb));
        }

        /// <summary>
        /// 暗掉某个icon
        /// </summary>
        void _DarkOdds(int index, bool beDark)
        {
            // Indexes outside the five icons are ignored, including the -1 entries of
            // ITEM_ID_TO_INDEX.
            if (index < 0 || index >= m_icons.Length)
            {
                return;
            }
            Color color = beDark ? DARK_COLOR : Color.white;
            m_icons[index].gameObject.GetComponent<UISprite>().color = color;
            // The icon and label are both activated again, because _FlashOdds may have left them
            // hidden.
            m_icons[index].gameObject.SetActive(true);
            m_odds[index].color = color;
            m_odds[index].gameObject.SetActive(true);
        }

        /// <summary>
        /// 全部暗掉/或没暗掉
        /// </summary>
        void _DarkAllOdds(bool beDark)
        {
        }

        /// <summary>
        /// update
        /// </summary>
        void _Update(ICallItem item)
        {
            // Once a sequence is back at ready the updater removes itself, so a forced reset
            // through SetReadyView also stops it.
            if (m_state == STATE_READY)
            {
                Call.instance.Remove(_Update);
                return;
            }
            // passTime is converted from milliseconds to seconds for the tweens; 16 becomes 0.016.
            float s = (float)item.passTime * 0.001f;
            
            m_showWinTw.Update(s);
            m_surpriseTw.Update(s);
            m_darkTw.Update(s);
            m_oddsTw.Update(s);
        }

        IEnumerator _PlayNormal(int itemId, int win, Action finishCb)
        {
            Call.instance.AddUpdate(_Update, 0);

            m_surprise.gameObject.SetActive(false);
            m_win.gameObject.SetActive(false);
            m_oddsPanel.gameObject.SetActive(true);
            _DarkAllOdds(true);
            m_curPrizeIndex = ITEM_ID_TO_INDEX[itemId];
            _DarkOdds(m_curPrizeIndex, false);
            // Starts _FlashOdds on a timer so the hit icon and its label blink while the win
            // number animates.
            Call.instance.AddTimeUpdate(_FlashOdds, 0, 120);

            _ShowWinSymbol(itemId, win);
            
            _ResetWinNumberOffsetY(itemId);
            m_win.text = win.ToString();
            m_win.gameObject.SetActive(true);
            m_showWinTw.Reset();
            // The win number scales up from 0.3 over 400 ms while it fades in from 0.2 over 200
            // ms.
            m_showWinTw.PushTween(0, m_winGoAdp, "scale", 0.3, 1f, 0, 400, null,
                new double[][] { new double[] { 0.75, 0.8 } });
            m_showWinTw.PushTween(0, m_winGoAdp, "alpha", 0.2, 1f, 0, 200, null, null);
            m_showWinTw.PushEnd();
            m_showWinTw.Start();
            _PlayHitSound(itemId);

            //等待动画
            while (m_showWinTw.isPlaying)
            {
                yield return 0;
            }
            
            //等待一会儿，待灯光闪烁动画播放
            yield return new waitTime(1200);

            // Blinking stops here. The icon and label are then forced visible, because the last
            // toggle may have hidden them.
            Call.instance.Remove(_FlashOdds);
            m_icons[m_curPrizeIndex].gameObject.SetActive(true);
            m_odds[m_curPrizeIndex].gameObject.SetActive(true);
            Call.instance.Remove(_Update);
            m_state = STATE_READY;
            if (finishCb != null)
            {
                finishCb();
            }
        }

        void _FlashOdds(ICallItem item)
        {
            // Does nothing outside a normal hit, so a reset to ready halts the blinking even
            // before the timer is removed.
            if (m_state != STATE_PLAY_HIT)
            {
                return;
            }
            GoAdaptor adp = m_icons[m_curPrizeIndex];
            // The icon and label flip together, which keeps them in step.
            if (adp.gameObject.activeSelf)
            {
                adp.gameObject.SetActive(false);
                m_odds[m_curPrizeIndex].gameObject.SetActive(false);
            }
            else
            {
                adp.gameObject.SetActive(true);
                m_odds[m_curPrizeIndex].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 播放惊喜
        /// </summary>
        /// <param name="darkLayer">本来就有的，需要控制的黑暗层</param>
        public void PlaySurprise(GoAdaptor darkLayer, int win, Action onReadyAddMoney, Action finishCb)
        {
            if (m_state != STATE_READY)
            {
                return;
            }
            // The state changes to STATE_PLAY_SURPRISE inside the coroutine, not here.
            psJob.AddJob(_PlaySurprise(darkLayer, win, onReadyAddMoney, finishCb));
        }

        IEnumerator _PlaySurprise(GoAdaptor darkLayer, int win, Action onReadyAddMoney, Action finishCb)
        {
            m_state = STATE_PLAY_SURPRISE;
            Call.instance.AddUpdate(_Update, 0);

            m_win.gameObject.SetActive(false);
           
            // The current depths are saved and restored at the end. Until then the surprise is
            // raised to 21 and the win number to 22, which puts the number above the surprise.
            int surpriseDepth = m_surprise.gameObject.GetComponent<UIWidget>().depth;
            int winDepth = m_win.GetComponent<UIWidget>().depth;
            int upDepth = 20;
            m_surprise.gameObject.GetComponent<UIWidget>().depth = upDepth + 1;
            m_win.GetComponent<UIWidget>().depth = upDepth + 2;
            darkLayer.gameObject.SetActive(false);

            m_darkTw.Reset();
            // The odds panel shrinks to half size over 200 ms and fades out over 190 ms before the
            // surprise appears.
            m_darkTw.PushTween(0, m_oddsPanel, "scale", 1f, 0.5f, 0, 200, null, null);
            m_darkTw.PushTween(0, m_oddsPanel, "alpha", 1f, 0f, 0, 190, null, null);
            m_darkTw.PushEnd();
            m_darkTw.Start();
            while (m_darkTw.isPlaying)
            {
                yield return 0;
            }

            SoundPlayer.Play(Sound.instance.SD_96Magic);
            m_surprise.gameObject.SetActive(true);
            m_surpriseTw.Reset();
            // The surprise fades in over 250 ms and grows from 0.2 to 1.2 over 500 ms. The win
            // number starts 200 ms later, without waiting for this to finish.
            m_surpriseTw.PushTween(0, m_surprise, "alpha", 0.2f, 1, 0, 250, null, null);
            m_surpriseTw.PushTween(0, m_surprise, "scale", 0.2f, 1.2f, 0, 500, null,
                new double[][] { new double[] { 0.8, 0.6 } });
            m_surpriseTw.PushEnd();
            m_surpriseTw.Start();
            yield return new waitTime(200);

            // The surprise always uses the symbol and height of item 10.
            _ShowWinSymbol(10, win);
            _ResetWinNumberOffsetY(10);
            m_win.text = win.ToString();
            m_win.gameObject.SetActive(true);
            m_showWinTw.Reset();
            m_showWinTw.PushTween(0, m_winGoAdp, "scale", 0.3f, 1f, 0, 400, null,
                new double[][] { new double[] { 0.75, 0.8 } });
            m_showWinTw.PushTween(0, m_winGoAdp, "alpha", 0.2f, 1, 0, 200, null, null);
            m_showWinTw.PushEnd();
            m_showWinTw.Start();
            
            //等待动画
            while (m_showWinTw.isPlaying)
            {
                yield return 0;
            }
            
            // onReadyAddMoney fires 1500 ms after the win number has finished appearing. The
            // result then stays on screen for another 3500 ms.
            yield return new waitTime(1500);
            if (onReadyAddMoney != null)
            {
                onReadyAddMoney();
            }

            yield return new waitTime(3500);
            m_showWinTw.Reset();
            // The win number squashes and fades out over 400 ms, alongside the surprise closing.
            // Only the surprise tween is waited for, and at 450 ms it is the longer one.
            m_showWinTw.PushTween(0, m_winGoAdp, "scaleY", 1f, 0.2f, 0, 400, null,
                new double[][] { new double[] { 0.75, 0.8 } });
            m_showWinTw.PushTween(0, m_winGoAdp, "scaleX", 1f, 0.7f, 0, 400, null,
                new double[][] { new double[] { 0.75, 0.8 } });
            m_showWinTw.PushTween(0, m_winGoAdp, "alpha", 1f, 0f, 0, 400, null, null);
            m_showWinTw.PushEnd();
            m_showWinTw.Start();

            m_surpriseTw.Reset();
            m_surpriseTw.PushTween(0, m_surprise, "alpha", 1f, 0.2f, 0, 450, null, null);
            m_surpriseTw.PushTween(0, m_surprise, "scaleY", 1.2f, 0.2f, 0, 400, null,
                new double[][] { new double[] { 0.8, 0.6 } });
            m_surpriseTw.PushTween(0, m_surprise, "scaleX", 1.2f, 0.7f, 0, 400, null,
                new double[][] { new double[] { 0.8, 0.6 } });
            m_surpriseTw.PushEnd();
            m_surpriseTw.Start();

            while (m_surpriseTw.isPlaying)
            {
                yield return 0;
            }
            
            // Original depths are restored before the odds panel comes back.
            m_surprise.gameObject.GetComponent<UIWidget>().depth = surpriseDepth;
            m_win.GetComponent<UIWidget>().depth = winDepth;
            m_win.gameObject.SetActive(false);
            m_oddsPanel.gameObject.SetActive(true);
            m_surprise.gameObject.SetActive(false);

            m_darkTw.Reset();
            // Scale is reset before the fade-in because the earlier tween left it at 0.5.
            m_oddsPanel.scale = 1f;
            m_darkTw.PushTween(0, m_oddsPanel, "alpha", 0f, 1, 0, 250, null, null);
            m_darkTw.PushEnd();
            m_darkTw.Start();
            while (m_darkTw.isPlaying)
            {
                yield return 0;
            }
            // Scale and alpha are pinned to 1 once the fade-in ends.
            m_oddsPanel.scale = 1f;
            m_oddsPanel.alpha = 1f;
            m_state = STATE_READY;
            Call.instance.Remove(_Update);
            if (finishCb != null)
            {
                finishCb();
            }
        }

        /// <summary>
        /// 播放赔率翻2倍的效果
        /// </summary>
        public void PlayOddsX2(GoAdaptor darkLayer, Action cb)
        {
            if (m_state != STATE_READY)
            {
                return;
            }
            psJob.AddJob(_PlayOddsX2(darkLayer, cb));
        }

        IEnumerator _PlayOddsX2(GoAdaptor darkLayer, Action cb)
        {
            Call.instance.AddUpdate(_Update, 0);
            m_state = STATE_PLAY_ODDS_X_2;
            m_win.gameObject.SetActive(false);
            m_surprise.gameObject.SetActive(false);

            // Each label is moved under its icon for the duration, so the icon's scale pulse also
            // scales the label. The original parents are stored so the labels can be put back at
            // the end.
            Transform[] originalParent = new Transform[m_odds.Length];
            for (int i = 0; i < m_odds.Length; i++)
            {
                originalParent[i] = m_odds[i].gameObject.transform.parent;
            }
            for (int i = 0; i < m_odds.Length; i++)
            {
                m_odds[i].gameObject.transform.parent = m_icons[i].gameObject.transform;
            }

            m_oddsX2Container.SetActive(true);
            // Each effect restarts from its first frame. The callback hides the shared container
            // when an effect finishes.
            foreach (var item in m_oddsX2Effects)
            {
                item.SetBeginIndex(0);
                item.Play(1, _OnOddsX2EffectFinish);
            }
            yield return new waitTime(80);
            SoundPlayer.Play(Sound.instance.SD_96Magic);

            // Icons are handled one at a time, 160 ms apart. Each label switches to twice the
            // configured odds, the icon swells to 1.6 and back over 400 ms, and its light flashes
            // from 0.3 to full and then out.
            int counts = 0;
            while (counts < 5)
            {
                // TweenLine.Get gives a separate tween line for each icon, so the staggered pulses
                // overlap. These lines are not advanced by _Update.
                TweenLine tw = TweenLine.Get(true);
                m_odds[counts].text = "x" + Convert.ToString(SG_GameApp.instance.m_cmdJoinLobbyComplete.m_gameSetting.m_bonusLionOdds[counts] * 2);
                GoAdaptor adp = new GoAdaptor(m_odds[counts].gameObject);
                tw.PushTween(0, m_icons[counts], "scale", 1, 1.6f, 0, 200, null, new double[][] { new double[] { 0.5, 0.3 } });
                tw.PushTween(0, m_icons[counts], "scale", 1.6f, 1, 200, 400, null, new double[][] { new double[] { 0.5, -0.3 } });

                m_iconLights[counts].gameObject.SetActive(true);
                tw.PushTween(0, m_iconLights[counts], "alpha", 0.3f, 1, 0, 200, null, new double[][] { new double[] { 0.5, 0.3 } });
                tw.PushTween(0, m_iconLights[counts], "alpha", 1f, 0f, 200, 400, null, new double[][] { new double[] { 0.5, -0.3 } });

                tw.PushEnd();
                tw.Start();
                yield return new waitTime(160);
                counts++;
            }
            // Waits 1000 ms after the last icon starts, well past its 400 ms pulse, before the
            // labels are moved back to their own parents.
            yield return new waitTime(1000);
            for (int i = 0; i < originalParent.Length; i++)
            {
                m_odds[i].gameObject.transform.parent = originalParent[i];
            }

            Call.instance.Remove(_Update);
            m_state = STATE_READY;
            if (cb != null)
            {
                cb();
            }
        }

        void _OnOddsX2EffectFinish()
        {
            // Each effect calls this when it finishes. After the first call has hidden the
            // container, later calls change nothing.
            if (m_oddsX2Container.activeSelf)
            {
                m_oddsX2Container.SetActive(false);
            }
        }
        
    }
}
