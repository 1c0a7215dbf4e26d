using UnityEngine;

/// <summary>
/// Quits on the second FixedUpdate. The counter then passes 2, so Quit is requested once.
/// </summary>
public class LobbyExit : MonoBehaviour {

    int m_iCounter = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void FixedUpdate()
    {
        m_iCounter++;
        if(m_iCounter == 2)
        {
            Application.Quit();
        }
    }
}
