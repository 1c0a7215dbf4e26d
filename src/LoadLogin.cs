using UnityEngine;

public class LoadLogin : MonoBehaviour
{
    private static AssetBundle m_bundle = null;

    private WWW m_WWW;
    private float m_fProgress;
    private bool m_bOpened;

    // Use this for initialization
    void Start()
    {
        // Clears the in-game flag before the scene switches to Login.
        GameApp.m_bInGame = false;
                
        // Loads the scene on the first frame; the other fields are never used.
        Application.LoadLevel("Login");
    }

    // Update is called once per frame
    void Update()
    {
	}

    void FixedUpdate()
    {
    }
}
