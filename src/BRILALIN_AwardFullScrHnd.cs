/*
 * Plays a full-screen prize title. showAward picks the word sprite from the prize id and grows the
 * word from 0.3 to full size. The word then pulses up to 1.2 and back and spins a full turn twice
 * while a background sprite animation runs. After that, everything is hidden and the caller's
 * callback runs. Each stage ends when NGUI's tweener calls a method by name on this object
 * (eventReceiver plus callWhenFinished), so once started the chain _onToBigOK, _onScaleBigOK,
 * _onScaleOK, _doRotate, _onRotateOK runs by itself. One TweenScale is reused for every scale
 * stage, and m_v3 is shared scratch space. Awake must run before init or showAward.
 */
using UnityEngine;
using System.Collections;


public class BRILALIN_AwardFullScrHnd : MonoBehaviour {
        // +++ Delegate +++
        public delegate void cbFunc();

        // +++ Public +++
        public UISprite m_sptWord;
        /// <summary>
        /// Background animation shown with the word; it is hidden as soon as the last rotation
        /// ends, before the 0.5 s finish delay.
        /// </summary>
        public iG_UISpriteAnimation m_aniBg;

        // +++ Private +++
        private readonly float DEF_WORD_BIG_TIME = 1.0f;                                                // 全螢幕大獎字樣，放大時間
        /// <summary>
        /// The pulse takes two of these, one up and one down, so the word reaches its final size
        /// 1.0 + 0.2 + 0.2 = 1.4 s after showAward.
        /// </summary>
        private readonly float DEF_WORD_SCALE_TIME = 0.2f;                                              // 全螢幕大獎字樣，微調大小時間
        private readonly float DEF_WORD_ROTATE_TIME = 1.8f;                                             // 全螢幕大獎字樣，旋轉時間
        private readonly float DEF_DELAY_TO_FINISH = 0.5f;                                              // 全螢幕大獎字樣，延遲結束時間
        /// <summary>
        /// Each turn lasts DEF_WORD_ROTATE_TIME, so with 2 turns the spin stage takes 3.6 s, and a
        /// whole show runs 1.4 + 3.6 + 0.5 = 5.5 s.
        /// </summary>
        private readonly int m_iRotateTimes = 2;                                                        // 全螢幕大獎字樣，旋轉次數
        private readonly string m_szWordName = "AwardWord_";                                            // 全螢幕大獎字樣的Sprite名
        private TweenScale m_twScale;                                                                   // TweenScale
        private TweenRotation m_twRotation;                                                             // TweenTotation
        private Vector3 m_v3;                                                                           // 計算用Vector3
        /// <summary>
        /// Counts finished turns; _onScaleOK sets it to zero before the first turn of each show.
        /// </summary>
        private int m_iCount;                                                                           // 計算用次數
        /// <summary>
        /// Keeps the running finish coroutine so init and showAward can stop that same instance and
        /// drop its pending callback.
        /// </summary>
        private IEnumerator m_delay;                                                                    // 延遲秒數器

        // +++ Function +++
        void Awake() {
                // These checks only log, and Awake carries on.
                if (m_sptWord == null) {
                        Debug.LogError("UISprite m_sptWord null");
                }

                if (m_aniBg == null) {
                        Debug.LogError("iG_UISpriteAnimation m_aniBg null");
                }

                this.m_v3 = new Vector3();

                //場景層TweenScale設定
                GameObject t_goWord = m_sptWord.gameObject;
                // An existing TweenScale on the word object is taken over and reconfigured; a new
                // one is added only when none is there.
                this.m_twScale = t_goWord.GetComponent<TweenScale>();

                if (this.m_twScale == null) {
                        this.m_twScale = t_goWord.AddComponent<TweenScale>();
                }

                this.m_twScale.enabled = false;
                this.m_twScale.style = UITweener.Style.Once;
                // The receiver is fixed here, but callWhenFinished is chosen per stage in
                // showAward, _onToBigOK and _onScaleBigOK.
                this.m_twScale.eventReceiver = this.gameObject;

                this.m_twRotation = t_goWord.GetComponent<TweenRotation>();

                if (this.m_twRotation == null) {
                        this.m_twRotation = t_goWord.AddComponent<TweenRotation>();
                }

                this.m_twRotation.enabled = false;
                this.m_twRotation.style = UITweener.Style.Once;
                // The spin settings never change after this point; each turn runs from z 0 to z
                // -360, one full turn.
                this.m_twRotation.duration = DEF_WORD_ROTATE_TIME;

                this.m_v3.x = 0.0f;
                this.m_v3.y = 0.0f;
                this.m_v3.z = 0.0f;

                this.m_twRotation.from = this.m_v3;
                this.m_v3.z = -360.0f;
                this.m_twRotation.to = this.m_v3;

                this.m_twRotation.eventReceiver = this.gameObject;
                // The finish callback is a method name string, so renaming _onRotateOK breaks the
                // chain with no compile error.
                this.m_twRotation.callWhenFinished = "_onRotateOK";
        }

        void Start() {
                // The component has no Update, so disabling it does not stop the tweens, which are
                // separate components.
                this.enabled = false;
        }

        /// <summary>
        /// Hides the word and background and disables the tweens and animation. It also stops a
        /// pending finish coroutine, so that coroutine's callback never fires.
        /// </summary>
        public void init() {
                if (this.m_sptWord != null) {
                        this.m_sptWord.gameObject.SetActive(false);
                }

                if (this.m_aniBg != null) {
                        this.m_aniBg.gameObject.SetActive(false);
                }

                this.m_aniBg.enabled = false;
                this.m_twScale.enabled = false;
                this.m_twRotation.enabled = false;

                if (this.m_delay != null) {
                        this.StopCoroutine(this.m_delay);
                        this.m_delay = null;
                }
        }

        public void clear() {
                this.init();
        }

        // +++ Function +++
        public cbFunc m_callback;

        public void showAward(int prizeID, cbFunc callback = null) {
                // While either tween is enabled a new call is ignored, and so is its callback.
                // During the final 0.5 s delay both tweens are off, so a call there is accepted,
                // and stopping m_delay drops the earlier callback.
                if (this.m_twScale.enabled || this.m_twRotation.enabled) {
                        return;
                }

                this.m_callback = callback;

                if (this.m_delay != null) {
                        this.StopCoroutine(this.m_delay);
                        this.m_delay = null;
                }

                // 設定大獎字樣
                this.m_sptWord.spriteName = this.m_szWordName + prizeID;

                // The sprite name is the prefix plus the id, so prizeID 3 shows "AwardWord_3".
                // Scale z stays 1 in every stage; only x and y change.
                this.m_v3.x = 0.3f;
                this.m_v3.y = 0.3f;
                this.m_v3.z = 1.0f;

                this.m_twScale.from = this.m_v3;
                // value is set along with from so the word starts at 0.3 instead of keeping the
                // size left by the last show.
                this.m_twScale.value = this.m_v3;
                this.m_twScale.ResetToBeginning();

                this.m_v3.x = 1.0f;
                this.m_v3.y = 1.0f;

                this.m_twScale.to = this.m_v3;
                this.m_twScale.duration = this.DEF_WORD_BIG_TIME;
                // When this 1 s grow ends, the tweener calls _onToBigOK.
                this.m_twScale.callWhenFinished = "_onToBigOK";
                this.m_twScale.enabled = true;
                this.m_sptWord.gameObject.SetActive(true);

                this.m_aniBg.ResetToBeginning(false);
                this.m_aniBg.enabled = true;
                this.m_aniBg.gameObject.SetActive(true);

                // 全螢幕大獎字樣
                BRILALIN_GlobalResource.Instance.SndMgr.Play( this._getVoiceClip(prizeID), false, -1, -1 );

                // 全螢幕大獎
                BRILALIN_GlobalResource.Instance.SndMgr.Play(BRILALIN_GlobalResource.Instance.SndMgr.NOR_SE_AWARD_BIG, false, -1, -1);
        }

        // 中獎文字的語音
        public AudioClip _getVoiceClip( int prizeID)
        {
                // Ids 1 to 17 each map to one clip of the sound manager. Any other id leaves
                // result null, and showAward passes that null straight to SndMgr.Play.
                AudioClip result = null;
                switch(prizeID)
                {
                case  1:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_HIGH_ODDS;
                        break;
                
                case  2:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_SAME_PEOPLE;
                        break;
                        
                case  3:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_LAST_1;
                        break;

                case  4:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_LAST_2;
                        break;

                case  5:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_LAST_3;
                        break;

                case  6:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_RANDOM;
                        break;

                case  7:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_FOUR_SIDE;
                        break;

                case  8:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_FOUR_PEOPLE;
                        break;

                case  9:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_BULL;
                        break;

                case 10:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_MONK;
                        break;

                case 11:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_BOY;
                        break;

                case 12:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_MONKEY;
                        break;

                case 13:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_RED;
                        break;

                case 14:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_GREEN;
                        break;

                case 15:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_YELLOW;
                        break;

                case 16:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_ALL_LIGHT;
                        break;

                case 17:
                        result = BRILALIN_GlobalResource.Instance.SndMgr.NOR_VOICE_BONUS;
                        break;
                }

                return result;
        }

        /// <summary>
        /// Called by name when the 1 s grow ends; it reuses the same tween to go from 1.0 to 1.2 in
        /// 0.2 s.
        /// </summary>
        private void _onToBigOK() {
                this.m_v3.x = 1.0f;
                this.m_v3.y = 1.0f;
                this.m_v3.z = 1.0f;

                this.m_twScale.from = this.m_v3;
                this.m_twScale.value = this.m_v3;
                this.m_twScale.ResetToBeginning();

                this.m_v3.x = 1.2f;
                this.m_v3.y = 1.2f;

                this.m_twScale.to = this.m_v3;
                this.m_twScale.duration = this.DEF_WORD_SCALE_TIME;
                this.m_twScale.callWhenFinished = "_onScaleBigOK";
                this.m_twScale.enabled = true;
        }

        /// <summary>
        /// Called by name after the 0.2 s pulse up; it tweens back from 1.2 to 1.0 in 0.2 s and
        /// then hands on to _onScaleOK.
        /// </summary>
        private void _onScaleBigOK() {
                this.m_v3.x = 1.2f;
                this.m_v3.y = 1.2f;
                this.m_v3.z = 1.0f;

                this.m_twScale.from = this.m_v3;
                this.m_twScale.value = this.m_v3;
                this.m_twScale.ResetToBeginning();

                this.m_v3.x = 1.0f;
                this.m_v3.y = 1.0f;

                this.m_twScale.to = this.m_v3;
                this.m_twScale.duration = this.DEF_WORD_SCALE_TIME;
                this.m_twScale.callWhenFinished = "_onScaleOK";
                this.m_twScale.enabled = true;
        }

        private void _onScaleOK() {
                this.m_iCount = 0;
                this._doRotate();
        }

        private void _doRotate() {
                // A Once tween that has finished stays at its end, so it is reset to z 0 before
                // being enabled again; without this the second turn would not play.
                this.m_twRotation.ResetToBeginning();
                this.m_twRotation.enabled = true;
        }

        private void _onRotateOK() {
                this.m_iCount++;

                // With m_iRotateTimes 2, the first call brings the count to 1 and starts another
                // turn. The second call brings it to 2, hides the background and starts the 0.5 s
                // delay.
                if (this.m_iCount >= this.m_iRotateTimes) {
                        this.m_aniBg.gameObject.SetActive(false);
                        this.m_aniBg.enabled = false;

                        this.m_delay = this._delayToFinish();
                        this.StartCoroutine(this.m_delay);
                }
                else {
                        this._doRotate();
                }
        }

        /// <summary>
        /// clear() runs before the callback, so a callback that starts a new showAward keeps its
        /// new title and tweens.
        /// </summary>
        private IEnumerator _delayToFinish() {
                yield return new WaitForSeconds(this.DEF_DELAY_TO_FINISH);

                // m_delay is cleared before clear() so init does not try to stop the coroutine
                // that is running now.
                this.m_delay = null;
                cbFunc t_callback = this.m_callback;
                this.clear();

                if (t_callback != null) {
                        t_callback.Invoke();
                }
        }
}
