using UnityEngine;

public class AgreementPageControl : MonoBehaviour
{
	/// <summary>
	/// Static, so it outlives scene reloads: only the first Awake after a Reset shows the page.
	/// </summary>
	private static bool m_bFirstLaunch = true;
	void Awake()
	{
		if(m_bFirstLaunch){
			m_bFirstLaunch = false;
			gameObject.SetActive(true);
		}
		else{
			gameObject.SetActive(false);
		}
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public static void Reset()
	{
		m_bFirstLaunch = true;
	}

	public static void Disable()
	{
		m_bFirstLaunch = false;
	}
}
