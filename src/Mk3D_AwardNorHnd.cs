using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Result-panel prize display: the panel drops from 3x to 1x in 0.2 s while a glow fades in for 0.2
/// s, then fades out over 0.8 s.
/// </summary>
public class Mk3D_AwardNorHnd : MonoBehaviour {
        // +++ Public +++
        public UISprite m_sptBg;
        public UISprite m_sptPeople;
        public UISprite m_sptFrame;
        public UILabel m_txtUp;
        public UILabel m_txtDown;
        public UISprite m_sptEfft;

        // +++ Private +++
        private readonly float DEF_SHOW_TIME;                                                           // 大獎表現時間(語音加動畫)
        private readonly float DEF_SHOW_EFFT_TIME;                                                      // 大獎表現時間(動畫)
        private readonly List<string> m_vecBgName;                                                      // 背景圖示名
        private readonly List<string> m_vecPlName;                                                      // 人物圖示名   
        private readonly string m_szFrameName;                                                          // 背景外框圖示名
        private TweenScale m_twScale;                                                                   // 場景層TweenScale
        private Vector3 m_v3;                                                                           // Vector3，用來計算用
        private GameObject m_go;                                                                        // 場景層GameObject

        // +++ Function +++
        public Mk3D_AwardNorHnd() {
                this.DEF_SHOW_TIME = 0.2f;
                this.DEF_SHOW_EFFT_TIME = 0.8f;

                // Index 0 is a blank placeholder, so m_cSymbolColor 1..3 map directly to Red,
                // Green, Yellow. A colour outside 0..3 throws ArgumentOutOfRangeException.
                List<string> t_vecBg = new List<string>();
                t_vecBg.Add(string.Empty);
                t_vecBg.Add("BgRed");
                t_vecBg.Add("BgGreen");
                t_vecBg.Add("BgYellow");
                this.m_vecBgName = t_vecBg;

                t_vecBg = new List<string>();
                // This list is also indexed from 1: people 1..4 map to Monkey, Boy, Monk, Bull. An
                // index outside 0..4 throws.
                t_vecBg.Add(string.Empty);
                t_vecBg.Add("Monkey");
                t_vecBg.Add("Boy");
                t_vecBg.Add("Monk");
                t_vecBg.Add("Bull");
                this.m_vecPlName = t_vecBg;

                this.m_szFrameName = "awardFrame";
        }

        void Awake() {
                if (this.m_sptBg == null) {
                        Debug.LogError("UISprite m_sptBg");
                }

                if (this.m_sptPeople == null) {
                        Debug.LogError("UISprite m_sptPeople");
                }

                if (this.m_sptFrame == null) {
                        Debug.LogError("UISprite m_sptFrame");
                }

                if (this.m_txtUp == null) {
                        Debug.LogError("UILabel m_txtUp");
                }

                if (this.m_txtDown == null) {
                        Debug.LogError("UILabel m_txtDown");
                }

                if (this.m_sptEfft == null) {
                        Debug.LogError("UISprite m_sptEfft");
                }

                this.m_go = this.gameObject;
                this.m_v3 = new Vector3();
                
                //場景層TweenScale設定
                this.m_twScale = this.m_go.GetComponent<TweenScale>();

                if (this.m_twScale == null) {
                        this.m_twScale = this.m_go.AddComponent<TweenScale>();
                }

                this.m_twScale.enabled = false;
                this.m_twScale.duration = this.DEF_SHOW_TIME;
                this.m_twScale.style = UITweener.Style.Once;

                this.m_v3.x = 3.0f;
                this.m_v3.y = 3.0f;
                this.m_v3.z = 1.0f;

                // from and to are set once here. showResult only rewinds the tween, so every
                // showing replays 3x to 1x.
                this.m_twScale.from = this.m_v3;

                this.m_v3.x = 1.0f;
                this.m_v3.y = 1.0f;

                this.m_twScale.to = this.m_v3;
        }

        void Start() {
                this.enabled = false;
        }

        public void init() {
                if (this.m_go != null) {
                        this.m_go.SetActive(false);
                }

                this.m_twScale.enabled = false;
                this.m_twScale.ResetToBeginning();
                this.m_sptEfft.alpha = 0.0f;
        }

        public void clear() {
                this.init();
                // Passing a new iterator instance here does not stop the running one, so a pending
                // fade-out still starts after clear.
                this.StopCoroutine(this._delayToDoEfft());
        }

        public void showResult(iG04_PrizeItem prizeItem) {
                // The same colour index picks both the background and the frame sprite. For
                // example, colour 2 gives BgGreen and awardFrame2.
                int t_iIndex = prizeItem.m_cSymbolColor;
                string t_szOdds = prizeItem.m_iOdds.ToString();

                this.m_sptBg.spriteName = this.m_vecBgName[t_iIndex];
                this.m_sptPeople.spriteName = this.m_vecPlName[prizeItem.m_cSymbolPeople];
                this.m_sptFrame.spriteName = this.m_szFrameName + t_iIndex;
                this.m_txtUp.text = t_szOdds;
                this.m_txtDown.text = t_szOdds;

                this.m_go.SetActive(true);
                this.m_twScale.ResetToBeginning();
                this.m_twScale.enabled = true;

                GameObject t_goEfft = this.m_sptEfft.gameObject;
                this.m_v3.x = 0.3f;
                this.m_v3.y = 0.3f;
                this.m_v3.z = 1.0f;

                this.m_sptEfft.transform.localScale = this.m_v3;

                this.m_v3.x = 1.2f;
                this.m_v3.y = 1.2f;

                // The glow grows from 0.3 to 1.2 over the full 1.0 s (0.2 s fade-in plus 0.8 s
                // fade-out).
                TweenScale.Begin(t_goEfft, this.DEF_SHOW_TIME + this.DEF_SHOW_EFFT_TIME, this.m_v3);

                this.m_sptEfft.alpha = 0.0f;
                TweenAlpha.Begin(t_goEfft, this.DEF_SHOW_TIME, 1.0f);

                this.StartCoroutine(this._delayToDoEfft());
        }

        private IEnumerator _delayToDoEfft() {
                // Waits until the fade-in ends, then starts the fade-out, so the glow peaks at 0.2
                // s and is gone by 1.0 s.
                yield return new WaitForSeconds(this.DEF_SHOW_TIME);

                TweenAlpha.Begin(this.m_sptEfft.gameObject, this.DEF_SHOW_EFFT_TIME, 0.0f);

                this.StopCoroutine(this._delayToDoEfft());
        }
}
