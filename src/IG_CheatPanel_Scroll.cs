/*
 * Runs a cheat menu like the non-scrolling panel, but with room for 50 entries spaced 42 units
 * apart, placed inside a CheatBtn/ScrollView child when one exists. Update consumes the static
 * flags set by IG_CheatBtn and IG_CheatItemBtn: it toggles the menu or closes it after a pick,
 * sliding the panel 200 units left while open. Child lookups happen lazily because AddItem can be
 * called before Start.
 */
using UnityEngine;

public class IG_CheatPanel_Scroll : MonoBehaviour {
 
	/// <summary>
	/// These flags are static and cleared on read, so with several panels alive only the first one
	/// updated reacts. IG_CheatBtn sets these and the non-scrolling panel's flags together.
	/// </summary>
	public static bool m_bCheatBtnClicked = false;
	public static bool m_bCheatItemBtnClicked = false;
	
	private int m_iItemNum = 0;
	private bool m_bOpened = false;
	
	private GameObject m_CheatBtn = null;
	private GameObject m_MenuBg = null;
	private GameObject m_Item = null;
	private GameObject[] m_ItemArray = null;
	private readonly int CHEAT_ITEM_NUM = 50;
	private readonly int CHEAT_ITEM_HEIGHT = 40;
	
	private CheatItemBtnClickedCB m_CheatItemBtnClickedCB = null;
	
	void Start () 
	{		
	    if(m_CheatBtn == null)
		{
            Transform trans = this.gameObject.transform.Find("CheatBtn");	
			m_CheatBtn = trans.gameObject;
		}

		float fScreenAspect = (float) Screen.width / (float) Screen.height;
		
		// For a 4:3 camera, (640 × 1.333 − 48) / 2 = 402.7, which truncates to x = 402, with y
		// fixed at −300.
		int iPosX = (int)((640.0f * iG_CameraAspect.Instance.camera.aspect -48.0f)/2.0f);
		int iPosY = -300;
		m_CheatBtn.transform.localPosition = new Vector3(iPosX, iPosY, 0.0f);
		
		{
		    Transform trans = this.gameObject.transform.Find("CheatBtn/MenuBg");	
	        m_MenuBg = trans.gameObject;
		}
		
	    if(m_Item == null)
		{
		    // The template is looked up inside the scroll view first, then as a direct child of
		    // CheatBtn.
		    Transform trans = this.gameObject.transform.Find("CheatBtn/ScrollView/Item");
			if(trans == null)
			   trans = this.gameObject.transform.Find("CheatBtn/Item");	
			m_Item = trans.gameObject;
		}
		
		m_MenuBg.SetActive(false);
		// The template stays hidden; each clone takes its visibility from m_bOpened in AddItem.
		m_Item.SetActive(false);
	}
	
	void Update () 
	{
		if(m_bCheatBtnClicked)
		{
			m_bCheatBtnClicked = false;
			
			if(m_bOpened == false)
			{
			    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - (float)200,
		      	                                                gameObject.transform.localPosition.y,
		      	                                                gameObject.transform.localPosition.z);
			    m_MenuBg.SetActive(true);
			    
			    
			    // Unfilled slots are null, so each loop over the array checks every entry.
			    if(m_ItemArray != null)
			    for(int i =0 ;i<CHEAT_ITEM_NUM;i++)
			    {
			        if( m_ItemArray[i] != null)
			        {
			            m_ItemArray[i].SetActive(true);
			        }
			    }
				
				
				m_bOpened = true;
			}
			else
			{
			    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + (float)200,
		      	                                                gameObject.transform.localPosition.y,
		      	                                                gameObject.transform.localPosition.z);
			    m_MenuBg.SetActive(false);
			    if(m_ItemArray != null)
			    for(int i =0 ;i<CHEAT_ITEM_NUM;i++)
			    {
			        if( m_ItemArray[i] != null)
			        {
			            m_ItemArray[i].SetActive(false);
			        }
			    }
				
				m_bOpened = false;
			}
		}
		
		
		if(m_bCheatItemBtnClicked)
		{
			m_bCheatItemBtnClicked = false;
			
			// Picking an entry closes an open menu. If the menu is already closed, the flag is
			// just cleared.
			if(m_bOpened)
			{
			    gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + (float)200,
		      	                                                gameObject.transform.localPosition.y,
		      	                                                gameObject.transform.localPosition.z);
			    m_MenuBg.SetActive(false);
			    if(m_ItemArray != null)
			    for(int i =0 ;i<CHEAT_ITEM_NUM;i++)
			    {
			        if( m_ItemArray[i] != null)
			        {
			            m_ItemArray[i].SetActive(false);
			        }
			    }
				
				m_bOpened = false;
			}
		}
	}
	
	public void AddItem(string sItemText, string sCBKey)
	{
	    if(m_CheatBtn == null)
		{
            Transform trans = this.gameObject.transform.Find("CheatBtn");	
			m_CheatBtn = trans.gameObject;
		}
	    if(m_Item == null)
		{
		    Transform trans = this.gameObject.transform.Find("CheatBtn/ScrollView/Item");
			if(trans == null)
			   trans = this.gameObject.transform.Find("CheatBtn/Item");	
			m_Item = trans.gameObject;
		}
		
		if( m_ItemArray == null)
		{
		    m_ItemArray = new GameObject[CHEAT_ITEM_NUM];
			for(int i=0;i<CHEAT_ITEM_NUM;i++)
			{
			    m_ItemArray[i] = null;
			}
		}
		
		// Entries past the 50th are dropped without notice.
		if(m_iItemNum >= CHEAT_ITEM_NUM)
		{
			return;
		}
		
		GameObject item = (GameObject)Object.Instantiate(m_Item, m_Item.transform.localPosition, Quaternion.identity);
		// The parent is chosen on each call. Clones go under ScrollView when it exists, otherwise
		// directly under CheatBtn.
		if(gameObject.transform.Find("CheatBtn/ScrollView") != null)
			item.transform.parent = this.gameObject.transform.Find("CheatBtn/ScrollView");
		else
			item.transform.parent = m_CheatBtn.transform;
        // Entry n sits 42n units below the template, so the last allowed one (index 49) is 2058
        // below.
        item.transform.localPosition = new Vector3(m_Item.transform.localPosition.x,   
		                                           m_Item.transform.localPosition.y-(CHEAT_ITEM_HEIGHT+2)*m_iItemNum,   
		                                           m_Item.transform.localPosition.z);
		// Assigning parent keeps world scale, so local scale is reset to 1.
		item.transform.localScale = new Vector3(1,1,1);

		// A clone added while the menu is closed stays hidden until the next open.
		item.SetActive(m_bOpened);
		
		IG_CheatItemBtn cBtn = item.GetComponent<IG_CheatItemBtn>();
		cBtn.SetCheatItemText(sItemText);
		cBtn.SetCheatItemCBKey(sCBKey);
		// Entries added before a callback is set get null here; SetCheatItemBtnClickedCB later
		// pushes the callback to them.
		cBtn.SetCheatItemBtnClickedCB(m_CheatItemBtnClickedCB);
		
		m_ItemArray[m_iItemNum] = item;
		
		m_iItemNum++;
	}
	
	public void SetCheatItemBtnClickedCB(CheatItemBtnClickedCB cb) 
	{
		// The callback is stored for future entries and also handed to every existing one, so
		// calling this before or after AddItem gives the same result.
		m_CheatItemBtnClickedCB = cb;
		
		if(m_ItemArray != null)
	    for(int i =0 ;i<CHEAT_ITEM_NUM;i++)
	    {
	        if( m_ItemArray[i] != null)
	        {
					IG_CheatItemBtn cBtn = m_ItemArray[i].GetComponent<IG_CheatItemBtn>();
		            cBtn.SetCheatItemBtnClickedCB(m_CheatItemBtnClickedCB);
	        }
	    }
	}
}
