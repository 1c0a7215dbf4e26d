/*
 * Logs the clicked object's name; Awake and Start are empty.
 */
using UnityEngine;

public class Pirate_BonusMapClick : MonoBehaviour
{
	void Awake()
	{

	}

	void Start () 
	{
	}
	
	public void onClick (GameObject obj)
	{
		Debug.Log ("click, " + obj.name);
	}
}
