using UnityEngine;

public class LoadLobby : MonoBehaviour
{
    private static AssetBundle m_bundle = null;

    // Use this for initialization
    void Start()
    {
        // Marks the client as out of a game before the lobby scene loads.
        GameApp.m_bInGame = false;

        Application.LoadLevel("Lobby");
    }

    // Update is called once per frame
    void Update()
    {
	}

    void FixedUpdate()
    {
    }
}
