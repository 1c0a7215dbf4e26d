/*
 * Joins the elements of numeric and string arrays and lists into one string with ", " between
 * them. The numeric overloads build the string in a loop, the list overloads convert to an array
 * and delegate, and string arrays use string.Join.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Array to comma separated string.
/// </summary>
public class iG_ArrayToString {
	//-----
	#region public single out part
	public static string toString(int[] arr) {
		string str = string.Empty;

		for (int j=0, max=arr.Length; j<max; j++) {
			str += arr[j];
			// The separator goes only between elements: {1, 2, 3} gives "1, 2, 3", and an empty
			// array gives an empty string.
			if (j < max-1) {
				str += ", ";
			}
		}
		
		return str;
	}

	public static string toString(float[] arr) {
		string str = string.Empty;
		
		for (int j=0, max=arr.Length; j<max; j++) {
			// Each float is written with its default ToString for the current culture.
			str += arr[j];
			if (j < max-1) {
				str += ", ";
			}
		}
		
		return str;		
	}

	public static string toString(short[] arr) {
		string str = string.Empty;
		
		for (int j=0, max=arr.Length; j<max; j++) {
			str += arr[j];
			if (j < max-1) {
				str += ", ";
			}
		}
		
		return str;			
	}

	public static string toString(sbyte[] arr) {
		string str = string.Empty;
		
		for (int j=0, max=arr.Length; j<max; j++) {
			str += arr[j];
			if (j < max-1) {
				str += ", ";
			}
		}
		
		return str;			
	}

	public static string toString(List<int> arr) {
		return(toString(arr.ToArray()));
	}

	public static string toString(string[] arr) {
		return(string.Join(", ", arr));
	}

	public static string toString(List<string> arr) {
		return(toString(arr.ToArray()));
	}

	public static string toString(List<float> arr) {
		return(toString(arr.ToArray()));
	}

	public static string toString(List<sbyte> arr) {
		return(toString(arr.ToArray()));
	}

	public static string toString(List<short> arr) {
		return(toString(arr.ToArray()));
	}
	#endregion
	//-----
}
