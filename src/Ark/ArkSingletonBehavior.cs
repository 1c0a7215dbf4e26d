using UnityEngine;

namespace Ark
{
	/// <summary>
	/// Lazily adds T as a component on the shared ArkObject.
	/// </summary>
	public class ArkSingletonBehavior<T> : MonoBehaviour
		where T : Component {

		private static T inst = null;
		public static T Inst
		{
			get
			{
				if(inst == null)
					// instantiate as MonoBehavior component
					inst = ArkObject.AddComponent<T>();
				return inst;
			}
		}

		/// <summary>
		/// If Not Exist, create this behavior and return false.
		/// If Already Exist, return true.
		/// </summary>
		public static bool EnsureExist()
		{
			if( inst == null ) {
				// instance this MonoBehavior component
				inst = ArkObject.AddComponent<T>();
				return false;
			}
			else
				return true;
		}
	}
}
