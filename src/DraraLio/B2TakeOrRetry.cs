/*
 * Runs the take-or-retry board of a bonus round. PlayShowBoard opens it with a frame animation,
 * PlayWaitSelect holds it open while the take and retry prompts alternate, and PlayHideBoard plays
 * the closing frames. A choice can come from a button, the auto-select timer or ForceTake. It is
 * accepted once, flashes the chosen prompt and then passes true for take or false for retry to the
 * callback. Timing runs through Call registrations, which _HideAll removes so nothing from an
 * earlier step keeps running.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DraraLio
{
    class B2TakeOrRetry : MonoBehaviour
    {
        [SerializeField]
        MGSpriteAnimationEx m_boardAnima;
        [SerializeField]
        UISprite[] m_fontTake;
        [SerializeField]
        UISprite[] m_fontRetry;
        [SerializeField]
        BoxCollider2D m_btnTake;
        [SerializeField]
        BoxCollider2D m_btnRetry;

        /// <summary>
        /// Points at m_fontTake or m_fontRetry, whichever was chosen; _ShowClickFlash toggles every
        /// sprite in it.
        /// </summary>
        UISprite[] m_clickFlashObj;
        Action<bool> m_beTakeClickCb;

        int m_clickFlashCounts;
        bool m_btnClickIsTake = false;

        /// <summary>
        /// Set only by PlayWaitSelect and cleared by the first accepted click, so later clicks,
        /// auto-selects and ForceTake calls are ignored.
        /// </summary>
        bool m_beWaitClick = false;

        static readonly string[] TR_BOARD_OPEN = new string[]
        {
        "trb_181",
        "trb_182",
        "trb_183",
        "trb_184",
        "trb_185",
        "trb_186",
        "trb_187",
        "trb_188",
        "trb_189",
        "trb_190",
        "trb_191",
        "trb_192",
        "trb_193",
        "trb_194",
        "trb_199",
        "trb_200",
        "trb_201",
        "trb_227",
        };

        static readonly string[] TR_BOARD_CLOSE = new string[]
        {
        "trb_227",
        "trb_231",
        "trb_232",
        "trb_233",
        "trb_234",
        };
        void Start()
        {
            m_boardAnima.Init();
            UIEventListener.Get(m_btnRetry.gameObject).onClick = _OnRetryBtnClick;
            UIEventListener.Get(m_btnTake.gameObject).onClick = _OnTakeBtnClick;
        }
        #region UI事件
        void _OnRetryBtnClick(GameObject g)
        {
            if (!m_beWaitClick)
            {
                return;
            }
            m_beWaitClick = false;

            foreach (var ui in m_fontRetry)
            {
                ui.gameObject.SetActive(false);
            }
            foreach (var ui in m_fontTake)
            {
                ui.gameObject.SetActive(false);
            }

            SoundPlayer.Play(Sound.instance.SD_46Start_01, false);
            MG_GameApp.instance.bonus2Stage.HideWinNumber();

            m_btnClickIsTake = false;
            m_clickFlashCounts = 5;
            m_clickFlashObj = m_fontRetry;

            // The chosen array needs at least two sprites: index 1 starts shown and index 0
            // hidden.
            m_clickFlashObj[1].gameObject.SetActive(true);
            m_clickFlashObj[0].gameObject.SetActive(false);
            // Stops the alternating prompt so it cannot overwrite the chosen one during the flash.
            Call.instance.Remove(_ShowTakeOrRetry);
            Call.instance.AddTimeUpdate(_ShowClickFlash, 0, 120);
        }
        void _OnTakeBtnClick(GameObject g)
        {
            if (!m_beWaitClick)
            {
                return;
            }
            m_beWaitClick = false;
            foreach (var ui in m_fontRetry)
            {
                ui.gameObject.SetActive(false);
            }
            foreach (var ui in m_fontTake)
            {
                ui.gameObject.SetActive(false);
            }

            SoundPlayer.Play(Sound.instance.SD_46Start_01, false);
            MG_GameApp.instance.bonus2Stage.HideWinNumber();

            m_btnClickIsTake = true;
            m_clickFlashCounts = 5;
            m_clickFlashObj = m_fontTake;

            m_clickFlashObj[1].gameObject.SetActive(true);
            m_clickFlashObj[0].gameObject.SetActive(false);
            Call.instance.Remove(_ShowTakeOrRetry);
            Call.instance.AddTimeUpdate(_ShowClickFlash, 0, 120);
        }
        #endregion
        /// <summary>
        /// Over five ticks, starting with [0] hidden and [1] shown, the pair swaps five times and
        /// ends with [0] shown and [1] hidden before the callback runs.
        /// </summary>
        void _ShowClickFlash(ICallItem it)
        {
            foreach (var f in m_clickFlashObj)
            {
                f.gameObject.SetActive(!f.gameObject.activeSelf);
            }

            --m_clickFlashCounts;
            if (m_clickFlashCounts <= 0)
            {
                // The timer is removed before the callback, so the callback fires once. If
                // _HideAll runs first, the flash is cancelled and the callback never runs.
                Call.instance.Remove(_ShowClickFlash);
                if (m_beTakeClickCb != null)
                {
                    m_beTakeClickCb(m_btnClickIsTake);
                }
            }
        }
        #region 全都部隐藏
        /// <summary>
        /// Clears every Call registration and sprite of this board, including the buttons, which
        /// the click handlers leave active.
        /// </summary>
        void _HideAll()
        {
            Call.instance.Remove(_ShowClickFlash);
            Call.instance.Remove(_ShowTakeOrRetry);

            m_boardAnima.Show(false);

            foreach (var f in m_fontTake)
            {
                f.gameObject.SetActive(false);
            }
            foreach (var f in m_fontRetry)
            {
                f.gameObject.SetActive(false);
            }

            m_btnRetry.gameObject.SetActive(false);
            m_btnTake.gameObject.SetActive(false);
        }
        #endregion

        #region IEnumerator
        public IEnumerator PlayShowBoard()
        {
            _HideAll();
            gameObject.SetActive(true);

            // Plays the opening frames at 15 frames per second and yields each frame until the
            // animation stops.
            m_boardAnima.framesPerSecond = 15;
            m_boardAnima.ResetAnimationFrames(TR_BOARD_OPEN);
            m_boardAnima.SetBeginIndex(0);
            m_boardAnima.Show(true);
            m_boardAnima.Play(1);

            while (m_boardAnima.isPlaying)
            {
                yield return 0;
            }
        }
        public void PlayWaitSelect(Action<bool> beTakeClickCb, bool beAutoSelect, bool beAutoSelectTake)
        {
            m_beWaitClick = true;

            m_beTakeClickCb = beTakeClickCb;
            _HideAll();
            gameObject.SetActive(true);

            m_boardAnima.ResetAnimationFrames(TR_BOARD_OPEN);
            // Shows the final opening frame without playing, so the board appears already open.
            m_boardAnima.SetBeginIndex(m_boardAnima.frames - 1);
            m_boardAnima.Show(true);

            // Called directly so a prompt appears at once. _HideAll has hidden retry, so the retry
            // prompt comes up first.
            _ShowTakeOrRetry(null);
            Call.instance.AddTimeUpdate(_ShowTakeOrRetry, 0, 800);

            if (beAutoSelect)
            {
                if (beAutoSelectTake)
                {
                    // The auto choice goes through a timed Call registration; the m_beWaitClick
                    // guard keeps any repeat from counting.
                    Call.instance.AddTimeUpdate((ICallItem it) =>
                    {
                        _OnTakeBtnClick(null);
                    }, 1, 100);
                }
                else
                {
                    Call.instance.AddTimeUpdate((ICallItem it) =>
                    {
                        _OnRetryBtnClick(null);
                    }, 1, 100);
                }
            }
            else
            {
                // Buttons are shown only for a manual choice; with auto-select they stay hidden
                // after _HideAll.
                m_btnRetry.gameObject.SetActive(true);
                m_btnTake.gameObject.SetActive(true);
            }
        }

        public void ForceTake()
        {
            _OnTakeBtnClick(null);
        }

        void _ShowTakeOrRetry(ICallItem it)
        {
            // Alternates by checking which prompt is up: a shown retry switches to take, anything
            // else to retry, and each switch plays a move sound.
            var retryShown = m_fontRetry[0].gameObject.activeSelf;

            foreach (var f in m_fontTake)
            {
                f.gameObject.SetActive(false);
            }
            foreach (var f in m_fontRetry)
            {
                f.gameObject.SetActive(false);
            }

            SoundPlayer.Play(Sound.instance.SD_27Move_01, false);
            if (retryShown)
            {
                m_fontTake[0].gameObject.SetActive(true);
            }
            else
            {
                m_fontRetry[0].gameObject.SetActive(true);
            }
        }

        public IEnumerator PlayHideBoard()
        {
            _HideAll();
            gameObject.SetActive(true);

            // Closing plays at 12 frames per second, and the board is hidden once it ends.
            m_boardAnima.framesPerSecond = 12;
            m_boardAnima.ResetAnimationFrames(TR_BOARD_CLOSE);
            m_boardAnima.SetBeginIndex(0);
            m_boardAnima.Show(true);
            m_boardAnima.Play(1);

            while (m_boardAnima.isPlaying)
            {
                yield return 0;
            }

            m_boardAnima.Show(false);
        }
        #endregion
    }
}
