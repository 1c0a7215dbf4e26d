/*
 * Sets up one lobby game icon from a remote XML config. On start it downloads the config and finds
 * the Game entry chosen by Icon_Number. It then shows or hides Icon_list children by that entry's
 * flags and moves the icon along x to its Sort value. Each state method first hides slots 1 to 10,
 * so when several flags are 1 the last one checked decides those slots. Static members are shared
 * by every icon.
 */
using System.Collections;
using UnityEngine;
using System.Xml;
using lannelio;

public class iG_IconControl : MonoBehaviour
{
	//icon number
	public int Icon_Number;
	public int Icon_Sort;
	public GameObject[] Icon_list;
	
	private static iG_IconControl m_Instance;
	/// <summary>
	/// Overwritten by each icon's Awake, so with several icons it refers to whichever woke last.
	/// </summary>
	public static iG_IconControl Instance
	{
		get
		{
			return m_Instance;        
		}
	}
	
	/// <summary>
	/// Incremented once for each icon whose config loaded and applied without an exception.
	/// </summary>
	public static int Icon_Total_sum = 0;
	
    public static bool reRun_Grid = false;
	
	//===========
	private WWW www;
	private XmlDocument Icon_xml;
    private string m_sUrl = string.Empty;

	void Awake()
	{
		m_Instance = this;
		
	}
	
	/// <summary>
	/// Runs as a coroutine so the icon waits for the download; with no asset bundle IP nothing
	/// loads and the icon keeps its scene layout.
	/// </summary>
	IEnumerator Start () 
	{
		if(GameConfig_IG.instance.GetAssetbundleIP() != string.Empty)
		{
            yield return StartCoroutine(LoadIconInformation());
		}
		else
		{
			Debug.LogError("No get Assetbundle IP!!!!");
		}
	}
	
    IEnumerator LoadIconInformation()
	{		

		string sAssetbundleIP_Port = GameConfig_IG.instance.GetAssetbundleIP()+":"+GameConfig_IG.instance.GetAssetbundlePort();
		string sAssetbundleFolder = GameConfig_IG.instance.GetAssetbundleFolder();
	
        m_sUrl = "http://"+sAssetbundleIP_Port+"/"+sAssetbundleFolder+"/IGLobbyMobileVersion2.xml";
		
		// Integer Random.Range excludes its upper bound, giving a query from 100000 to 999998 that
		// makes each request URL differ, so a cached copy is less likely to be returned.
		int iRandNum = Random.Range(100000, 999999);
        string request_url = m_sUrl + "?" + iRandNum.ToString();
        www = new WWW(request_url);

		yield return www;
		
		try
		{
			// A download error is passed over silently, so the icon is left as it is and the total
			// is not incremented.
			if(www.error == null)
			{
				Icon_xml = new XmlDocument();
				Icon_xml.LoadXml(www.text);
				Icon_State();	
				Icon_Total_sum = Icon_Total_sum + 1;
			}			
        }
        catch(System.Exception e)
		{
			// Also catches exceptions thrown while applying the entry, such as a Sort that is not
			// an integer.
			Debug.LogError("Load IGLobbyMobileVersion2.xml is fail!!!!!: "+e);
		}
	}
	
	private void Icon_State()
	{
		// Numbers not listed here leave the icon untouched.
		switch(Icon_Number)
		{
		    case 0 :				
				GameState("Pirate");
				break;
		    case 1 :				
				GameState("MagicPlus");
				break;
		case 2 :				
				GameState("AfricanWildlife");
				break;
			case 3 :			
				GameState("AmazonStar");
				break;
			case 4 :
				GameState("OceanKing2");
				break;
		    case 5 :
				GameState("Monkey3D");
				break;	
			case 6 :				
				GameState("Roulette");
				break;
			case 7 :
				GameState("Aladdin");
				break;
			case 8 :
				GameState("AnimalBand");
				break;
			case 9 :
				GameState("SeasonsGreetings");
				break;			
			case 10 :
				GameState("Obvodex");
				break;
			case 11 :
				GameState("FongShen");
				break;		
			case 12 :
				GameState("ThreeKingdoms");
				break;												
			case 13 :
				GameState("Dolphin");
				break;	
			case 14 :
				GameState("FaFaFa");
				break;	
			case 15 :
				GameState("MonkeyStory");
				break;	
			case 99 :
				GameState("GrayIcon");
				break;	
		}
	}
	
	public void GameState (string gamename) 
	{
		if (Icon_xml == null) 
		{
			Debug.LogError("Icon_xml is null!!!");
		}
		
		// Becomes an XPath like /IGGameConfig/Game[@Name='X'] once the closing quote and bracket
		// are added.
		string sKey = "/IGGameConfig/Game[@Name='"+gamename;
		
		if(Icon_xml.SelectSingleNode(sKey+"']") != null)
		{
			XmlNode Game = Icon_xml.SelectSingleNode(sKey+"']");		
			if (Game.SelectSingleNode("Sort") != null)
			{
				XmlNode node_Sort = Game.SelectSingleNode("Sort");
				if (node_Sort == null) 
				{
					Debug.LogError("Sort is null!!!");
				}
				else
				{
					// Used as the icon's x at the end, e.g. Sort 240 puts the icon at x 240 with y
					// and z kept.
					Icon_Sort = int.Parse(node_Sort.InnerText);
				}
			}			
				
			if (Game.SelectSingleNode("New") != null)
			{
				XmlNode node_New = Game.SelectSingleNode("New");
				// A flag counts only when its text is exactly 1.
				if (node_New.InnerText == "1")
				{
					New_State();
				}
			}			

			if (Game.SelectSingleNode("Hot") != null)
			{
				XmlNode node_Hot = Game.SelectSingleNode("Hot");
				if (node_Hot.InnerText == "1")
					Hot_State();
			}
			
			if (Game.SelectSingleNode("Normal") != null)
			{
				XmlNode node_Normal = Game.SelectSingleNode("Normal");
				if (node_Normal.InnerText == "1")
					Normal_State();			
			}

			if (Game.SelectSingleNode("NormalLock") != null)
			{
				XmlNode node_NormalLock = Game.SelectSingleNode("NormalLock");
				if (node_NormalLock.InnerText == "1")
					NormalLock_State();			
			}
			
			if (Game.SelectSingleNode("Disable") != null)
			{
				XmlNode node_Disable = Game.SelectSingleNode("Disable");
				if (node_Disable.InnerText == "1")
					Disable_State();				
			}
			if (Game.SelectSingleNode("Disappear") != null)
			{
				XmlNode node_Disappear = Game.SelectSingleNode("Disappear");
				if (node_Disappear.InnerText == "1")
					Disappear_State();				
			}
			// Def is handled after every state, so OpenIcon only adds slots on top of what the
			// states set.
			if (Game.SelectSingleNode("Def") != null)
			{
				XmlNode node_Def = Game.SelectSingleNode("Def");
				if (node_Def.InnerText == "1")
				{		
					XmlNode node_OpenIcon = Game.SelectSingleNode("OpenIcon");
					string OpenIcon = node_OpenIcon.InnerText;
					Def_openicon(OpenIcon);						
				}
			}			
		}
		else
		{
			DebugConsole.LogError("Node is Null");
			
			// With no matching entry, Icon_Sort still holds its inspector value and sets x.
			Vector3 _temp = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3(Icon_Sort,_temp.y,_temp.z);
			return;
		}

		Vector3 _temp2 = gameObject.transform.localPosition;
		gameObject.transform.localPosition = new Vector3(Icon_Sort,_temp2.y,_temp2.z);
	}
 
	private void New_State()
   {
		Close_All();
		// New is the only state that enables the slot 1 animation; Hot, Normal and NormalLock
		// disable it.
		Icon_list[1].SetActive(true);
		Icon_list[1].transform.GetComponent<IG_AnimationAtlas>().enabled = true; //開閉燈特效
		Icon_list[3].SetActive(true); //底色框
		Icon_list[5].SetActive(true); //名子底色
		
		if(Icon_list[7] != null)
		{
			Icon_list[7].SetActive(true);
		}
		Icon_list[10].SetActive(true); //New	
   	}	
	
	private void Hot_State()
   {
	   	Close_All();
		Icon_list[1].SetActive(true);
        Icon_list[1].transform.GetComponent<IG_AnimationAtlas>().enabled = false; //開閉燈特效
        Icon_list[3].SetActive(true); //底色框
		Icon_list[5].SetActive(true); //名子底色
		
		if(Icon_list[7] != null)
		{
			Icon_list[7].SetActive(true);
		}
		Icon_list[8].SetActive(true); //Hot
   	}
	
	private void Normal_State()
   {
	   Close_All();
	   Icon_list[1].SetActive(true);
       Icon_list[1].transform.GetComponent<IG_AnimationAtlas>().enabled = false; //開閉燈特效	   
	   Icon_list[3].SetActive(true); //底色框
	   Icon_list[5].SetActive(true); //名子底色	   
		
		if(Icon_list[7] != null)
		{
			Icon_list[7].SetActive(true);
		}
   }
   
	private void NormalLock_State()
   {
	   Close_All();
	   Icon_list[1].SetActive(true);
       Icon_list[1].transform.GetComponent<IG_AnimationAtlas>().enabled = false; //開閉燈特效	   
	   Icon_list[3].SetActive(true); //底色框
	   Icon_list[5].SetActive(true); //名子底色
		
		if(Icon_list[7] != null)
		{
			Icon_list[7].SetActive(true);
		}
	   // Slot 13 lies outside Close_All's range, so once shown here or by Disable it stays shown
	   // through later state changes.
	   Icon_list[13].SetActive(true);
   }	
   
	private void Disable_State()
   {
	   Close_All();
	   Icon_list[2].SetActive(true); //關閉燈
	   Icon_list[4].SetActive(true); //底針框鎖定
	   Icon_list[6].SetActive(true); //名子底色泰國文字
	   Icon_list[13].SetActive(true); //底色開貨TBC
   }
	private void Disappear_State()
   {
	   Close_All();
	   Icon_list[0].SetActive(false);
	   
   }

	private void Def_openicon (string i_OpenIcon)
    { 
 	 	string[] OpenIcon = i_OpenIcon.Split('.');
        for (int i = 0; i < OpenIcon.Length; i++)
		{
            if (OpenIcon[i] == "1" && (Icon_list[i] != null))
			{
                Icon_list[i].SetActive(true);
            }
		}
	}
	
	private void Close_All()
	{
		 // Covers indices 1 to 10 and skips empty slots; slot 0 and 13 are left as they are.
		 for (int i = 1; i < 11; i++)
         {
             if(Icon_list[i]!=null)
				Icon_list[i].SetActive(false);
         }
	}
}
