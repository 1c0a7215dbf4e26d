/*
 * Shakes a transform, either the component's own or one passed to doShake, by writing its
 * localPosition each frame while enabled. doShake resets the counters and enables Update. Update
 * alternates x and y offsets in a sign pattern and shrinks the offset to 90% each frame. _doEnd
 * disables the shake, puts the transform back at the local origin and restores the own transform
 * as the target.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 使物件或指定物件晃動.
/// </summary>
public class iG_ShakeEffect : MonoBehaviour {
	//-----
	#region Singleton
	private static iG_ShakeEffect m_Instance;
	public static iG_ShakeEffect Instance {
		get {
			return m_Instance;
		}
	}
	#endregion
	//-----
	Transform m_tf;
	Vector3 m_v3;
	float m_fOffset;
	int m_iTimes;
	int m_iDoTimes;
	List<float> m_vecOffset;
	
	void Awake() {
		m_Instance = this;
		
		m_tf		= transform;
		m_v3		= new Vector3(0, 0, 0);
		m_fOffset	= 0.0f;
		
		m_vecOffset	= new List<float>() {0, 0};
	}
	
	void Start() {
		this.enabled = false;
	}
	
	void Update () {
		// 取得目前 index 的 offset 並作反向
		m_vecOffset[m_iDoTimes%2] = (m_iDoTimes++%4)<2 ? -m_fOffset : m_fOffset;
		m_v3.x = m_vecOffset[0];
		m_v3.y = m_vecOffset[1];
		
		// 將要 shake 的 Object 移動
		m_tf.localPosition = m_v3;
		
		// 下次的 offset 減為九成
		m_fOffset *= 0.9f;
		
		// 執行 shake 次數
		if (m_iTimes <= 0) {
			// With no count, the shake runs until decay ends it: offset 2 needs 29 frames, since
			// 2*0.9^29 ≈ 0.094 ≤ 0.1.
			if (m_fOffset <= 0.1) {
				_doEnd();
			}
		} else if (m_iDoTimes > ((m_iTimes<<2)+1)) {
			_doEnd();
		}
	}
	
	/// <summary>
	/// 要 shake 的物件 Transform 與  Component 中指定的必須要保持一致.
	/// </summary>
	public void doShake(int times=-1, int offset=2, bool bReturn=false, Transform shakeTf=null) {
		// A shake already running is kept when bReturn is true; otherwise it restarts with the new
		// settings.
		if (this.enabled) {
			if (bReturn) {
				return;
			}
			
			this.enabled = false;
		}
		
		if (shakeTf != null) {
			m_tf = shakeTf;
		}
		
		m_iDoTimes			= 0;
		m_fOffset			= offset;
		m_iTimes			= times;
		m_vecOffset[0]		= 0;
		m_vecOffset[1]		= 0;
		this.enabled = true;
	}
	
	private void _doEnd() {
		this.enabled		= false;
		// The shaken object is reset to local (0,0,0), so it must rest at its local origin.
		m_tf.localPosition	= new Vector3(0, 0, 0);
		
		if (m_tf != transform) {
			m_tf			= transform;
		}
	}
}
