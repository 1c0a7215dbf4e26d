/*
 * Drives one slot position. It owns a fake and a real reel controller, forwards each frame's
 * elapsed time to whichever is selected, and plays the win effect for the symbol the reel stopped
 * on. Start finds the named child objects, builds both reel controllers and the tween lines that
 * jolt or settle the spin panel, then selects the fake reel. PlaySymbolEffect picks a bonus
 * animation, a wild animation or a flash by symbol id and sets bePlayingEffect, which the finish
 * callbacks clear. ClearAllEffect hides every effect and shows the spin panel again. Mode switches
 * and the dark overlay are left alone while the active reel is rolling.
 */
using UnityEngine;

namespace SeasonsGreetings
{
    /// <summary>
    /// Integer states reported by SpinCtl.state; SlotMgt compares against STATE_SPIN and STATE_FIN.
    /// </summary>
    class SpinCtlState
    {
        public const int STATE_NONE = 0;
        public const int STATE_READY = 1;
        public const int STATE_SPIN = 2;
        public const int STATE_STOPABLE = 3;
        public const int STATE_HAND_UP = 4;
        public const int STATE_STOPING = 5;
        public const int STATE_FIN = 6;
    }
    class SlotCtl : MonoBehaviour
    {
        private FakeSpinCtl m_fakeSpinCtl;
        private RealSpinCtl m_realSpinCtl;
        /// <summary>
        /// The controller in use, one of the two above; Update drives it and spinCtl exposes it to
        /// SlotMgt.
        /// </summary>
        private SpinCtl m_spinCtl;
        private BonusSpriteAnimationCtl m_bonusAnimationCtl;
        private SGUISpriteAnimation m_wildAnimationCtl;
        private SymbolFlashCtl m_flashCtl;

        private GameObject[] m_slotSymbols;

        /// <summary>
        /// True from PlaySymbolEffect until the effect's finish callback or ClearAllEffect clears
        /// it.
        /// </summary>
        private bool m_bePlayingEffect;
        private int m_playSymbolId;
        private GameObject m_spinPanel;

        // Use this for initialization
        void Start()
        {
            m_bonusAnimationCtl = new BonusSpriteAnimationCtl(transform.FindChild("SymbolAnimation_bonus").gameObject);
            m_bonusAnimationCtl.Show(false);
            // No prefix is passed, so every sprite in the wild object's atlas becomes a frame, in
            // name order.
            m_wildAnimationCtl = new SGUISpriteAnimation(transform.FindChild("SymbolAnimation_wild").gameObject);
            m_wildAnimationCtl.Show(false);
            m_wildAnimationCtl.framesPerSecond = 15;
            m_flashCtl = new SymbolFlashCtl(transform.FindChild("SymbolFlash").gameObject);

            m_spinPanel = transform.FindChild("SpinPanel").gameObject;
            // The SpinSymbol_ children of the spin panel are shared by both the fake and the real
            // reel controller.
            m_slotSymbols = Utility.FindChildsStartWithName(m_spinPanel, "SpinSymbol_");
            GameObject fakeSpinPanel = transform.FindChild("FakeSpin").gameObject;
            GoAdaptor panelGo = new GoAdaptor(m_spinPanel);
            TweenLine fakeSpinTweenLine = new TweenLine(false);
            // Drops the panel 15 below its rest y and tweens it back over the 0 to 100 span.
            // panelGo.y is read here, so the rest position is fixed at Start.
            fakeSpinTweenLine.PushTween(0, panelGo, "y", panelGo.y - 15, panelGo.y, 0, 100, null,
                                        new double[][]{
                    new double[]{0.01,0.3},
                    new double[]{0.8,0.3}
                });
            fakeSpinTweenLine.PushEnd();
            m_fakeSpinCtl = new FakeSpinCtl(m_slotSymbols, fakeSpinPanel, "FakeSpin_", fakeSpinTweenLine, new int[] { 1 });

            // The upper and lower bounds are taken 142 above and below the panel's y at Start, so
            // moving the panel before Start shifts them.
            m_realSpinCtl = new RealSpinCtl(m_spinPanel, m_slotSymbols, new int[] { 1 },         // WILD
                new int[] { 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 },                                         // 旋轉前去除的圖示
                Define.TRANS_SYMBOL_ID_TO_SPRITE_NAME,
                m_spinPanel.transform.localPosition.y + 142,
                m_spinPanel.transform.localPosition.y - 142,
                142
            );

            TweenLine spinTweenLine = new TweenLine(false);
            // Tweens the real reel's velocity property from 25 to 30 across the 0 to 1500 span.
            spinTweenLine.PushTween(0, m_realSpinCtl, "velocity", 25, 30, 0, 1500, null,
                                        new double[][]{
                    new double[]{0.4,0.5}
                });
            spinTweenLine.PushEnd();

            TweenLine STWLine = new TweenLine(false);
            STWLine.PushTween(0, panelGo, "y", panelGo.y - 15 , panelGo.y, 0, 100, null,
                                                    new double[][]{
                    new double[]{0.5,-0.2}
                });
            STWLine.PushEnd();

            TweenLine EndTWLine = new TweenLine(false);
            // Starts the panel 137 (142 - 5) above rest and settles it back over the 0 to 800
            // span; the real reel takes STWLine and EndTWLine together as its stop tweens.
            EndTWLine.PushTween(0, panelGo, "y", panelGo.y + 142 - 5, panelGo.y, 0, 800, null,
                                        new double[][]{
                    new double[]{0.8,0.3},new double[]{0.93,0.09}
                });
            EndTWLine.PushEnd();
            m_realSpinCtl.SetSpinTweenLine(spinTweenLine, new TweenLine[] { STWLine, EndTWLine });


            SetReelMode(false);
        }

        public void SetReelMode(bool beRealMode)
        {
            // A switch requested mid-roll is ignored, so a reel always finishes with the
            // controller it started on.
            if (m_spinCtl != null && m_spinCtl.isRolling)
            {
                return;
            }
            if (beRealMode)
            {
                m_spinCtl = m_realSpinCtl;
            }
            else
            {
                m_spinCtl = m_fakeSpinCtl;
            }
        }
        public bool bePlayingEffect
        {
            get
            {
                return m_bePlayingEffect;
            }
        }
        // Update is called once per frame
        void Update()
        {
            if (m_spinCtl != null)
            {
                // Time.deltaTime is in seconds, unlike the millisecond passTime that Call
                // callbacks receive.
                m_spinCtl.Update(Time.deltaTime);
            }
        }

        public SpinCtl spinCtl
        {
            get { return m_spinCtl; }
        }

        public void ClearAllEffect()
        {
            m_bonusAnimationCtl.Show(false);
            m_bonusAnimationCtl.Reset();
            m_wildAnimationCtl.Show(false);
            m_flashCtl.Show(false);
            SetSymbolDark(false);
            m_bePlayingEffect = false;
            m_spinPanel.SetActive(true);
        }
        public void SetSymbolDark(bool beDark)
        {
            // While rolling, the overlay keeps its current state.
            if (m_spinCtl.isRolling)
            {
                return;
            }
            m_flashCtl.SetDark(beDark);
        }


        public void PlaySymbolEffect()
        {
            if (m_spinCtl.isRolling)
            {
                return;
            }
            SetSymbolDark(false);
            int symbolId = m_spinCtl.curSymbolId;
            m_playSymbolId = symbolId;
            m_bePlayingEffect = true;
            switch (symbolId)
            {
                case 8:         // BONUS
                    // Bonus hides the reel and plays one of three animations chosen by
                    // m_cmdMainSpinAck's prize type 4, 5 or 6. For any other prize type nothing is
                    // shown, and bePlayingEffect stays true until ClearAllEffect.
                    m_spinPanel.SetActive(false);
                    switch (SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType)
                    {
                        case 4:
                            m_bonusAnimationCtl.Show(true);
                            m_bonusAnimationCtl.PlayBonus1Animation(_OnBonusPlayFinish);
                            break;
                        case 5:
                            m_bonusAnimationCtl.Show(true);
                            m_bonusAnimationCtl.PlayBonus2Animation(_OnBonusPlayFinish);
                            break;
                        case 6:
                            m_bonusAnimationCtl.Show(true);
                            m_bonusAnimationCtl.PlayBonus3Animation(_OnBonusPlayFinish);
                            break;
                    }
                    break;
                case 10:        // WILD
                    m_spinPanel.SetActive(false);
                    m_wildAnimationCtl.Show(true);
                    // Rewinds to frame 0 so the one-pass Play runs the full sequence. A timed Call
                    // callback also clears bePlayingEffect, apart from the animation's own finish.
                    m_wildAnimationCtl.SetBeginIndex(0);
                    m_wildAnimationCtl.Play(1, _OnWildPlayFinish);
                    Call.instance.AddTimeUpdate((ICallItem item) => { m_bePlayingEffect = false; }, 1, 400);
                    break;
                case 1:         // WHEEL
                case 2:         // SLAY
                case 3:         // CHRISTMAS TREE
                case 4:         // SANTA
                case 5:         // GIFT
                case 6:         // CANE
                case 7:         // MITTEN
                    m_flashCtl.Show(true);
                    m_flashCtl.PlayFlash(_OnFlashSymbolFinish);
                    break;
                default:
                    // Ids other than 1 to 8 and 10 throw, 9 included.
                    throw new System.Exception(string.Format("Play Unknown Symbol Effecct, id:{0}", symbolId));
            }
        }

        void _OnWildPlayFinish()
        {
            m_bePlayingEffect = false;
            // After the first pass, the wild animation loops with count 0 until ClearAllEffect
            // hides it, which makes its update unregister.
            m_wildAnimationCtl.Play(0);
        }

        void _OnBonusPlayFinish()
        {
            m_bePlayingEffect = false;
        }

        void _OnFlashSymbolFinish()
        {
            m_bePlayingEffect = false;
            m_flashCtl.Show(false);
        }

    }
}
