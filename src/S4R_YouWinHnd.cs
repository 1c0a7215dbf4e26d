using UnityEngine;

/// <summary>
/// Holds no behaviour of its own.
/// </summary>
public class S4R_YouWinHnd : MonoBehaviour
{
    void Start()
    {
	}
	
	// Update is called once per frame
	void Update()
    {
	}
}
