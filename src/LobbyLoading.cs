using UnityEngine;

/// <summary>
/// The busy indicator of the Login scene, shown while a login runs.
/// </summary>
public class LobbyLoading : MonoBehaviour
{
	static LobbyLoading m_instance = null;

	void Awake()
	{
		m_instance = this;
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	public static void SetEnable(bool bEnable)
	{
		if (m_instance != null)
		{
			m_instance.gameObject.SetActive(bEnable);
		}
	}
}
