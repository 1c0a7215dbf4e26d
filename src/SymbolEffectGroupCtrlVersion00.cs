/*
 * Holds a row of symbol effect objects. HideAllEffectSprite deactivates every one, and
 * setEffectDisplay activates one by index and restarts its SymbolEffectlVersion00 animation.
 */
using UnityEngine;

public class SymbolEffectGroupCtrlVersion00 : MonoBehaviour
{
    public GameObject[] goEffectGroupData;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    public void HideAllEffectSprite()
    {
        for (int i = 0; i < goEffectGroupData.Length; i++)
        {
            goEffectGroupData[i].SetActive(false);
        }
    }
    public void setEffectDisplay(int nIndex)
    {
        if (nIndex < 0 || nIndex >= goEffectGroupData.Length)
        {
            Debug.LogError("setEffectDisplay , nIndex = " + nIndex +  " , Error !!!");
            return;
        }
        goEffectGroupData[nIndex].SetActive(true);
        SymbolEffectlVersion00 lSymbolEffect = (SymbolEffectlVersion00)goEffectGroupData[nIndex].GetComponent("SymbolEffectlVersion00");
        // Pausing first stops any running playback, so PlayAnimation's is-playing check does not
        // reject the restart.
        lSymbolEffect.setPause();
        lSymbolEffect.PlayAnimation();  
    }
}
