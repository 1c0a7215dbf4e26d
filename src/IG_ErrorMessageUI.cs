using UnityEngine;

/// <summary>
/// The "reconnecting" overlay ClientNetwork shows while the link is down. It lives for the whole
/// run and is created the first time it is asked for.
/// </summary>
public class IG_ErrorMessageUI : MonoBehaviour
{
	static IG_ErrorMessageUI m_instance = null;

	public static IG_ErrorMessageUI Instance()
	{
		if (m_instance == null)
		{
			GameObject go = new GameObject("IG_ErrorMessageUI");
			DontDestroyOnLoad(go);
			m_instance = go.AddComponent<IG_ErrorMessageUI>();
			go.SetActive(false);
		}
		return m_instance;
	}

	public void ShowUI(bool bShow)
	{
		gameObject.SetActive(bShow);
	}
}
