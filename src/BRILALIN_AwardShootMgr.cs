/*
 * Runs the hit-ball award sequence. showHitBallAward pulses the central scale ball, then shoots
 * one ball per prize item toward the marquee light at that item's prize position. When the last
 * ball lands, a light effect plays at each of those positions. Start aims each ball once, at a
 * light position taken as its local position plus its parent's. The caller gets two callbacks: one
 * when the last ball arrives and one when the last light effect finishes, after which everything
 * is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class BRILALIN_AwardShootMgr : MonoBehaviour {
        // +++ Delegate +++
        public delegate void cbFunc();

        // +++ Public +++
        public List<BRILALIN_AwardShootBall> m_vecShootBall;
        public BRILALIN_AwardScaleBall m_ScaleBall;
        public iG_UISpriteAnimation m_aniEfftBg;
        /// <summary>
        /// Indexed with the same positions as m_vecShootBall, and looped over using the shoot-ball
        /// count.
        /// </summary>
        public List<iG_UISpriteAnimation> m_vecLightEfft;

        // +++ Private +++
        private List<iG23_PrizeItem> m_vecResultItem;

        // +++ Function +++
        void Awake() {
                if (this.m_vecShootBall.Count == 0) {
                        Debug.LogError("請將打擊效果光球MSP_AwardShootBall拖進來");
                }

                if (this.m_ScaleBall == null) {
                        Debug.LogError("BRILALIN_AwardScaleBall拖進來");
                }

                if (this.m_aniEfftBg == null) {
                        Debug.LogError("請將光球效果背景動畫iG_UISpriteAnimation拖進來");
                }

                if (this.m_vecLightEfft.Count == 0) {
                        Debug.LogError("請將光球到位效果動畫依序拖進陣列");
                }
        }

        void Start() {
                this.enabled = false;

                // Start runs after every Awake in the scene, so each ball's TweenPosition already
                // exists when Destination is set.
                List<BRILALIN_LightHnd> t_vecLight = BRILALIN_GlobalResource.Instance.MerryLightHnd.m_vecLightHnd;
                BRILALIN_LightHnd t_LightHnd;
                int t_iCount = this.m_vecShootBall.Count;
                int t_iIndex;

                for (int i = 0; i < t_iCount; i++) {
                        // Ball i is aimed at the light whose index getRealLightIndex(i) returns.
                        t_iIndex = BRILALIN_GlobalResource.Instance.MerryLightHnd.getRealLightIndex(i);
                        t_LightHnd = t_vecLight[t_iIndex];

                        Vector3 t_v3 = t_LightHnd.transform.localPosition + t_LightHnd.transform.parent.localPosition;
                        
                        //跑馬燈的燈號要對應彩球
                        m_vecShootBall[i].Destination = t_v3;
                }
        }

        public void init() {
                int t_iCount = this.m_vecShootBall.Count;
                for (int i = 0; i < t_iCount; i++) {
                        this.m_vecShootBall[i].init();

                        this.m_vecLightEfft[i].gameObject.SetActive(false);
                        this.m_vecLightEfft[i].enabled = false;
                }

                this.m_ScaleBall.init();

                this.m_aniEfftBg.gameObject.SetActive(false);
                this.m_aniEfftBg.enabled = false;
        }

        public void clear() {
                int t_iCount = this.m_vecShootBall.Count;
                for (int i = 0; i < t_iCount; i++) {
                        this.m_vecShootBall[i].clear();

                        this.m_vecLightEfft[i].gameObject.SetActive(false);
                        this.m_vecLightEfft[i].enabled = false;
                }

                this.m_ScaleBall.clear();

                this.m_aniEfftBg.gameObject.SetActive(false);
                this.m_aniEfftBg.enabled = false;
        }

        // +++ Function +++
        public cbFunc m_cbBallMoveOK;
        public cbFunc m_cbLightEfftOK;

        public void showHitBallAward(List<iG23_PrizeItem> vecItem, cbFunc cbBall = null, cbFunc cbEfft = null) {
                Debug.LogWarning("AwardShootMgr : showHitBallAward");

                this.m_cbBallMoveOK = cbBall;
                this.m_cbLightEfftOK = cbEfft;
                // The list is kept by reference and read again in both later stages.
                this.m_vecResultItem = vecItem;

                // The sequence starts with the scale ball's pulse, three cycles by default.
                this.m_ScaleBall.play(this._onScaleBallOK);
        }

        private void _onScaleBallOK() {
                int t_iIndex;
                int t_iCount = this.m_vecResultItem.Count;
                for (int i = 0; i < t_iCount; i++) {
                        t_iIndex = this.m_vecResultItem[i].m_cPrizePosition;

                        // Only the last item's ball reports back. All balls start in the same
                        // frame with the same timings, so they land together. An empty list leaves
                        // no ball to report, and the sequence stops after the pulse.
                        if (i == t_iCount - 1) {
                                this.m_vecShootBall[t_iIndex].shootBall(this._onShootBallOK);
                        }
                        else {
                                this.m_vecShootBall[t_iIndex].shootBall();
                        }
                }

                this.m_aniEfftBg.ResetToBeginning(false);
                this.m_aniEfftBg.enabled = true;
                this.m_aniEfftBg.gameObject.SetActive(true);
        }

        private void _onShootBallOK() {
                Debug.LogWarning("AwardShootMgr : _onShootBallOK");

                if (this.m_cbBallMoveOK != null) {
                        this.m_cbBallMoveOK.Invoke();
                }

                int t_iIndex;
                int t_iCount = this.m_vecResultItem.Count;
                iG_UISpriteAnimation t_ani;

                for (int i = 0; i < t_iCount; i++) {
                        t_iIndex = this.m_vecResultItem[i].m_cPrizePosition;

                        t_ani = this.m_vecLightEfft[t_iIndex];

                        t_ani.ResetToBeginning(false);
                        t_ani.gameObject.SetActive(true);

                        if (i == t_iCount - 1) {
                                // Only the last effect reports back. The others get null so that a
                                // handler left from an earlier run cannot fire.
                                t_ani.callWhenFinished = this._onLightEfftOK;
                        }
                        else {
                                t_ani.callWhenFinished = null;
                        }

                        t_ani.enabled = true;
                }
        }

        private void _onLightEfftOK() {
                Debug.LogWarning("AwardShootMgr : _onLightEfftOK");

                if (this.m_cbLightEfftOK != null) {
                        this.m_cbLightEfftOK.Invoke();
                }

                // Unlike the balls, everything here is cleared after the callback has run.
                this.clear();
        }
}
