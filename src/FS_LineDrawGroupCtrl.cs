/*
 * Shows or hides line-drawing objects by index. The array length is cached in Awake, IDs outside
 * it are ignored, and HideAllLineDraw covers only the entries present at that time.
 */
using UnityEngine;

public class FS_LineDrawGroupCtrl : MonoBehaviour {

    public GameObject[] aryLineDraw;
    int m_MaxLength;

    void Awake()
    {
        m_MaxLength = aryLineDraw.Length;
    }
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setLineDrawActive(int nID, bool bActiveFlag)
    {
        if (nID < 0 || nID >= m_MaxLength)
        {
            return;
        }

        aryLineDraw[nID].SetActive(bActiveFlag);
    }

    public void HideAllLineDraw()
    {
        for (int i = 0; i < m_MaxLength; i++)
        {
            setLineDrawActive(i, false);
        }
    }

}
