/*
 * Shows and hides the betting panel in front of a black screen, and passes init and clear on to
 * the history, bet buttons, bet bar and countdown handlers. fadeIn and fadeOut store one callback
 * and run the panel's TweenAlpha. When that tween finishes, it sends the message named in
 * callWhenFinished to this object, which reaches _onFadeInOK or _onFadeOutOK, and they invoke the
 * stored callback. A fade-out also hides both panels, restores their alpha and clears the bet
 * button effects. Only one callback is held, so a second fade that starts before the first
 * finishes replaces it.
 */
using UnityEngine;

public class BRILALIN_BetPanelMgr : MonoBehaviour {

        public UIPanel m_panelBlackScr;
        public UIPanel m_panelBetPanel;

        public BRILALIN_HistoryAllHnd m_historyHnd;
        public BRILALIN_BetBtnMgr m_betBtnMgr;
        public BRILALIN_BetBarBtnMgr m_betBarMgr;
        public BRILALIN_CountDownHnd m_cdHnd;

        public UILabel m_txtRoomID;
        public UILabel m_txtMachineID;
        public GameObject m_goResultTitle;
        TweenAlpha m_twAlphaPanel;

        private readonly float DEF_SHOW_TIME = 1.0f;
        private readonly float DEF_FADE_OUT_TIME = 0.5f;
        public delegate void cbFunc();
        public cbFunc m_callback;

	void Awake() {
            if(m_panelBlackScr == null)
                Debug.LogError("請把押黑畫面用的UIPanel拖進來");
            if(m_panelBetPanel == null)
                Debug.LogError("請把整個押注面板的UIPanel拖進來");

            if(m_historyHnd == null)
                Debug.LogError("請把歷史紀錄控制拖進來");
            if(m_betBtnMgr == null)
                Debug.LogError("請把15個押注按鈕總控制MSP_BetBtnMgr拖進來");
            if(m_betBarMgr == null)
                Debug.LogError("請把下方押注bar按鈕控制MSP_BetBarBtnMgr拖進來");
            if(m_cdHnd == null)
                Debug.LogError("請把倒數計時控制MSP_CountDownHnd拖進來");
            if(m_goResultTitle == null)
                Debug.LogError("請把顯示結算Title的GameObject拖進來");

            // An existing TweenAlpha on the panel is reused, and one is added only when none is
            // there.
            m_twAlphaPanel = m_panelBetPanel.gameObject.GetComponent<TweenAlpha>();
            if(m_twAlphaPanel == null)
                m_twAlphaPanel = m_panelBetPanel.gameObject.AddComponent<TweenAlpha>();
            m_twAlphaPanel.enabled = false;
            m_twAlphaPanel.style = UITweener.Style.Once;
            // The finish handlers are reached by the message names set in fadeIn and fadeOut, so
            // renaming them stops both callbacks.
            m_twAlphaPanel.eventReceiver = this.gameObject;
        }
	
	void Start() {
            this.enabled = false;
        }

        public void init() {
            m_historyHnd.init();
            m_betBtnMgr.init();
            m_betBarMgr.init();
            m_cdHnd.init();

            _panelInit();
        }

        public void clear() {
            m_historyHnd.clear();
            m_betBtnMgr.clear();
            m_betBarMgr.clear();
            m_cdHnd.clear();

            _panelInit();
        }

        /// <summary>
        /// Alpha is restored to 1 while the panels are hidden, so the next fadeIn shows the black
        /// screen at once at full opacity.
        /// </summary>
        private void _panelInit() {
            m_goResultTitle.SetActive(false);
            m_panelBlackScr.gameObject.SetActive(false);
            m_panelBetPanel.gameObject.SetActive(false);
            m_panelBlackScr.alpha = 1f;
            m_panelBetPanel.alpha = 1f;
            m_twAlphaPanel.enabled = false;
        }

        public void fadeIn(cbFunc callback) {
            m_callback = callback;

            // The black screen is tweened back only when it is below full, for example after a
            // fade-out that has not yet reached _panelInit; otherwise it simply appears.
            if(m_panelBlackScr.alpha != 1f)
                TweenAlpha.Begin(m_panelBlackScr.gameObject, DEF_SHOW_TIME,1);

            // from and value are set to 0 before rewinding, so the panel starts transparent
            // instead of at its last alpha.
            m_twAlphaPanel.from = 0f;
            m_twAlphaPanel.value = 0f;
            m_twAlphaPanel.ResetToBeginning();
            m_twAlphaPanel.to = 1f;
            m_twAlphaPanel.duration = DEF_SHOW_TIME;
            m_twAlphaPanel.callWhenFinished = "_onFadeInOK";
            m_twAlphaPanel.enabled = true;

            m_panelBlackScr.gameObject.SetActive(true);
            m_panelBetPanel.gameObject.SetActive(true);
            // Opening the panel stops any running countdown and hides its number.
            m_cdHnd.clear();
        }

        public void fadeOut(cbFunc callback) {
            m_callback = callback;

            // The black screen is forced to full first, so its 0.5 s fade always starts from
            // opaque.
            m_panelBlackScr.alpha = 1f;
            TweenAlpha.Begin(m_panelBlackScr.gameObject, DEF_FADE_OUT_TIME,0);

            m_twAlphaPanel.from = 1f;
            m_twAlphaPanel.value = 1f;
            m_twAlphaPanel.ResetToBeginning();
            m_twAlphaPanel.to = 0f;
            m_twAlphaPanel.duration = DEF_FADE_OUT_TIME;
            m_twAlphaPanel.callWhenFinished = "_onFadeOutOK";
            m_twAlphaPanel.enabled = true;
        }

        private void _onFadeInOK() {
            if(m_callback != null)
                m_callback();
        }

        /// <summary>
        /// The callback runs before _panelInit, while both panels are still active at alpha 0.
        /// </summary>
        private void _onFadeOutOK() {
            if(m_callback != null)
                m_callback();

            _panelInit();
            m_betBtnMgr.clearEfft();
        }
}
