/*
 * Scrolls a background texture sideways by moving its uvRect x offset on every physics step.
 * Speeds are set per second and turned into a per-step amount with Time.fixedDeltaTime. Scrolling
 * runs only while the component is enabled: init and Stop disable it, and play enables it.
 */
using UnityEngine;

public class BRILALIN_BackgroundHnd : MonoBehaviour {

        public UITexture m_textureBg;

        float m_fSpeed;
        float m_fDX;
        readonly float m_fRectW = 0.355f;
    public float m_fNormalSpeed = 0.02f;
    public float m_fFastSpeed =0.12f;
    Rect m_rect;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake () {
            // Starting x is 1 - 0.355 = 0.645.
            m_fDX = 1 - m_fRectW;
            m_rect = m_textureBg.uvRect;
            // With a fixed step of 0.02 s, the normal per-step move is 0.02 * 0.02 = 0.0004.
            m_fSpeed = m_fNormalSpeed * Time.fixedDeltaTime;
    }
	
    /// <summary>
    /// Update this instance.
    /// </summary>
	void Update () {
	}

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    void FixedUpdate() {
        m_fDX -= m_fSpeed;
        // The wrap keeps x in (0, 1]; for example, 0.0002 - 0.0004 = -0.0002 becomes 0.9998.
        if(m_fDX <= 0)
            m_fDX ++;

        m_rect.x = m_fDX;
        m_textureBg.uvRect = m_rect;
    }

        public void init() {
            // Disabling stops FixedUpdate, and the current offset is kept for the next play.
            this.enabled = false;
            m_fSpeed = m_fNormalSpeed * Time.fixedDeltaTime;
        }

        public void clear() {
            init();
        }

        public void chgSpeed(bool bFast) {
            m_fSpeed = (bFast ? m_fFastSpeed : m_fNormalSpeed) * Time.fixedDeltaTime;
        }

        public void play() {
            this.enabled = true;
        }

        /// <summary>
        /// Sets the speed before enabling, so the first step already uses the new rate.
        /// </summary>
        public void play(bool bFast) {
            chgSpeed(bFast);
            this.enabled = true;
        }

        public void Stop() {
            this.enabled = false;
        }
}
