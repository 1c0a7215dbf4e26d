/*
 * Handles one pooled pickup icon. show sets its sprite and start point, plays the prefab's jump
 * tween relative to that point, then flies linearly to the target. When it arrives it fires the
 * callback and returns itself to the pool 0.2 s later. init must supply the pool before clear
 * runs.
 */
using UnityEngine;

public class OK2_FireItemHnd : MonoBehaviour {

		public enum ITEM_TYPE {
				ADD_TIME = 0,
				ADD_ODDS = 1,
		}

		public delegate void cbFunc();

		private OK2_FireItemPool	m_pool;
		private UISprite			m_spt;
		private TweenPosition		m_twPos;

		private Vector3				m_v3JumpFrom;
		private Vector3				m_v3JumpTo;
		private AnimationCurve		m_aniCurveJump;
		private float				m_fJumpDuration;

		private EventDelegate		m_dgJumpOK;
		private EventDelegate		m_dgGetOK;

		private Transform			m_tf;
		private Vector3				m_v3ToPos;

		private cbFunc		m_cb;

		readonly string[] DEF_ITEM_NAME = {
				"ui_fire_sec_add",
				"ui_fire_odds_add",
		};
		readonly float DEF_ITEM_GET_TIME = 0.5f;

		void Awake() {
				m_spt = this.gameObject.GetComponent<UISprite>();
				if(m_spt == null) {
						Debug.LogError("get UISprite Err !!");
				}

				m_twPos = this.gameObject.GetComponent<TweenPosition>();
				if(m_twPos == null) {
						Debug.LogError("get TweenPosition Err !");
						return;
				}

				m_twPos.enabled = false;
				// The prefab's tween settings are kept as the jump template because _onJumpOK
				// overwrites the tween's fields.
				m_v3JumpFrom = m_twPos.from;
				m_v3JumpTo = m_twPos.to;
				m_aniCurveJump = m_twPos.animationCurve;
				m_fJumpDuration = m_twPos.duration;

				m_dgJumpOK = new EventDelegate(this._onJumpOK);
				m_dgGetOK = new EventDelegate(this._onGetOK);

				m_tf = this.transform;
		}

		void Start() {
				this.enabled = false;
		}

		public void init(OK2_FireItemPool pool) {
				m_pool = pool;
		}

		public void clear() {
				this.CancelInvoke();

				m_pool.setItemToPool(this);
		}


		public void show(ITEM_TYPE itemType, Vector3 v3StPos, Vector3 v3ToPos, cbFunc cb = null) {
				m_cb = cb;

				// The item type is used as an index into DEF_ITEM_NAME, so only values 0 and 1
				// have names.
				m_spt.spriteName = DEF_ITEM_NAME[(int)itemType];
				m_tf.localPosition = v3StPos;
				m_v3ToPos = v3ToPos;
				this._doJump();
		}

		private void _doJump() {
				if(m_twPos != null) {
						Vector3 stPos = m_tf.localPosition;
						m_twPos.ResetToBeginning();
						m_twPos.from = stPos + m_v3JumpFrom;
						m_twPos.value = m_twPos.from;
						m_twPos.to = stPos + m_v3JumpTo;
						m_twPos.animationCurve = m_aniCurveJump;
						m_twPos.duration = m_fJumpDuration;

						// Both delegates are removed before adding one, so repeated show calls do
						// not stack finish handlers.
						m_twPos.RemoveOnFinished(m_dgGetOK);
						m_twPos.RemoveOnFinished(m_dgJumpOK);
						m_twPos.onFinished.Add(m_dgJumpOK);
						m_twPos.enabled = true;
				}
				else {
						Debug.LogError("m_twPos is null !");
						this._onJumpOK();
				}

				if(!this.gameObject.activeInHierarchy) this.gameObject.SetActive(true);
		}

		private void _onJumpOK() {
				if(m_twPos != null) {
						Vector3 stPos = m_tf.localPosition;
						m_twPos.ResetToBeginning();
						m_twPos.from = stPos;
						m_twPos.to = m_v3ToPos;
						m_twPos.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
						m_twPos.duration = DEF_ITEM_GET_TIME;

						m_twPos.RemoveOnFinished(m_dgGetOK);
						m_twPos.RemoveOnFinished(m_dgJumpOK);
						m_twPos.onFinished.Add(m_dgGetOK);
						m_twPos.enabled = true;
				}
		}

		private void _onGetOK() {
				if(m_cb != null) m_cb();

				// clear goes through Invoke, and clear itself cancels any pending Invoke before
				// returning the item.
				this.Invoke("clear", 0.2f);
		}
}
