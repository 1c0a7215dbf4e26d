/*
 * Holds a line width of 8 by default that can be changed on the component.
 */
using UnityEngine;

public class iG_LineWidth : MonoBehaviour {
	public int LineWidth = 8;
}
