/*
 * Flies a light ball from the local origin to a target set through Destination, turning the object
 * toward it. shootBall grows the ball from 0.5 to 0.9 over 0.13 s while a 0.3 s position tween
 * runs. When the position tween ends, _onPositionOK shrinks the ball to 0.1, and _onFinish hides
 * it and calls back. Destination can only take effect after Awake, because it writes into the
 * TweenPosition that Awake creates.
 */
using UnityEngine;


public class BRILALIN_AwardShootBall : MonoBehaviour {
        // +++ Delegate +++
        public delegate void cbFunc();

        // +++ Private +++
        private readonly float DEF_SHOOT_TIME = 0.3f;               // 射行到目標點的時間
        private readonly float DEF_SCALE_TIME = 0.13f;              // 射行到目標期間的大小時間
        private TweenScale m_twScale;                               // TweenScale
        private TweenPosition m_twPosition;                         // TweenPosition
        private GameObject m_go;                                    // GameObject
        private Vector3 m_v3;                                       // 用來計算的Vector3

        // +++ Function +++
        public Vector3 Destination {
                set {
                        if (this.m_twPosition != null) {
                                this.m_twPosition.to = value;

                                // dy is from.y minus target.y, so y is measured downward. For a
                                // target straight below from, atan2 gives 90 and z becomes 0. For
                                // a target at (100, 100) from the origin, atan2(-100, 100) is -45
                                // and z becomes 135.
                                double t_dy = this.m_twPosition.from.y - value.y;
                                double t_dx = value.x - this.m_twPosition.from.x;

                                this.m_v3.x = 0.0f;
                                this.m_v3.y = 0.0f;
                                // Converts the angle from radians to degrees.
                                this.m_v3.z = 90.0f - (float)(System.Math.Atan2(t_dy, t_dx) * 180.0f / System.Math.PI);

                                this.transform.localEulerAngles = m_v3;
                        }
                        else {
                                Debug.LogError("TweenPositoin is null");
                        }
                }
        }

        void Awake() {
                this.m_go = this.gameObject;
                this.m_v3 = new Vector3();

                //場景層TweenScale設定
                this.m_twScale = this.m_go.GetComponent<TweenScale>();
                if (this.m_twScale == null) {
                        this.m_twScale = this.m_go.AddComponent<TweenScale>();
                }

                this.m_twScale.enabled = false;
                this.m_twScale.duration = this.DEF_SCALE_TIME;
                this.m_twScale.style = UITweener.Style.Once;
                this.m_twScale.eventReceiver = this.m_go;

                this.m_twPosition = this.m_go.GetComponent<TweenPosition>();
                if (this.m_twPosition == null) {
                        this.m_twPosition = this.m_go.AddComponent<TweenPosition>();
                }

                this.m_twPosition.enabled = false;
                this.m_twPosition.duration = this.DEF_SHOOT_TIME;
                this.m_twPosition.style = UITweener.Style.Once;

                this.m_v3.x = 0.0f;
                this.m_v3.y = 0.0f;
                this.m_v3.z = 0.0f;

                // from and to both start at the origin, and shootBall refuses to run while they
                // are equal. Destination must therefore set some point other than the origin.
                this.m_twPosition.from = this.m_v3;
                this.m_twPosition.to = this.m_v3;

                this.m_twPosition.eventReceiver = this.m_go;
                this.m_twPosition.callWhenFinished = "_onPositionOK";
        }

        void Start() {
                this.enabled = false;
        }

        public void init() {
                if (this.m_go != null) {
                        this.m_go.SetActive(false);
                }

                this.m_twScale.enabled = false;
                this.m_twPosition.enabled = false;
        }

        public void clear() {
                this.init();
        }

        public cbFunc m_callback;
        
        public void shootBall(cbFunc callback = null) {
                if (this.m_twPosition.from == this.m_twPosition.to) {
                        Debug.LogError("光球終點位置還沒有設定!!");
                        return;
                }

                this.m_callback = callback;

                this.m_v3.x = 0.5f;
                this.m_v3.y = 0.5f;
                this.m_v3.z = 0.0f;

                this.m_twScale.from = this.m_v3;
                this.m_twScale.value = this.m_v3;
                this.m_twScale.ResetToBeginning();

                this.m_v3.x = 0.9f;
                this.m_v3.y = 0.9f;

                this.m_twScale.to = this.m_v3;
                // The grow stage calls nothing when it ends; the chain goes on from the position
                // tween's _onPositionOK.
                this.m_twScale.callWhenFinished = string.Empty;
                this.m_twScale.enabled = true;

                // Puts the ball back at from before each flight.
                this.m_twPosition.ResetToBeginning();
                this.m_twPosition.enabled = true;

                this.m_go.SetActive(true);
        }

        private void _onPositionOK() {
                this.m_v3.x = 0.9f;
                this.m_v3.y = 0.9f;
                this.m_v3.z = 0.0f;

                this.m_twScale.from = this.m_v3;
                // value is set along with from so the shrink starts from exactly 0.9.
                this.m_twScale.value = this.m_v3;
                this.m_twScale.ResetToBeginning();

                this.m_v3.x = 0.1f;
                this.m_v3.y = 0.1f;

                this.m_twScale.to = this.m_v3;
                // The shrink takes DEF_SCALE_TIME, so the callback fires 0.3 + 0.13 = 0.43 s after
                // shootBall.
                this.m_twScale.callWhenFinished = "_onFinish";
                this.m_twScale.enabled = true;
        }

        private void _onFinish() {
                // clear runs before the callback, so the callback can shoot this ball again.
                this.clear();

                if (this.m_callback != null) {
                        this.m_callback.Invoke();
                }
        }
}
