/*
 * Shows a seconds countdown on a label and calls a callback after it passes zero. startCD stores
 * the count and enables the component. Update checks the system clock and calls _showCD each time
 * one second or more has passed; because m_lBefTime starts at 0, the first call happens on the
 * first frame. _showCD shows the number (blue at 10 or more, red below), plays a tick for 3 to 1
 * and a timeout sound at 0, fades the number in and decrements. When the count goes below 0, it
 * disables itself and invokes the callback. startCD(5) shows 5, 4, 3, 2, 1, 0 and calls back about
 * six seconds after starting.
 */
using UnityEngine;

public class BRILALIN_CountDownHnd : MonoBehaviour {

        public UILabel m_txtNum;
        public UIFont m_fontRed;
        public UIFont m_fontBlue;

        [HideInInspector]
        public bool m_bCDing;
        int m_iCDTime;
        long m_lBefTime;
        readonly float DEF_SHOW_TIMER_TIME = 0.5f;
        readonly float DEF_UNSHOW_TIMER_TIME = 0.5f;
        readonly float DEF_SHOW_NUM_TIME = 0.4f;
        public delegate void cbFunc();
        public cbFunc m_callback;

	void Awake () {
            if(m_txtNum == null)
                Debug.LogError("UILabel m_txtNum");
            if(m_fontRed == null)
                Debug.LogError("UIFont m_fontRed");
            if(m_fontBlue == null)
                Debug.LogError("UIFont m_fontBlue");
        }
	
	void Start () {
            // Only disables itself if init has already set the count to -1 before Start.
            if(m_iCDTime < 0)
                this.enabled = false;
        }
	
	void Update () {
            long length = System.DateTime.Now.Ticks;
            // DateTime ticks are 100 ns units, so multiplying by 1e-7 gives seconds; for example,
            // 10,000,000 ticks is exactly 1 second.
            if(((double)(length - m_lBefTime) * 0.0000001) >= 1) {
                m_lBefTime = length;
                _showCD();
            }
        }

        public void init() {
            m_iCDTime = -1;
            m_lBefTime = 0;

            m_txtNum.alpha = 0f;
        }

        public void clear() {
            init();
            m_bCDing = false;
            this.enabled = false;
        }

        /// <summary>
        /// 開始倒數計時
        /// </summary>
        /// <param name="cdTime">倒數計時的秒數</param>
        /// <param name="callback">倒數歸0時的呼叫函式</param>
        public void startCD(int cdTime, cbFunc callback) {
            // A running countdown is left alone: a second call neither restarts it nor replaces
            // the callback.
            if(this.enabled == true || m_bCDing)
                return;

            m_bCDing = true;

            m_iCDTime = cdTime;
            m_callback = callback;
            m_lBefTime = 0;
            this.enabled = true;
        }

        public void stopCD() {
            if(this.enabled == true || m_bCDing) {
                // Jumping to 0 makes the next tick show 0 with the timeout sound, and the tick
                // after that runs the callback; a count already at 0 or below is untouched.
                if(m_iCDTime > 0) {
                    m_iCDTime = 0;
                }
            }
        }

        private void _showCD() {
            if(m_iCDTime < 0) {
                // The flags are cleared before the callback, so the callback can call startCD
                // again.
                m_bCDing = false;
                this.enabled = false;
                if(m_callback != null)
                    m_callback();
                m_txtNum.alpha = 0;

                return;
            }

            /* 更新顯示內容 */
            if(m_iCDTime >= 10) {   //顯示藍色池
                if(m_txtNum.bitmapFont != m_fontBlue) {
                    m_txtNum.bitmapFont = m_fontBlue;
                }
            }else if(m_iCDTime < 10 && m_iCDTime >= 0) {    //顯示紅色池
                if(m_txtNum.bitmapFont != m_fontRed) {
                    m_txtNum.bitmapFont = m_fontRed;
                }

                if(m_iCDTime<=3 && m_iCDTime>0)
                    BRILALIN_GlobalResource.Instance.SndMgr.Play(BRILALIN_GlobalResource.Instance.SndMgr.NOR_SE_CD321);
                if(m_iCDTime == 0)
                    BRILALIN_GlobalResource.Instance.SndMgr.Play(BRILALIN_GlobalResource.Instance.SndMgr.NOR_SE_TIMEOUT);
            }
            m_txtNum.text = m_iCDTime+string.Empty;

            /* 呼叫顯示效果 */
            m_txtNum.alpha = 0;

            TweenAlpha.Begin(m_txtNum.gameObject,DEF_SHOW_NUM_TIME,1);

            // The decrement comes after the display, so the value passed to startCD is shown
            // first.
            m_iCDTime--;
        }
}
