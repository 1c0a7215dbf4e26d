using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Prize-word display: the panel drops from 3x to 1x in 0.2 s, with a glow that fades in over 0.2 s
/// and out over the next 0.8 s.
/// </summary>
public class Mk3D_AwardSplHnd : MonoBehaviour {
        /*
        -------------------------------
        ◎ 結果區大獎表現物件掌控程式
        -------------------------------
        */
        // +++ Public +++
        public UISprite m_sptBg;
        public UISprite m_sptWord;
        public UISprite m_sptEfft;

        // +++ Private +++
        private readonly float DEF_SHOW_TIME = 0.2f;                                                    // 大獎表現時間(語音加動畫)
        private readonly float DEF_SHOW_EFFT_TIME = 0.8f;                                               // 大獎表現時間(動畫)
        private readonly string m_szBgName = "awardBg";                                                 // 獎項背景名稱
        private readonly string m_szWordName = "awardWord";                                             // 獎項文字名稱
       
        private TweenScale m_twScale;                                                                   // 場景層TweenScale
        private Vector3 m_v3;                                                                           // Vector3，用來計算用
        private GameObject m_go;                                                                        // 場景層GameObject

        // +++ Function +++
        void Awake() {
                if (this.m_sptBg == null) {
                        Debug.LogError("UISprite m_sptBg");
                }

                if (this.m_sptWord == null) {
                        Debug.LogError("UISprite m_sptWord");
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
                this.StopCoroutine(this._delayToDoEfft());
        }

        public void showResult(int prizeID ) {
                // An ID below 1 means no prize, and nothing is shown.
                if (prizeID < 1) {
                        return;
                }

                // Only IDs 13, 14, 15 and 17 have their own backgrounds (for example awardBg13);
                // all other IDs share the plain awardBg.
                if (prizeID == 13 || prizeID == 14 || prizeID == 15 || prizeID == 17) {
                        this.m_sptBg.spriteName = this.m_szBgName + prizeID;
                }
                else {
                        this.m_sptBg.spriteName = this.m_szBgName;
                }

                this.m_sptWord.spriteName = this.m_szWordName + prizeID;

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

                // The glow grows from 0.3 to 1.2 over the full 1.0 s it is visible.
                TweenScale.Begin(t_goEfft, this.DEF_SHOW_TIME + this.DEF_SHOW_EFFT_TIME, this.m_v3);

                this.m_sptEfft.alpha = 0.0f;
                TweenAlpha.Begin(t_goEfft, this.DEF_SHOW_TIME, 1.0f);
                this.StartCoroutine(this._delayToDoEfft());
        }

        private IEnumerator _delayToDoEfft() {
                // The fade-out starts as the fade-in ends, so the glow peaks at 0.2 s.
                yield return new WaitForSeconds(this.DEF_SHOW_TIME);

                TweenAlpha.Begin(this.m_sptEfft.gameObject, this.DEF_SHOW_EFFT_TIME, 0.0f);
                this.StopCoroutine(this._delayToDoEfft());
        }
}
