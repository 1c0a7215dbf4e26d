/*
 * Runs callbacks after a delay in seconds from one shared host object. The host is found in the
 * scene or created on first access to Instance. call() appends the callback and its argument to
 * two parallel lists and starts a coroutine. When the delay ends, the coroutine finds the
 * argument's index, invokes that callback and removes both entries. clear() fires every pending
 * callback at once and then destroys the host.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 延遲X秒執行的物件
/// </summary>
public class iG_AfterCall : MonoBehaviour {
	public delegate void cbFunc(object data);

	//-----
	#region Singleton
	private static iG_AfterCall m_Instance;
	public static iG_AfterCall Instance {
		get {
			if (m_Instance == null) {
				// try  read  object method
				m_Instance = FindObjectOfType(typeof(iG_AfterCall)) as iG_AfterCall;

				// if  null.  create  object method
				if (m_Instance == null) {
					GameObject go = new GameObject("__After Call__");
					m_Instance = go.AddComponent<iG_AfterCall>();
				}
			}
			return m_Instance;
		}
	}
	#endregion
	//-----

	private List<cbFunc> m_vecCallback;
	private List<object> m_vecArgs;
	private IEnumerator m_delay;

	void Awake () {
		m_Instance = this;

		m_vecCallback	= new List<cbFunc>();
		m_vecArgs		= new List<object>();
	}

	void Start () {
		this.enabled = false;
	}

	/// <summary>
	/// Pending callbacks run right away here, not after their delays, each with its stored
	/// argument; when no data was given, that argument is the callback itself.
	/// </summary>
	public void clear() {
		if (m_vecCallback.Count > 0) {
			for (int i=0, max=m_vecCallback.Count; i<max; i++) {
				if (m_vecCallback[i] != null) {
					m_vecCallback[i].Invoke(m_vecArgs[i]);
				}
			}
		}

		StopAllCoroutines();
		Destroy(this.gameObject);
	}

	public IEnumerator call (float waitTime, cbFunc callback, object data=null) {
		m_vecCallback.Add(callback);
		
		// With no data, the callback itself becomes the lookup key in m_vecArgs; _afterCall
		// recognises this case and passes null instead.
		if (data == null) {
			data = callback;
		}

		m_vecArgs.Add(data);

		m_delay = _afterCall(waitTime, data);
		StartCoroutine(m_delay);

		return m_delay;
	}

	private IEnumerator _afterCall (float waitTime, object data) {
		yield return new WaitForSeconds(waitTime);

		// The lookup is by value through IndexOf, so two pending calls with the same data both
		// resolve to the first matching entry.
		if (m_vecArgs.Contains(data)) {
			int index = m_vecArgs.IndexOf(data);

			if ((object)m_vecCallback[index] == data) {
				data = null;
			}

			m_vecCallback[index].Invoke(data);
			m_vecCallback.RemoveAt(index);
			m_vecArgs.RemoveAt(index);
		}

	}
}
