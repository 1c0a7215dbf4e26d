/*
 * Keeps the screen awake between a push and a pop. A pop restores the system sleep setting only
 * after 120 real seconds, using a coroutine, and a push during that wait cancels the pending
 * restore. A static flag makes repeated pushes or pops no-ops, so calls do not nest: one pop ends
 * any number of pushes.
 */
using UnityEngine;
using System.Collections;

public class iG_ScreenSleepCtrl : MonoBehaviour {
	//-----
	#region Singleton
	private static iG_ScreenSleepCtrl m_Instance;
	public static iG_ScreenSleepCtrl Instance {
		get {
			return m_Instance;
		}
	}
	#endregion
	//-----

	private static bool m_bNeverSleep;

	// 有時蛋時間畫的可能會較久
	private const int DEF_SLEEP_TIME = 120;

	void Awake () {
		m_Instance = this;

		m_bNeverSleep = false;
	}

	void Start () {
		this.enabled = false;
	}

	public void PushScreenLockPrevent() {
		if (m_bNeverSleep == false) {
            // Stopping by name only affects coroutines started by name, and PopScreenLockPrevent
            // starts this one that way.
            StopCoroutine("RevertToSystemSetting");	// 這個預防強行切換導致閒置被啟動的狀況
            m_bNeverSleep = true;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			DebugConsole.Log( "set Never Sleep OK!" );
		}
	}

	public void PopScreenLockPrevent() {
		if (m_bNeverSleep == true) {
			m_bNeverSleep = false;
			StartCoroutine("RevertToSystemSetting");
			
			DebugConsole.Log("set to System Setting!");
		}
	}

	public IEnumerator RevertToSystemSetting () {
		// realtimeSinceStartup ignores timeScale, so pausing the game does not stretch the 120
		// seconds.
		var waitUntil = Time.realtimeSinceStartup + DEF_SLEEP_TIME;
		while (Time.realtimeSinceStartup < waitUntil) {
			yield return null;
		}

        Screen.sleepTimeout = SleepTimeout.SystemSetting;

		DebugConsole.Log( "-------------- set to System Setting OK! -----------------");
	}
}
