using UnityEngine;

public class LobbyThemeSelectedBtn : MonoBehaviour {

    private string m_sThemeName = string.Empty;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnClick()
    {
        // If SetThemeName was never called, this joins with an empty theme name.
        ClientNetwork.Instance.JoinGame(m_sThemeName);
    }

    public void SetThemeName(string sThemeName) 
    {
        m_sThemeName = sThemeName;
    }
}
