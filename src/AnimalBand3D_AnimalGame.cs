/*
 * Runs an animal-bonus presentation as a state machine that FixedUpdate steps once per physics
 * tick. The Initial state, which is the starting value, caches the four animal models and nine
 * lightning anchor positions under Animal_Award, then parks in None. RunAnimalGame then needs that
 * caching already done: it reads the winning animal from the prize data and enters SetStageIn,
 * which spawns lightning rigs, schedules random strikes through Invoke, shows the award and starts
 * a 3-second completion callback. WaitTurnStop cycles through CAnimalTable, slowing down, ends on
 * the winner, faces the award to WinLookAtPoint and plays the win voice. StageOut (via
 * ChangeStageOut) or ClearResource destroys spawned light effects and hides the award.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalBand3D_AnimalGame : MonoBehaviour
{
	public GameObject _particalRoot;
	public delegate void dgCallback();	
	public dgCallback dgRunAnimalGameComplete;

	/// <summary>
	/// The final member total counts the colours.
	/// </summary>
	public enum eColor
    {
        Black = 0,
        Yellow,			
        Green,			
        Red,
		total,
    }
		
	public enum eWheelAni
    {
		None = -1,
		Lion       	= 0,	//獅子
		Zebra       = 1,	//斑馬
        Penguin     = 2,	//企鵝
        Raccoon     = 3,	//浣熊
		AnimalTotal = 4,    //動物數量
    }
	
	public enum eNetAni
    {
		None = 0,
		Lion,			//獅子
		Zebra,			//斑馬
        Penguin,		//企鵝
        Raccoon,		//浣熊
    }
	
	/// <summary>
	/// Holds the bonus result; HaveBonus is true once WinAni is anything but None, and Clear resets
	/// WinAni and TotalWin but leaves WinColor unchanged.
	/// </summary>
	struct sAnimalGameStruct
	{
		public eColor WinColor;
		public eWheelAni WinAni;
		public int TotalWin;
		
		public void Initial()
		{
			Clear();
		}
		
		public bool HaveBonus()
		{
			if(this.WinAni == eWheelAni.None)
				return false;
			return true;
		}
		
		public void Clear()
		{
			this.WinAni = eWheelAni.None;
			this.TotalWin = 0;
		}
	}
	
	sAnimalGameStruct JackpotGameThree = new sAnimalGameStruct();

	private AB3D_GlobalResource GlobalResource;
	public GameObject Animal_Award;
	public GameObject WinLookAtPoint;
	/// <summary>
	/// Indexed by the integer value of eWheelAni, so slots 0 to 3 hold the children Lion, Horse,
	/// Penguin and Squirrel in that order.
	/// </summary>
	GameObject[] m_AnimalGame_Show = new GameObject[4];
	/// <summary>
	/// One local position per anchor child SphereL0 to SphereL8, read in the Initial step; its
	/// length also sets how many lightning rigs are spawned.
	/// </summary>
	private Vector3[] LightningPos = new Vector3[9];
	private GameObject[] m_LightningAll;
		
	/// <summary>
	/// Seconds left on the animal currently shown during WaitTurnStop.
	/// </summary>
	float fChangeAnimalTime = 0.2f;
	int m_ChangeAnimalCount;
	/// <summary>
	/// Sixteen steps of the spinning sequence; SetStageIn overwrites the last entry with the
	/// winning animal, so the sequence always stops on it.
	/// </summary>
	eWheelAni[] CAnimalTable = 
	{
		eWheelAni.Penguin,	
		eWheelAni.Lion,	
		eWheelAni.Raccoon,
		eWheelAni.Penguin,
		eWheelAni.Zebra,
		eWheelAni.Lion,
		eWheelAni.Lion,		
		eWheelAni.Penguin,	
		eWheelAni.Raccoon,
		eWheelAni.Zebra,
		eWheelAni.Penguin,
		eWheelAni.Lion,
		eWheelAni.Raccoon,
		eWheelAni.Penguin,	
		eWheelAni.Zebra,
		eWheelAni.Lion
	};
	
	/// <summary>
	/// Queue of lightning children waiting to strike; RandStartAnimation appends and
	/// InvokeShowLightning takes from the front.
	/// </summary>
	private List<GameObject>   LightningObjectList= new List<GameObject>();
	/// <summary>
	/// Impact effects spawned during WaitTurnStop, destroyed by StageOut or ClearResource.
	/// </summary>
	private List<GameObject>   LightningEffectList= new List<GameObject>();
	float fChangeLightningTime;
	GameObject m_GameObject_Light2;
	private bool[] ShowLightning = new bool[5];
	float fChangeShowLightningCounting;
	
	//----------------------------------------------------
	private eJackPotGameAnimal JackPotGameAnimalWorkStatus = eJackPotGameAnimal.Initial;

	enum eJackPotGameAnimal
	{
		None,
		Initial,
		SetStageIn,
		WaitStageIn,
		WaitTurnStop,		
		WaitWheelTurnStop,
		StageOut,
	}
	//----------------------------------------------------
	eWheelAni ChangeNetAnimal(eNetAni ani)
	{
		switch(ani)
		{
		case eNetAni.Lion:
			return eWheelAni.Lion;
		case eNetAni.Zebra:
			return eWheelAni.Zebra;
		case eNetAni.Penguin:
			return eWheelAni.Penguin;
		case eNetAni.Raccoon:
			return eWheelAni.Raccoon;
		default:
			return eWheelAni.None;
		}
	}
	void Start () 
    {
		GlobalResource = AB3D_GlobalResource.Instance;
	}	
	
	void Update () 
	{	
	}	
	
	void FixedUpdate ()
    {	
		JackPotGameAnimalWork();
	}


	/// <summary>
	/// Immediate teardown: destroys impact effects, hides the award, idles the state machine,
	/// cancels pending named invokes and drops the completion delegate, so an AnimalGameComplete
	/// coroutine still waiting finds null and calls nothing.
	/// </summary>
	public void ClearResource()
	{
		for(int i=0;i<LightningEffectList.Count;i++)
		{
			Destroy(LightningEffectList[i]);
		}

		LightningEffectList.Clear();
		Animal_Award.SetActive(false);
		JackPotGameAnimalWorkStatus = eJackPotGameAnimal.None;
		
    	CancelInvoke("RandStartAnimation");
    	CancelInvoke("InvokeShowLightning");
		CancelInvoke("SayAnimalWin");
		dgRunAnimalGameComplete = null;
	}

	public void SetNetData()
	{
		JackpotGameThree.Clear();
		
		// The raw integer symbol is cast straight to eNetAni; ChangeNetAnimal turns any value it
		// does not recognise into None.
		eNetAni NetAni = (eNetAni)( AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_animalPrizeAnimalSymbol );
		
		JackpotGameThree.WinAni = ChangeNetAnimal(NetAni);
	}
	
	/// <summary>
	/// Only arms the state machine; the work happens on the following FixedUpdate ticks.
	/// </summary>
	public void RunAnimalGame()
	{
		SetNetData();		
		JackPotGameAnimalWorkStatus = eJackPotGameAnimal.SetStageIn;
	}
	
	void JackPotGameAnimalWork()
	{
		switch( JackPotGameAnimalWorkStatus )
		{
			case eJackPotGameAnimal.Initial:
                //init
				string[] m_sAnimalGame = new string[4] {"Lion","Horse","Penguin","Squirrel"};
				int m_RollCount = 4;
                for (int i = 0; i < m_RollCount; ++i)
                {
                    // FindChild looks only at direct children of Animal_Award, so these models
                    // must sit one level below it.
                    m_AnimalGame_Show[i] = FindChild(Animal_Award, m_sAnimalGame[i]);
                }

                GameObject m_Lightning = FindChild(Animal_Award, "Lightning");

                for (int i = 0; i < LightningPos.Length; i++)
                {
                    string m_LiNameL = "SphereL" + i.ToString();
                    LightningPos[i] = FindChild(m_Lightning, m_LiNameL).transform.localPosition;
                }

                m_LightningAll = new GameObject[LightningPos.Length];

			
				//贴图
				GameObject m_GameObject_Light = (GameObject)Instantiate(Resources.Load ("OfLight_1"));
				m_GameObject_Light.transform.parent = _particalRoot.transform;
				m_GameObject_Light.transform.localPosition = new Vector3(0,0,0);
				
				GameObject m_GameObject_LightningAllEffect = (GameObject)Instantiate(Resources.Load ("LightningAll"));
				m_GameObject_LightningAllEffect.transform.parent = _particalRoot.transform;
				m_GameObject_LightningAllEffect.transform.localPosition = new Vector3(0,0,0);
				m_GameObject_LightningAllEffect.SetActive(false);

				m_GameObject_Light.SetActive(false);
				m_GameObject_Light.name = "Auto_OfLight";
				
				// Initialization runs once; the machine then idles until RunAnimalGame sets
				// SetStageIn.
				JackPotGameAnimalWorkStatus = eJackPotGameAnimal.None;
			break;
			
			case eJackPotGameAnimal.SetStageIn:
				fChangeLightningTime = 0;
				
				for (int i = 0; i < LightningPos.Length; i++)
                {
                    // A fresh rig is instantiated for each anchor on every run; WaitTurnStop
                    // destroys them when the sequence ends.
                    m_LightningAll[i] = (GameObject)Instantiate(Resources.Load ("LightningAll"));
					m_LightningAll[i].transform.parent = _particalRoot.transform;
					m_LightningAll[i].transform.localPosition = new Vector3(0,0,0);

                    if (m_LightningAll[i] != null)
                    {
                        m_LightningAll[i].transform.localPosition = LightningPos[i];
                        m_LightningAll[i].name = "LightningAll" + i.ToString();

                        GameObject m_ObjL1 = FindChild(m_LightningAll[i], "Ligh1_Fall1");
                        // Each fall child starts hidden with autoplay off, so it only appears when
                        // InvokeShowLightning plays it.
                        m_ObjL1.animation.playAutomatically = false;
                        m_ObjL1.SetActive(false);
                        m_ObjL1.animation["Ligh1_Fall1"].wrapMode = WrapMode.Once;

                        GameObject m_ObjL2 = FindChild(m_LightningAll[i], "Ligh1_Fall2");
                        m_ObjL2.animation.playAutomatically = false;
                        m_ObjL2.SetActive(false);
                        m_ObjL2.animation["Ligh1_Fall1"].wrapMode = WrapMode.Once;

                        GameObject m_ObjL3 = FindChild(m_LightningAll[i], "Ligh1_Fall3");
                        m_ObjL3.animation.playAutomatically = false;
                        m_ObjL3.SetActive(false);
                        m_ObjL3.animation["Ligh1_Fall1"].wrapMode = WrapMode.Once;
						
                    }
                }
				
				// Schedules 20 strike rounds one second apart; Random.Range(1,3) on integers
				// yields 1 or 2, so round i fires at i+0.2 or i+0.4 seconds.
				for(int i=0;i<20;i++)
				{
					Invoke("RandStartAnimation",(Random.Range(1,3))*0.2f + (i));
				}
				    
				GameObject m_OfLight_1 = FindChild(Animal_Award,"OfLight_1");
				
				m_GameObject_Light2 = (GameObject)Instantiate(Resources.Load ("OfLight_2"));
				// Copies the prefab's position before parenting and reapplies it as the local
				// position under Animal_Award, so the prefab's own offset is kept relative to the
				// award.
				Vector3 m_WorldPos = new Vector3(m_GameObject_Light2.transform.localPosition.x,m_GameObject_Light2.transform.localPosition.y,m_GameObject_Light2.transform.localPosition.z);
				m_GameObject_Light2.transform.parent = Animal_Award.transform;
				m_GameObject_Light2.transform.localPosition =  m_WorldPos;
				m_GameObject_Light2.SetActive(false);
				
				
				if(m_OfLight_1 != null)
				{
					m_OfLight_1.SetActive(true);
				}
				
				//所有連動
				for(int i=0;i<m_AnimalGame_Show.Length;i++)
				{
					m_AnimalGame_Show[i].animation.Stop();
					m_AnimalGame_Show[i].transform.localScale = new Vector3(1,1,1);
				}

				Animal_Award.SetActive(true);

				JackPotGameAnimalWorkStatus = eJackPotGameAnimal.WaitTurnStop;
				// The completion callback fires 3 seconds after stage-in, independent of how long
				// the animal cycle takes.
				StartCoroutine(AnimalGameComplete(3 * 1f));
				
				CAnimalTable[CAnimalTable.Length -1] = JackpotGameThree.WinAni;
			break;
			
			case eJackPotGameAnimal.WaitTurnStop:
                for (int i = 0; i < LightningPos.Length; i++)
                {
                    GameObject m_ObjL1 = FindChild(m_LightningAll[i], "Ligh1_Fall1");

                    // A fall child that is still active but whose animation has finished has just
                    // struck; an impact light is spawned at its rig's world position and the child
                    // is hidden, so each strike yields exactly one impact.
                    if (m_ObjL1.animation.isPlaying == false && m_ObjL1.activeSelf == true)
                    {

                        GameObject m_GameObject_Light1 = (GameObject)Instantiate(Resources.Load("OfLight_1"));
                        m_GameObject_Light1.transform.parent = _particalRoot.transform;
                        LightningEffectList.Add(m_GameObject_Light1);

                        m_GameObject_Light1.transform.position = m_LightningAll[i].transform.position;
                        m_GameObject_Light1.SetActive(true);


                        m_ObjL1.SetActive(false);
                    }

                    GameObject m_ObjL2 = FindChild(m_LightningAll[i], "Ligh1_Fall2");

                    if (m_ObjL2.animation.isPlaying == false && m_ObjL2.activeSelf == true)
                    {

                        GameObject m_GameObject_Light1 = (GameObject)Instantiate(Resources.Load("OfLight_1"));
                        m_GameObject_Light1.transform.parent = _particalRoot.transform;
                        LightningEffectList.Add(m_GameObject_Light1);

                        m_GameObject_Light1.transform.position = m_LightningAll[i].transform.position;
                        m_GameObject_Light1.SetActive(true);


                        m_ObjL2.SetActive(false);
                    }



                    GameObject m_ObjL3 = FindChild(m_LightningAll[i], "Ligh1_Fall3");

                    if (m_ObjL3.animation.isPlaying == false && m_ObjL3.activeSelf == true)
                    {

                        GameObject m_GameObject_Light1 = (GameObject)Instantiate(Resources.Load("OfLight_1"));
                        m_GameObject_Light1.transform.parent = _particalRoot.transform;
                        LightningEffectList.Add(m_GameObject_Light1);

                        m_GameObject_Light1.transform.position = m_LightningAll[i].transform.position;
                        m_GameObject_Light1.SetActive(true);


                        m_ObjL3.SetActive(false);
                    }
                }
				
				// Wraps back to zero each time it passes one second.
				fChangeLightningTime += Time.deltaTime;
				
				if(fChangeLightningTime>1f)
				{
					fChangeLightningTime = 0;
				}
				fChangeShowLightningCounting -= Time.deltaTime;
				
				// The countdown is clamped to zero rather than reloaded, so the flags are
				// re-rolled on every tick: between 0 and 4 random slots are set, and repeated
				// picks can land on the same slot.
				if(fChangeShowLightningCounting<=0)
				{
					fChangeShowLightningCounting = 0f;
					
					for (int i=0; i<5; i++)
					{
						ShowLightning[i] = false;
					}
					
					int RandShow = Random.Range(0,ShowLightning.Length);
					for (int i=0; i<RandShow; i++)
					{
						ShowLightning[Random.Range(0,ShowLightning.Length)] =  true;
					}
				}
				
				// All 16 entries have been shown: the rigs are destroyed, the award turns to face
				// WinLookAtPoint, the voice line follows one second later and OfLight_2 is
				// destroyed 14 seconds later.
				if(m_ChangeAnimalCount >= CAnimalTable.Length)
				{
					for(int i=0;i<LightningPos.Length;i++)
					{
						m_LightningAll[i].SetActive(false);
						Destroy(m_LightningAll[i]);
					}
					
					m_ChangeAnimalCount = 0;
					
					GameObject m_OfLight = FindChild(Animal_Award,"OfLight_1");
					Animal_Award.transform.LookAt(WinLookAtPoint.transform.position);
					if(m_OfLight != null)
					{
						m_OfLight.SetActive(false);
					}
					
				  	Invoke("SayAnimalWin", 1.0f);
					m_GameObject_Light2.SetActive(true);
					
					Invoke("DestoryAnimalShowEffect", 14.0f);
				
					// No case handles WaitWheelTurnStop, so the machine holds here until
					// ChangeStageOut sets StageOut.
					JackPotGameAnimalWorkStatus = eJackPotGameAnimal.WaitWheelTurnStop;
				}
				else
				{
					// Spins the award 30 degrees about the vertical axis every physics tick while
					// cycling.
					Animal_Award.transform.Rotate(Vector3.up*30);
					for(int i=0;i<m_AnimalGame_Show.Length;i++)
					{
						m_AnimalGame_Show[i].SetActive(false);
					}
					
					fChangeAnimalTime -= Time.deltaTime;
					// Only the current entry's model stays visible, since all four were hidden
					// just above.
					m_AnimalGame_Show[(int)CAnimalTable[m_ChangeAnimalCount]].SetActive(true);

					if(fChangeAnimalTime<=0)
					{
						m_ChangeAnimalCount++;
						// Entry k is shown for 0.1*(k+1) seconds, with entry 0 also lasting 0.2,
						// so the 16 entries take 0.2 plus 0.1 times (2+3+...+16), which comes to
						// 13.7 seconds.
						fChangeAnimalTime = 0.1f * (m_ChangeAnimalCount+1);
					}
				}
			break;
			
			case eJackPotGameAnimal.StageOut:
				for(int i=0;i<LightningEffectList.Count;i++)
				{
					Destroy(LightningEffectList[i]);
				}

				LightningEffectList.Clear();
				Animal_Award.SetActive(false);
				JackPotGameAnimalWorkStatus = eJackPotGameAnimal.None;
			break;
			
			case eJackPotGameAnimal.None:
			break;
		}
	}
	
	/// <summary>
	/// Started by SetStageIn; waits delaytime seconds, then calls dgRunAnimalGameComplete if one is
	/// set.
	/// </summary>
	IEnumerator AnimalGameComplete(float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		
		if (dgRunAnimalGameComplete != null)
        {
            dgRunAnimalGameComplete();
        }
	}
	
	/// <summary>
	/// Public coroutine; the caller must start it with StartCoroutine for the delayed StageOut to
	/// happen.
	/// </summary>
	public IEnumerator ChangeStageOut(float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		JackPotGameAnimalWorkStatus = eJackPotGameAnimal.StageOut;
	
	}

    /// <summary>
    /// Each rig strikes with a one-in-three chance (m_Rand == 1), then m_Rand1 picks which fall
    /// children to queue; a missing Ligh1_Fall1 child returns at once and skips the remaining rigs.
    /// </summary>
    void RandStartAnimation()
    {
        for (int i = 0; i < LightningPos.Length; i++)
        {
            GameObject m_ObjL1 = FindChild(m_LightningAll[i], "Ligh1_Fall1");
            GameObject m_ObjL2 = FindChild(m_LightningAll[i], "Ligh1_Fall2");
            GameObject m_ObjL3 = FindChild(m_LightningAll[i], "Ligh1_Fall3");

            int m_Rand = Random.Range(0, 3);

            if (m_Rand == 1)
            {

                if (m_ObjL1 == null)
                {
                    return;
                }

                int m_Rand1 = Random.Range(0, 3);

                if (m_Rand1 == 0)
                {
                    LightningObjectList.Add(m_ObjL1);

                    // Every queued object is paired with one delayed call, but calls take from the
                    // front of the queue rather than a specific object. For example, in the
                    // m_Rand1 == 1 branch the 0.4s call plays Fall2 and the 0.8s call plays Fall3.
                    Invoke("InvokeShowLightning", 0.2f);

                    LightningObjectList.Add(m_ObjL2);

                    Invoke("InvokeShowLightning", 0.3f);

                }

                if (m_Rand1 == 1)
                {

                    LightningObjectList.Add(m_ObjL2);

                    Invoke("InvokeShowLightning", 0.8f);

                    LightningObjectList.Add(m_ObjL3);

                    Invoke("InvokeShowLightning", 0.4f);
                }
                if (m_Rand1 == 2)
                {
                    LightningObjectList.Add(m_ObjL3);

                    Invoke("InvokeShowLightning", 0.5f);
                }

            }
        }
    }
    void InvokeShowLightning()
    {
        // The strike sound plays on every call, even when the queue holds nothing playable.
        this.GlobalResource._animalBand3D_SoundMgr.Play(this.GlobalResource._animalBand3D_SoundMgr._lighting,false, -1);
        bool m_Returnturn = false;
        // Null entries, including destroyed objects that Unity compares equal to null, are removed
        // and skipped until one child is played or the queue is empty.
        while (LightningObjectList.Count > 0 && m_Returnturn == false)
        {
            if (LightningObjectList[0] != null)
            {
                m_Returnturn = true;
                LightningObjectList[0].animation.Play();
                LightningObjectList[0].SetActive(true);
            }
            LightningObjectList.RemoveAt(0);
        }
    }
	/// <summary>
	/// Picks the voice clip for the winning animal; a None winner plays nothing.
	/// </summary>
	void SayAnimalWin()
    {
        if(JackpotGameThree.WinAni == eWheelAni.Lion)
        {
            this.GlobalResource._animalBand3D_SoundMgr.Play(this.GlobalResource._animalBand3D_SoundMgr._lionlucky,false, -1);
            return;
        }
        if (JackpotGameThree.WinAni == eWheelAni.Zebra)
        {
            this.GlobalResource._animalBand3D_SoundMgr.Play(this.GlobalResource._animalBand3D_SoundMgr._zebralucky,false, -1);
            return;
        }
        if (JackpotGameThree.WinAni == eWheelAni.Penguin)
        {
            this.GlobalResource._animalBand3D_SoundMgr.Play(this.GlobalResource._animalBand3D_SoundMgr._penguinlucky,false, -1);
            return;
        }
        if (JackpotGameThree.WinAni == eWheelAni.Raccoon)
        {
            this.GlobalResource._animalBand3D_SoundMgr.Play(this.GlobalResource._animalBand3D_SoundMgr._squirrellucky,false, -1);
            return;
        }
    }
	/// <summary>
	/// Runs 14 seconds after the cycle ends; clearing the field as well makes a repeat call a
	/// no-op.
	/// </summary>
	void DestoryAnimalShowEffect()
    {
        if (m_GameObject_Light2 != null)
        {
            Destroy(m_GameObject_Light2);
        }
        m_GameObject_Light2 = null;
    }
	
	/// <summary>
	/// Looks up pRoot by name with GameObject.Find, then matches pName among its direct children
	/// only, returning the first match or null.
	/// </summary>
	private GameObject FindChild(string pRoot, string pName)
    {
        if (pRoot == null)
        {
            return null;
        }
        //cache gameObject's tranform
        Transform m_Pool = GameObject.Find(pRoot).GetComponent<Transform>();
        //trace all children
        foreach (Transform item in m_Pool)
        {
            if (item.gameObject.name == pName)
            {
                return item.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Same direct-children search starting from a GameObject; grandchildren are never matched, and
    /// a null root returns null.
    /// </summary>
    private GameObject FindChild(GameObject pRoot, string pName)
    {
        if (pRoot == null)
        {
            return null;
        }
        //cache gameObject's tranform
        Transform m_Pool = pRoot.GetComponent<Transform>();
        //trace all children
        foreach (Transform item in m_Pool)
        {
            if (item.gameObject.name == pName)
            {
                return item.gameObject;
            }
        }
        return null;
    }
}
