using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive pre-made fish under a parent and hands them out first-in first-out.
/// </summary>
public class OK2_fishPoolCtrl : MonoBehaviour
{
    private Transform m_tfFishBase;
	private Transform m_tfParent;
	
	private List<OK2_fishHnd> m_vecFishPool;
	
	void Awake () {
		m_vecFishPool = new List<OK2_fishHnd>();
	}
	void Start()
	{
		enabled = false;
	}
	
	public void init(Transform tfBase, int Num, Transform tfParent)
	{
		if(tfBase == null)
			Debug.LogError("fish base transform is null!!");
		if(tfParent == null)
			Debug.LogError("fish parent transform is null!!");
		
		m_tfParent = tfParent;
		m_tfFishBase = tfBase;
		
		for(int i = 0; i < Num; i++)
		{
			m_vecFishPool.Add(createFish());
		}
	}
	
	public void clear()
	{
	}
	
	public OK2_fishHnd createFish(bool bActive = false)
	{
		// Clones the base prefab as a child; the clone is active only when bActive is true.
		GameObject go = NGUITools.AddChild(m_tfParent.gameObject, m_tfFishBase.gameObject);
		OK2_fishHnd sc = go.GetComponent<OK2_fishHnd>();
		
		if(sc == null)
			Debug.LogError("createFish null!!!!!!!!!!!");
		
		go.SetActive(bActive);

		return sc;
	}
	
	public OK2_fishHnd getFishFromPool()
	{
		OK2_fishHnd sc = null;
		
		if(m_vecFishPool.Count > 0)
		{
			sc = m_vecFishPool[0];
			m_vecFishPool.RemoveAt(0);
			sc.gameObject.SetActive(true);
		}
		else
		{
			// Empty pool grows on demand; the new fish is returned active.
			sc = createFish(true);
		}
		
		return sc;
	}

	public void setFishToPool(OK2_fishHnd fish) {
	}
}
