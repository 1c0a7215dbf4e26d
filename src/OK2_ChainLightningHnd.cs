/*
 * Draws a chain-lightning effect. Each link stretches a bolt sprite from a start point toward a
 * target fish. A number marker tweens out to the fish and back, dragging the hit fish along with
 * it, and each fish is added to a chain list. showChain starts a link, and tween-finish callbacks
 * move it from _onShowToOK to _onShowReturnOK. Update runs only while a link is moving; it
 * stretches the bolt, moves the fish and can end the link early on contact with a chained fish.
 * init must set the origin before the first showChain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OK2_ChainLightningHnd : MonoBehaviour {

		public delegate void cbFunc();

		public GameObject		m_goCntr;		//Main lightning obj

		public iG_UISpriteAnimation	m_aniLightning;

		public TweenPosition	m_twPosNum;
		public UILabel			m_txtNum;

		private Vector3 m_v3FirstStPos;
		private Vector3 m_v3St;
		private Vector3 m_v3To;
		private Vector3 m_v3Fish;
		private Vector3 m_v3NumScale;
		private Vector3 m_v3R;
		private float	m_fDx;
		private float	m_fDy;
		private float	m_fC;

		private Transform	m_tfNum;
		private UISprite	m_sptNum;

		private bool		m_bChkCollsion;

		[HideInInspector]
		public bool m_bIsMyFort;

		private EventDelegate m_edShowToOK;
		private EventDelegate m_edShowReturnOK;

		/// <summary>
		/// Callback for the current chain. For the own fort, _waitToCallback fires it after the
		/// wait; clear fires it right away if a wait is still pending.
		/// </summary>
		private cbFunc m_cb;
		private bool m_bWatiToCallCB;
		/// <summary>
		/// Count of _waitToCallback coroutines still waiting, so overlapping waits keep
		/// m_bWatiToCallCB true until the last one ends.
		/// </summary>
		private int m_nWaitCB;

		/// <summary>
		/// Current link's fish and its radius; the chain list stores copies of this struct, so
		/// later changes to m_moveFish do not alter list entries.
		/// </summary>
		private struct moveFish {
				public OK2_fishHnd fish;
				public float lightningR;
		}
		private List<moveFish> m_vecChainFish;
		private moveFish m_moveFish;

		readonly float DEF_CHAIN_TO_TIME = 0.5f;
		readonly float DEF_CHAIN_RETURN_V = 200;
		readonly float DEF_MOVE_OK_WAIT_TIME = 2;

		void Awake() {
				if(m_aniLightning == null) {
						Debug.LogError("m_aniLightning is null");
				}
				if(m_twPosNum == null) {
						Debug.LogError("m_twPosNum is null");
				}
				if(m_txtNum == null) {
						Debug.LogError("m_txtNum is null");
				}

				m_v3St = Vector3.zero;
				m_v3To = Vector3.zero;
				m_v3NumScale = Vector3.zero;

				m_twPosNum.enabled = false;
				m_txtNum.text = "1";

				m_tfNum = m_twPosNum.transform;
				m_sptNum = m_twPosNum.GetComponent<UISprite>();

				m_edShowToOK = new EventDelegate(this._onShowToOK);
				m_edShowReturnOK = new EventDelegate(this._onShowReturnOK);

				m_vecChainFish = new List<moveFish>();
				m_moveFish = new moveFish();
		}

		void Start() {
				// Update, and so the per-frame movement, runs only between showChain and
				// _onShowReturnOK.
				this.enabled = false;
		}
		void Update() {
				this._chkMoveing();
		}

		public void init(Vector3 stPos) {
				m_v3FirstStPos = stPos;
		}
		public void clear() {
				// Exceptions, including any thrown by the callback, are logged and not passed on
				// to the caller.
				try {
						m_vecChainFish.Clear();

						m_bChkCollsion = false;

						m_goCntr.SetActive(false);
						this.enabled = false;
						m_twPosNum.enabled = false;

						this.StopAllCoroutines();

						if(m_bWatiToCallCB && m_cb != null) {
								this.trace("▃▅▇ 6 ▇▅▃ showChain: clear, m_bWatiToCallCB is true, callback!!");
								m_cb();
						}
						m_bWatiToCallCB = false;
						m_nWaitCB = 0;
				}
				catch(System.Exception ex) {
						DebugConsole.Log(ex.ToString());
				}
		}

		public void showChain(OK2_fishHnd fish, cbFunc cb, bool isStartTime = false) {

				if(m_vecChainFish == null) {
						this.trace("showChain: Awake沒跑!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
				}

				// A link that is still moving is finished first, which adds its fish to the chain
				// before the new target replaces it.
				if(m_moveFish.fish != null && this.enabled) {
						_onShowReturnOK();
				}

				m_cb = cb;

				// The first link, or a forced start, begins at the origin with radius 0; later
				// links start from the last chained fish.
				m_v3St = (isStartTime || m_vecChainFish.Count == 0) ? m_v3FirstStPos : m_vecChainFish[m_vecChainFish.Count - 1].fish.position;
				m_v3To = fish.position;

				float stLightningR = (isStartTime || m_vecChainFish.Count == 0) ? 0 : m_vecChainFish[m_vecChainFish.Count - 1].lightningR;
				float toLightningR = fish.LightningR;
				m_moveFish.fish = fish;
				m_moveFish.lightningR = toLightningR;
				m_v3Fish = fish.position;

				m_aniLightning.sprite.height = 0;

				m_bChkCollsion = false;

				if(!m_goCntr.activeInHierarchy) m_goCntr.SetActive(true);

				m_moveFish.fish.showLightingEfft();


				// The marker is scaled to the target's radius relative to the sprite width, with a
				// floor of 0.4. For example, radius 20 and width 100 give 0.2, which is raised to
				// 0.4.
				float numScale = toLightningR / m_sptNum.localSize.x;
				if(numScale < 0.4f) numScale = 0.4f;
				m_v3NumScale.x = numScale;
				m_v3NumScale.y = numScale;
				m_tfNum.localScale = m_v3NumScale;

				// Both ends are pulled in along the line by the radii so the bolt runs edge to
				// edge. For example, start (0,0), target (100,0), radii 10 and 20 give C=100, a
				// new start of (10,0) and an end of (80,0). When C is 0 there is no trim.
				m_fDx = m_v3To.x - m_v3St.x;
				m_fDy = m_v3To.y - m_v3St.y;
				m_fC = Mathf.Sqrt(m_fDx * m_fDx + m_fDy * m_fDy);

				float partC = (m_fC == 0) ? 0 : stLightningR / m_fC;
				m_v3St.x += m_fDx * partC;
				m_v3St.y += m_fDy * partC;

				partC = (m_fC == 0) ? 0 : toLightningR / m_fC;
				m_v3To.x -= m_fDx * partC;
				m_v3To.y -= m_fDy * partC;

				m_v3R = Vector3.zero;
				// Converts radians to degrees. For dx=100 and dy=0, Atan2 gives 180°, so z =
				// 90-180 = -90.
				m_v3R.z = 90.0f - ( Mathf.Atan2(m_fDy, -m_fDx) * 57.295776f );

				m_aniLightning.transform.localEulerAngles = m_v3R;
				m_aniLightning.transform.localPosition = m_v3St;

				this.trace("▃▅▇ 1 ▇▅▃ showChain: tween start set");
				// Later links tween the marker out to the target over 0.5 s. The first link skips
				// the outward leg, drops any earlier chain and starts the return leg at once.
				if(!isStartTime && m_vecChainFish.Count != 0) {
						m_twPosNum.from = m_v3St;
						m_twPosNum.value = m_v3St;
						m_twPosNum.ResetToBeginning();
						m_twPosNum.to = m_v3To;
						m_twPosNum.duration = DEF_CHAIN_TO_TIME;

						m_twPosNum.onFinished.Clear();
						m_twPosNum.onFinished.Add(m_edShowToOK);
						m_twPosNum.enabled = true;

						if(m_bIsMyFort) {
								OK2_GlobalResource.Instance.SndMgr.Play(OK2_GlobalResource.Instance.SndMgr.SE_CHAIN_SHOOT);
						}
				}
				else {
						m_vecChainFish.Clear();
						this._onShowToOK();
				}

				this.enabled = true;
				// The label shows the chain length including the link in progress.
				m_txtNum.text = (m_vecChainFish.Count + 1) + "";
		}
		public void showChainFishDie() {
				// A current fish not yet chained is finished first, so it is in the list and gets
				// notified below.
				if(m_moveFish.fish != null) {
						if(!m_vecChainFish.Contains(m_moveFish)) {
								this._onShowReturnOK();
						}

						m_moveFish.fish = null;
				}

				int c = 0, chainFishC = m_vecChainFish.Count;
				for(c = 0; c < chainFishC; c++) {
						m_vecChainFish[c].fish.showChainFishDie();
				}

				this.clear();
		}
		/// <summary>
		/// Turns on dragging and tweens the marker back at a fixed speed. A distance of 80 at 200
		/// units per second gives 0.4 s.
		/// </summary>
		private void _onShowToOK() {
				m_bChkCollsion = true;

				m_twPosNum.from = m_v3To;
				m_twPosNum.value = m_v3To;
				m_twPosNum.ResetToBeginning();
				m_twPosNum.to = m_v3St;
				m_twPosNum.duration = Vector3.Distance(m_v3St, m_v3To) / DEF_CHAIN_RETURN_V;

				// The finish delegate is swapped so this method does not run again when the return
				// tween ends.
				m_twPosNum.RemoveOnFinished(m_edShowToOK);
				m_twPosNum.onFinished.Add(m_edShowReturnOK);
				m_twPosNum.enabled = true;

				this.trace("▃▅▇ 2 ▇▅▃ showChain: _onShowToOK after");
				if(m_bIsMyFort) {
						OK2_GlobalResource.Instance.SndMgr.Play(OK2_GlobalResource.Instance.SndMgr.SE_CHAIN_TAGT);
				}
		}
		private void _onShowReturnOK() {
				m_twPosNum.enabled = false;
				m_twPosNum.RemoveOnFinished(m_edShowToOK);
				m_twPosNum.RemoveOnFinished(m_edShowReturnOK);

				this.enabled = false;

				// List.Contains compares struct field values, so the same fish with the same
				// radius is added only once.
				if(!m_vecChainFish.Contains(m_moveFish)) {
						m_vecChainFish.Add(m_moveFish);
						this.trace("▃▅▇ 3 ▇▅▃ chainFish add SID = " + m_moveFish.fish.m_fishInfo.SerialID, true, DebugConsole.MessageType.WARNING);
				}

				this._updChainShow();

				m_moveFish.fish.showChainOKLightning();

				// Called after _updChainShow, which resizes the bolt, so the bolt ends up hidden.
				m_aniLightning.sprite.height = 0;
				this.trace("▃▅▇ 4 ▇▅▃ showChain: _onShowReturnOK after");

				if(m_bIsMyFort) {
						OK2_GlobalResource.Instance.SndMgr.Play(OK2_GlobalResource.Instance.SndMgr.SE_CHAIN_READY);

						this.StartCoroutine(_waitToCallback());
				}
		}

		private IEnumerator _waitToCallback() {
				// The callback is captured now, so a later showChain that replaces m_cb does not
				// change which callback this wait fires.
				cbFunc cb = m_cb;
				m_nWaitCB++;
				m_bWatiToCallCB = true;
				yield return new WaitForSeconds(DEF_MOVE_OK_WAIT_TIME);

				this.trace("▃▅▇ 5 ▇▅▃ showChain: _waitToCallback after");
				m_nWaitCB--;
				m_bWatiToCallCB = m_nWaitCB > 0;

				if(cb != null) {
						cb();
				}
		}

		private void _chkMoveing() {
				// A zero-length link (C = 0) ends at once. Otherwise, while dragging, contact with
				// any chained fish ends the link: radii 20 and 15 at a distance of 30 end it.
				if(!this._updChainShow()) {
						this._onShowReturnOK();
						this.trace("chk c=0 :Dis = " + Vector3.Distance(m_tfNum.localPosition, m_v3Fish));
				}
				else if(m_bChkCollsion) {
						float dis = 0;
						int c = 0, chainFishC = m_vecChainFish.Count;
						moveFish fish;
						for(c = 0; c < chainFishC; c++) {
								fish = m_vecChainFish[c];
								dis = Vector3.Distance(m_v3Fish, fish.fish.position);

								if(dis <= m_moveFish.lightningR + fish.lightningR) {
										this._onShowReturnOK();
										break;
								}
						}
				}
		}

		/// <summary>
		/// Sets the bolt length to the marker's distance from the start. While dragging, it places
		/// the fish on the line at that distance plus its radius, so the fish's edge touches the
		/// marker. Returns false only when C is 0.
		/// </summary>
		private bool _updChainShow() {
				float dis = Vector3.Distance(m_tfNum.localPosition, m_v3St);

				m_aniLightning.sprite.height = (int)dis;

				if(m_fC != 0) {
						if(m_bChkCollsion) {
								float partC = (dis + m_moveFish.lightningR) / m_fC;

								m_v3Fish.x = m_v3St.x + m_fDx * partC;
								m_v3Fish.y = m_v3St.y + m_fDy * partC;

								// A dragged fish is marked not alive.
								if(m_moveFish.fish.isLife) {
										m_moveFish.fish.isLife = false;
								}

								m_moveFish.fish.position = m_v3Fish;
						}
				}
				else
						return false;

				return true;
		}

		private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL) {
				string str = (bShowTime ? (System.DateTime.Now + " ") : string.Empty) + msg;

				DebugConsole.Log(str, msgType);
		}
}
