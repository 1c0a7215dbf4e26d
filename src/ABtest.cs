using UnityEngine;

public class ABtest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// Logs a fixed line of plus signs to show the call arrived.
    /// </summary>
    public void aaaaa() {
        Debug.Log("++++++++++++++++++++");
    }
}
