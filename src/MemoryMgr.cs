/*
 * Unloads unused assets and forces a garbage collection once, on the first physics step, and again
 * when this object is destroyed.
 */
using UnityEngine;

public class MemoryMgr : MonoBehaviour
{
	private bool cleanOnceWhenReady = false;

	private void FixedUpdate()
	{
		if (cleanOnceWhenReady == false)
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			
			cleanOnceWhenReady = true;
		}
	}

	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
