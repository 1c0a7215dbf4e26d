/*
 * Shows the logged-in user's name on this label and shifts the label left by a quarter of the font
 * size for each character after the first. With no user client, the object is hidden.
 */
using UnityEngine;

public class LobbyUserNamePosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (ClientNetwork.Instance.m_userClient != null) {
            string sUserName = ClientNetwork.Instance.m_userClient.userName;
            UILabel label = gameObject.GetComponent<UILabel>();
            label.text = sUserName;

            int fontSize = label.fontSize;

            // Example: 5 characters at font size 20 give -1 * 4 * 20 * 0.25 = -20.
            float fOffsetValue = -1f * (sUserName.Length - 1) * fontSize * 0.5f * 0.5f;

            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + fOffsetValue, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        } else {
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
