/*
 * Moves a goal marker to a y position on its parent, either at once or by a position tween that
 * plays a sprite animation on the way. Awake hooks _onGoalToOK to the tween's finish, and that
 * handler stops the animation and hides the alpha arrow. The arrow stays hidden until
 * showAlphaArrow starts its fade.
 */
using UnityEngine;

public class S4R_GoalArrowHnd : MonoBehaviour {
	public iG_UISpriteAnimation m_aniGoal;
	public TweenPosition m_twPosCntr;
	public TweenAlpha m_twAlphaArrow;

	private Transform m_tfCntr;
	private Vector3 m_v3Pos;

	void Awake() {
		if(m_aniGoal == null) {
			Debug.LogError("m_aniGoal is null");
		}
		if(m_twPosCntr == null) {
			Debug.LogError("m_twPosCntr is null");
		}
		if(m_twAlphaArrow == null) {
			Debug.LogError("m_twAlphaArrow is null");
		}

		m_aniGoal.enabled = false;

		m_twPosCntr.enabled = false;
		// The finish handler is added once here, so every completed setGoalTo tween ends in
		// _onGoalToOK.
		m_twPosCntr.onFinished.Add(new EventDelegate(_onGoalToOK));

		m_twAlphaArrow.enabled = false;

		// Only y is ever written, so the marker always sits at x = 0, z = 0 in local space.
		m_v3Pos = Vector3.zero;
		m_tfCntr = m_twPosCntr.transform;

		m_twAlphaArrow.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		this.enabled = false;
	}
	
	public void init() {
		m_twAlphaArrow.gameObject.SetActive(false);
	}

	public void clear() {
		init();
	}

	public void showAlphaArrow() {
		m_twAlphaArrow.gameObject.SetActive(true);

		m_twAlphaArrow.ResetToBeginning();
		m_twAlphaArrow.enabled = true;
	}

	public void setGoalPos(float GoalY) {
		// A jump cancels a tween in flight; its onFinished does not fire, so the sprite animation
		// keeps its current state.
		if(m_twPosCntr.enabled == true) {
			m_twPosCntr.enabled = false;
		}
		m_v3Pos.y = GoalY;
		m_tfCntr.localPosition = m_v3Pos;
	}

	public void setGoalTo(float GoalY) {
		// A new target is dropped while a move is running rather than restarting it.
		if(m_twPosCntr.enabled == true) {
			return;
		}
		m_v3Pos.y = GoalY;
		m_twPosCntr.from = m_tfCntr.localPosition;
		// The tween's value is set to the current position before resetting, so the marker does
		// not flash to a stale position.
		m_twPosCntr.value = m_tfCntr.localPosition;
		m_twPosCntr.ResetToBeginning();
		m_twPosCntr.to = m_v3Pos;
		m_twPosCntr.enabled = true;

		m_aniGoal.ResetToBeginning(false);
		m_aniGoal.enabled = true;
	}

	private void _onGoalToOK() {
		m_aniGoal.enabled = false;
		m_aniGoal.ChangeSprite(0);

		m_twAlphaArrow.enabled = false;
		m_twAlphaArrow.ResetToBeginning();
		m_twAlphaArrow.gameObject.SetActive(false);
	}
}
