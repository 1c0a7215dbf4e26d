/*
 * Keeps one host GameObject that survives scene loads and is created on first use; other code
 * parents GameObjects to it and adds components to it. Each public method first calls
 * ensureArkObjExist, so the host is rebuilt if it was destroyed.
 */
using UnityEngine;
using System;

namespace Ark
{
	public class ArkObject
	{
		public const string Name = "ArkObject";
		private static GameObject arkObject = null;
		private static Transform arkTransform = null;

		public static bool AddGameObject(GameObject obj)
		{
			ensureArkObjExist();
			// Only direct children are searched, by name, so an object whose name is already taken
			// is left where it is and false is returned.
			Transform trans = arkTransform.FindChild( (obj as UnityEngine.Object).name);
			if( (trans as UnityEngine.Object) != null )
			{
				// repeat, skip if exists
				return false;
			}
			else
				obj.transform.parent = arkTransform;
			return true;
		}
		public static T AddComponent<T> () where T : Component
		{
			ensureArkObjExist();
			return arkObject.AddComponent<T>();
		}

		public static bool EnsureComponentExist<T> () where T : Component
		{
			bool isAdded = false;
			ensureArkObjExist();
			T monoCtrl = arkObject.GetComponent<T>() as T;
			if(monoCtrl as UnityEngine.Object == null )
			{
				AddComponent<T>();
				isAdded = true;
			}
			return isAdded;
		}

 
		private static void ensureArkObjExist()
		{
			if( arkObject as UnityEngine.Object == null || arkTransform as UnityEngine.Object == null)
			{
				arkObject = new GameObject(Name);
				GameObject.DontDestroyOnLoad(arkObject);
				arkTransform = arkObject.transform;
			}
		}

	}
}
