/*
 * On Awake, raises the attached camera's aspect to at least the configured width/height ratio
 * (960x640 when left at zero) and records in m_bChgAspect whether it changed.
 */
using UnityEngine;

/// <summary>
/// 設定最小顯示區域.
/// </summary>
public class iG_CameraAspect : MonoBehaviour {
	//-----
	#region Singleton
	private static iG_CameraAspect m_Instance;
	public static iG_CameraAspect Instance {
		get {
			return m_Instance;
		}
	}
	#endregion
	//-----
	[HideInInspector]
	public bool m_bChgAspect;

	public float m_fW;
	public float m_fH;

	private float m_fRate = 1.0f;

	void Awake () {
		m_Instance = this;

		if (m_fW == 0) {
			m_fW = 960;
		}

		if (m_fH == 0) {
			m_fH = 640;
		}

		// 960/640 gives 1.5, so a 4:3 screen (about 1.33) is raised to 1.5, while a 16:9 one
		// (about 1.78) is left alone.
		m_fRate = m_fW/m_fH;

		if (camera.aspect < m_fRate) {
			camera.aspect = m_fRate;

			m_bChgAspect = true;
		}
		else {
			m_bChgAspect = false;
		}
	}
}
