/*
 * Pulses this object between 0.7 and 1.0 scale a set number of times, then hides it and calls
 * back. play stores the callback and count, activates the object and starts _toBig. The tween's
 * name-based finish callback then alternates _toBig and _toSmall, and _onScaleTurnOK counts each
 * full small-big-small cycle.
 */
using UnityEngine;


public class BRILALIN_AwardScaleBall : MonoBehaviour {
        // +++ Delegate +++
        public delegate void cbFunc();

        // +++ Private +++
        private readonly float DEF_SCALE_TIME = 0.15f;              // 到大到小的時間
        private TweenScale m_twScale;                               // TweenScale
        private GameObject m_go;                                    // GameObject
        private Vector3 m_v3Big;                                    // 大
        private Vector3 m_v3Small;                                  // 小
        private int m_iTimes;                                       // 次數
        /// <summary>
        /// Not reset by play; it returns to zero through init when a run completes or when clear is
        /// called.
        /// </summary>
        private int m_iCount;                                       // 紀錄次數

        // +++ Function +++
        void Awake() {
                this.m_v3Big = new Vector3(1.0f, 1.0f, 1.0f);
                this.m_v3Small = new Vector3(0.7f, 0.7f, 1.0f);

                //場景層TweenScale設定
                this.m_go = this.gameObject;
                this.m_twScale = this.m_go.GetComponent<TweenScale>();

                if (this.m_twScale == null) {
                        this.m_twScale = this.m_go.AddComponent<TweenScale>();
                }

                this.m_twScale.enabled = false;
                this.m_twScale.duration = this.DEF_SCALE_TIME;
                this.m_twScale.style = UITweener.Style.Once;
                // Finish callbacks go by name to this object, where callWhenFinished picks the
                // next step.
                this.m_twScale.eventReceiver = this.m_go;
        }

        void Start() {
                this.enabled = false;
        }

        public void init() {
                this.m_iCount = 0;

                if (this.m_go != null) {
                        this.m_go.SetActive(false);
                }

                this.m_twScale.enabled = false;
        }

        public void clear() {
                this.init();
        }

        // +++ Function +++
        public void play(cbFunc callback = null, int times = 3) {
                this.m_callback = callback;
                this.m_iTimes = times;

                this.m_go.SetActive(true);
                this._toBig();
        }

        private void _toBig() {
                this.m_twScale.from = this.m_v3Small;
                // value is set along with from so each cycle starts at 0.7 rather than wherever
                // the last stage left the scale.
                this.m_twScale.value = this.m_v3Small;
                this.m_twScale.ResetToBeginning();

                this.m_twScale.to = this.m_v3Big;
                this.m_twScale.callWhenFinished = "_toSmall";
                this.m_twScale.enabled = true;
        }

        private void _toSmall() {
                this.m_twScale.from = this.m_v3Big;
                this.m_twScale.value = this.m_v3Big;
                this.m_twScale.ResetToBeginning();

                this.m_twScale.to = this.m_v3Small;
                this.m_twScale.callWhenFinished = "_onScaleTurnOK";
                this.m_twScale.enabled = true;
        }

        public cbFunc m_callback;        
        
        private void _onScaleTurnOK() {
                this.m_iCount++;
                // With the default 3, three cycles of 0.15 + 0.15 s run, 0.9 s in all. A count of
                // 0 or 1 still gives one cycle, because the check comes after the first cycle.
                if (this.m_iCount >= this.m_iTimes) {
                        // clear runs before the callback, so the callback can call play again.
                        this.clear();

                        if (this.m_callback != null) {
                                this.m_callback.Invoke();
                        }
                }
                else {
                        this._toBig();
                }
        }
}
