/*
 * One cheat menu entry: it shows text on its Label child and, when clicked, passes its key to the
 * callback the panel supplied and asks both panel classes to close their menus.
 */
using UnityEngine;

public class IG_CheatItemBtn : MonoBehaviour {
 
	private string m_sCBKey = string.Empty;
	CheatItemBtnClickedCB m_CheatItemBtnClickedCB = null;
	UILabel m_UILabel = null;
	
	void Start () 
	{		
		if(m_UILabel == null)
		{
            // The prefab needs a child named Label, or this lookup fails.
            Transform trans = this.gameObject.transform.Find("Label");	
			m_UILabel = trans.gameObject.GetComponent<UILabel>();
		}
	}
	
	void Update () 
	{
	
	}
	
	void OnClick() 
	{
		if (m_CheatItemBtnClickedCB != null)
		{
        	m_CheatItemBtnClickedCB(m_sCBKey);
		}
		
		IG_CheatPanel.m_bCheatItemBtnClicked = true;
		IG_CheatPanel_Scroll.m_bCheatItemBtnClicked = true;
	}
	
	public void SetCheatItemText(string sItemText)
	{
		// AddItem sets the text right after cloning, before Start has run, so the label lookup is
		// repeated here.
		if(m_UILabel == null)
		{
           	Transform trans = this.gameObject.transform.Find("Label");	
			m_UILabel = trans.gameObject.GetComponent<UILabel>();
		}
  
		m_UILabel.text = sItemText;
	}
	
	public void SetCheatItemCBKey(string sCBKey)
	{
		m_sCBKey = sCBKey;
	}
	
	public void SetCheatItemBtnClickedCB(CheatItemBtnClickedCB cb) 
	{
		m_CheatItemBtnClickedCB= cb;
	}
}
