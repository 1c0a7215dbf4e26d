/*
 * Drives a row of per-element indicator bars, one per index of m_ElemantEffectBarGroup, by
 * forwarding setup, animation and reset calls to the matching FS_ElementSingleCtrl. Start clears
 * every bar. setEntryListenGameInfo then lights bars from a count per element. The Start/Stop
 * methods run or halt the bars' ball animations.
 */
using UnityEngine;

public class FS_ElementGroupCtrl : MonoBehaviour {
    public FS_ElementSingleCtrl [] m_ElemantEffectBarGroup;

	// Use this for initialization
    void Start()
    {
        Clear();
	}
	
	// Update is called once per frame
	void Update () {
	
    }

    // 進入須知群組，設置五行，每行有${each_element_times}次系統贈送開線
    public void setEntryListenGameInfo (params int []each_element_times){
        for (int i = 0; i < each_element_times.Length; i ++ ) {
            if (each_element_times[i] >= 1 && each_element_times[i] <= FS_ElementSingleCtrl.FONGSHEN_ELEMENT_MAX) {
                m_ElemantEffectBarGroup[i].initElementBallNumber(each_element_times[i]);
                m_ElemantEffectBarGroup[i].ShowEnableFrame();
                m_ElemantEffectBarGroup[i].ShowAllBallEnable();
            }
            else
            {
                m_ElemantEffectBarGroup[i].DisableElement();
            }
        }
    }


    // 五行群組效果全部啟動
    public void StartAllElementGroupEffect() {
        for (int i = 0; i < m_ElemantEffectBarGroup.Length; i++)
        {
            m_ElemantEffectBarGroup[i].StartAllElementEffect();
        }
    }

    // 五行群組效果某項啟動(nElementID = 某一類 ， nSingleIndex = 某一格)
    public void StartElementGroupEffect(int nElementID, int nSingleIndex)
    {
        // nElementID picks the bar and nSingleIndex the ball within it. The bar stops its other
        // balls first, so only this ball animates.
        m_ElemantEffectBarGroup[nElementID].StartSingleElementEffect(nSingleIndex);
    }

    // 五行群組效果全部關閉
    public void StopAllElementEffect()
    {
        for (int i = 0; i < m_ElemantEffectBarGroup.Length; i++)
        {
            m_ElemantEffectBarGroup[i].StopSingleElementAllEffect();
        }
    }

    // 清除五行群組效果
    public void Clear()
    {
        for (int i = 0; i < m_ElemantEffectBarGroup.Length; i++)
        {
            m_ElemantEffectBarGroup[i].DisableElement();
        }
    }
}
