/*
 * Controls the award frame. Awake makes sure the panel has a TweenAlpha that fades it from opaque
 * to transparent over DEF_UNSHOW_TIME seconds, and unShow starts that fade. When the tween
 * finishes, it calls onUnShowOK on this object, which hides both award handlers, restores the
 * panel alpha and runs the stored callback. init and clear pass straight to both handlers and
 * rewind the tween so it stays idle until the next unShow.
 */
using UnityEngine;
using lannelio;

/// <summary>
/// 報獎框控制
/// </summary>
public class BRILALIN_AwardFrameHnd : MonoBehaviour
{
    public delegate void cbFunc();
    public UIPanel m_panel;
    public BRILALIN_AwardNorHnd m_norHnd;
    public BRILALIN_AwardSplHnd m_splHnd;

    private TweenAlpha m_twAlpha;

    public cbFunc m_callback = null;

    private readonly float DEF_UNSHOW_TIME = 0.5f;

    private void Awake()
    {
        if (m_panel == null) { Debug.LogError("請把包函報獎框的那個UIPanel拖進來"); }
        if (m_norHnd == null) { Debug.LogError("BRILALIN_AwardNorHnd拖進來"); }
        if (m_splHnd == null) { Debug.LogError("BRILALIN_AwardSplHnd拖進來"); }

        m_twAlpha = m_panel.gameObject.GetComponent<TweenAlpha>();
        if (m_twAlpha == null)
        {
            m_twAlpha = m_panel.gameObject.AddComponent<TweenAlpha>();
        }
        m_twAlpha.enabled = false;
        m_twAlpha.duration = DEF_UNSHOW_TIME;
        m_twAlpha.style = UITweener.Style.Once;
        m_twAlpha.from = 1f;
        m_twAlpha.to = 0f;
        m_twAlpha.eventReceiver = gameObject;
        // The tween finds its finish handler by this method name on eventReceiver, so renaming
        // onUnShowOK silently stops the hide and callback step.
        m_twAlpha.callWhenFinished = "onUnShowOK";
    }

    private void Start()
    {
        enabled = false;
    }
    public void init()
    {
        m_norHnd.init();
        m_splHnd.init();
        m_twAlpha.enabled = false;
        m_twAlpha.ResetToBeginning();
    }
    public void clear()
    {
        m_norHnd.clear();
        m_splHnd.clear();
        m_twAlpha.enabled = false;
        m_twAlpha.ResetToBeginning();
    }
    public void unShow(cbFunc callback = null)
    {
        // Only one callback is held, so calling unShow again before the fade ends replaces the
        // earlier callback, which then never runs.
        m_callback = callback;
        m_twAlpha.ResetToBeginning();
        m_twAlpha.enabled = true;
    }
    public void onUnShowOK()
    {
        m_norHnd.gameObject.SetActive(false);
        m_splHnd.gameObject.SetActive(false);
        // The alpha goes back to 1 after both children are hidden, so the frame is fully visible
        // the next time a handler is shown.
        m_panel.alpha = 1f;

        if (m_callback != null) m_callback();
    }
}
