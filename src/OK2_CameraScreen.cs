/*
 * Widens the camera aspect to at least the design ratio m_fW/m_fH, using 960 by 640 when either is
 * left at zero. m_bChgAspect records whether the aspect had to change, and Instance points to the
 * last one to wake.
 */
using UnityEngine;

public class OK2_CameraScreen : MonoBehaviour
{

    static OK2_CameraScreen m_Instance;

    public static OK2_CameraScreen Instance
    {
        get
        {
            return m_Instance;
        }
    }
    public float m_fW;
    public float m_fH;
    [HideInInspector]
    public bool m_bChgAspect;

    private float m_fRate = 1f;
    void Awake()
    {
        m_Instance = this;
        Debug.LogError("camera.aspect = " + this.GetComponent<Camera>().aspect);
        if (m_fW == 0)
        {
            m_fW = 960;
            Debug.LogError("m_fW is 0, auto set 960");
        }
        if (m_fH == 0)
        {
            m_fH = 640;
            Debug.LogError("m_fH is 0, auto set 640");
        }
        m_fRate = m_fW / m_fH;
        // Only a narrower screen is widened. With the defaults the ratio is 1.5, so a 4:3 camera
        // (1.333) is set to 1.5 and a 16:9 one (1.778) is left alone.
        if (this.GetComponent<Camera>().aspect < m_fRate)
        {
            Debug.LogError("camera.aspect = " + this.GetComponent<Camera>().aspect + ", change to : " + m_fRate);
            this.GetComponent<Camera>().aspect = m_fRate;
            m_bChgAspect = true;
        }
        else
        {
            m_bChgAspect = false;
        }
    }
}
