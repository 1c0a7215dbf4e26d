/*
 * Shows a win amount in one of five labels picked by award type, fades the panel in while a
 * position tween plays, and fades it out after ten seconds. Awake gathers the labels into a list,
 * takes both tweens from the widget's object and starts the panel hidden at alpha 0. showAwardWin
 * fills the matching label and schedules fadeOut, and clear snaps the alpha to 0 and stops both
 * tweens.
 */
using UnityEngine;
using System.Collections.Generic;

public class OK2_AwardWinHnd : MonoBehaviour {

    // .... fields ............................................................

    public UIWidget m_widget;

    public UILabel m_txtDrill;
    public UILabel m_txtElec;
    public UILabel m_txtBomb;
    public UILabel m_txtLighting;
    public UILabel m_txtWind;
    public UISprite m_sptWindType;

    List<UILabel> m_vecTxtWin;
    readonly string DEF_WIND_TYPE_PREFIX = "fish_icon_";

    TweenPosition m_twPosition;
    TweenAlpha m_twAlpha;

    // .... methods   .........................................................

    void Awake() {

        if(m_widget == null) {
            Debug.LogError("UIWidget m_widget is null");
        }

        if(m_txtDrill == null) {
            Debug.LogError("GameObject m_txtDrill is null");
        }

        if(m_txtElec == null) {
            Debug.LogError("GameObject m_txtElec is null");
        }

        if(m_txtBomb == null) {
            Debug.LogError("GameObject m_txtBomb is null");
        }

        if(m_txtLighting == null) {
            Debug.LogError("GameObject m_txtLighting is null");
        }

        if(m_txtWind == null) {
            Debug.LogError("GameObject m_txtWind is null");
        }

        // The list index is compared with the award type cast to int, so this order must follow
        // that enum's order.
        m_vecTxtWin = new List<UILabel> {
            m_txtDrill,
            m_txtElec,
            m_txtBomb,
            m_txtLighting,
            m_txtWind,
        };

        m_twPosition = m_widget.gameObject.GetComponent<TweenPosition>();
        m_twAlpha = m_widget.gameObject.GetComponent<TweenAlpha>();

        m_twPosition.enabled = false;
        m_twAlpha.enabled = false;

        m_widget.alpha = 0;
    }

	// Use this for initialization
	void Start () {
        enabled = false;
	}

    public void init() {

    }

    public void clear() {

        // Writing value applies alpha 0 at once, so the panel disappears instead of fading.
        m_twAlpha.value = 0;
        m_twAlpha.enabled = false;

        m_twPosition.enabled = false;
    }

    public void showAwardWin( OK2_AwardMsgCtrl.AwardMsgType type, int win, int fishType=-3) {

        // Converts the credit amount to cents through the ratio singleton before it is displayed.
        long w = iG_RatioCtrl.Instance.CreditToCent(win);
        for(int i=0, count=m_vecTxtWin.Count; i<count; i++) {

            GameObject go = m_vecTxtWin[i].gameObject;

            // Only the label whose index equals the type's int value is filled and shown; e.g. for
            // type 2 the third label gets the text and any active labels 0, 1, 3 and 4 are hidden.
            if(i == (int)type) {

                if(type == OK2_AwardMsgCtrl.AwardMsgType.Wind) {
                    // The wind icon name is the prefix plus fishType, so the default fishType of
                    // -3 appends -3.
                    m_sptWindType.spriteName = DEF_WIND_TYPE_PREFIX + fishType;
                }

                m_vecTxtWin[i].text = "w "+w+" s";

                go.SetActive(true);
            }
            else if(go.activeInHierarchy) {
                go.SetActive(false);
            }
        }

        // Starting from the current alpha avoids a jump when a new award arrives while a fade is
        // still running.
        m_twAlpha.from = m_widget.alpha;
        m_twAlpha.ResetToBeginning();
        m_twAlpha.to = 1f;
        m_twAlpha.enabled = true;

        m_twPosition.ResetToBeginning();
        m_twPosition.enabled = true;

        Invoke("fadeOut", 10f);
    }

    public void fadeOut() {

        // Cancels the timed call so that calling fadeOut early is not followed by a second fade
        // ten seconds later.
        CancelInvoke("fadeOut");

        m_twAlpha.from = m_widget.alpha;
        m_twAlpha.ResetToBeginning();
        m_twAlpha.to = 0;
        m_twAlpha.enabled = true;

        // Stopping the position tween freezes the panel in place while its alpha runs to 0.
        m_twPosition.enabled = false;
    }
}
