/*
 * Turns one child of this object on by index and turns the first fifteen children off together, so
 * it needs at least fifteen children.
 */
using UnityEngine;

public class Obvodex_BombHitBox : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetActiveTrue(int num)
    {
        gameObject.transform.GetChild(num).gameObject.SetActive(true);
    }

    public void SetActiveFalse()
    {
        for (int i = 0; i < 15; ++i)
        {
            gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
