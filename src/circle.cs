/*
 * Draws a closed ellipse through the attached LineRenderer, setting segments + 1 local-space
 * points once when the object starts.
 */
using UnityEngine;

public class Circle : MonoBehaviour {
	
	public int segments;
	public float xradius;
	public float yradius;
	LineRenderer line;
	
	void Start () {
		line = gameObject.GetComponent <LineRenderer>();
		line.SetVertexCount (segments + 1);
		line.useWorldSpace = false;
		CreatePoints ();
	}
	
	void CreatePoints (){
		float x;
		float y;
		float z = 0f;
		
		// The first point sits 20 degrees past the top; the final point lands 360 degrees later,
		// on the first point, closing the outline.
		float angle = 20f;
		
		for (int i = 0; i < (segments + 1); i++)
		{
			x = Mathf.Sin (Mathf.Deg2Rad * angle) * xradius;
			y = Mathf.Cos (Mathf.Deg2Rad * angle) * yradius;
			
			line.SetPosition (i,new Vector3(x,y,z) );
			
			angle += (360f / segments);
		}
	}
}
