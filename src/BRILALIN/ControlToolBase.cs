/*
 * Base class for effect controllers; its virtual Play, Stop and IsPlay only log, and IsPlay
 * returns false until a subclass overrides it.
 */
using BRILALIN;
using UnityEngine;

namespace BRILALIN
{
	public class ControlToolBase : MonoBehaviour {
		public virtual void Play()
		{
			Debug.Log("Work On Base");
		}
		public virtual void Stop()
		{
			Debug.Log("Work On Base");
		}
		public virtual bool IsPlay()
		{
			Debug.Log("Work On Base");
			return false;
		}
		
		
	}
	
}
