using UnityEngine;

public class OceanKing2CommingSoonBtn : MonoBehaviour {

    TweenScale m_TweeScale;

    // Use this for initialization
    void Start ()
    {
        // Tween Scale
        m_TweeScale = gameObject.GetComponent<TweenScale>();
    }
	
	// Update is called once per frame
	void Update ()
	{
	}

    void OnClick()
    {
    }
}
