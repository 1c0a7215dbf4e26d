/*
 * Plays a music-box color bonus animation, stepped once per FixedUpdate through a small state
 * machine. The default state Initial runs once: it caches each note's material and start position,
 * then idles in None. RunColorGame reads the server's color prize, maps it to eColor, and enters
 * SetStageIn. That state shows the box, resets the notes, spawns a short-lived effect and writes
 * the winning color into the last slot of the color table. WaitTurnStop scrolls the notes and
 * steps through the table at growing intervals. WaitWheelTurnStop then holds the winning tint
 * while the notes fade. ClearResource halts the machine and hides the box.
 */
using UnityEngine;

//=========================
//顏色大遊戲
//=========================
public class AnimalBand3D_ColorGame : MonoBehaviour {
	/// <summary>
	/// Parent for the spawned OneExposing effect, which SetStageIn places at a fixed local offset
	/// under it.
	/// </summary>
	[SerializeField]
	public GameObject _oneExposingRoot;
	
	public delegate void dgCallback();
	public dgCallback dgRunColorGameComplete = null;

	public enum eWheelAni
	{
		None = -1,
		Lion = 0,
		Zebra,
		Penguin,
		Raccoon,
		AnimalTotal
	}


	// 剩餘 Color 導致形狀
	public enum eColor
	{
		Black = 0,
		Yellow,			//黃
		Green,			//綠
		Red,			//紅
		total,
	}
	// 剩餘 Net 導致 Color
	public enum eNetColor
	{
		/// <summary>
		/// Network order differs from eColor: Red is 1 here but 3 in eColor. Raw values must go
		/// through ChangeNetColor, not a plain cast.
		/// </summary>
		Black = 0,
		Red,			//紅
		Green,			//綠
		Yellow,			//黃
		total,
	}

	/// <summary>
	/// Holds the current color prize. Black means no bonus, and Clear restores that.
	/// </summary>
	struct ColorGameStruct
	{
		public void Initial()
		{
			Clear();
		}
		
		public bool HaveBonus()
		{
			if( WinColor == AnimalBand3D_ColorGame.eColor.Black )
				return false;
			return true;
		}
		
		public void Clear()
		{
			WinColor = AnimalBand3D_ColorGame.eColor.Black;
			TotalWin = 0;
		}
		
		public AnimalBand3D_ColorGame.eColor WinColor;
		public eWheelAni WinAni;
		public int TotalWin;
	}

	// 顏色得獎資料
	private ColorGameStruct JackpotGameTwo = new ColorGameStruct();
	
	// 彩色大遊戲狀態
	private eJackPotGameColor JackPotGameColorWorkStatus = eJackPotGameColor.Initial;
	
	private enum eJackPotGameColor
	{
		None				=	0,	// 
		Initial				=	1,	// 初始
		SetStageIn			=	2,	// 進場設定
		WaitStageIn			=	3,	// 等待進場
		WaitTurnStop		=	4,	// 音樂轉動中
		WaitWheelTurnStop	=	5,	// 音樂轉動停止
		StageOut			=	6,	// 離場
	};
	
	public GameObject MusicNote;					//音符群
	
	public GameObject MusicBoxBase;					//音盒底座
	public GameObject MusicBoxGroup;				//音盒物件群
	
	/// <summary>
	/// One speed per note child, indexed in sibling order. A note rises 0.003 * speed per step, so
	/// speed 4 moves 0.012 and wraps after 42 steps. The table has 31 entries and SetMusicColor
	/// loops 31 notes, so MusicNote needs exactly 31 children.
	/// </summary>
	public int[] MusicSpeed = new int []{1, 2, 3, 4, 2, 1, 2, 3, 4, 2, 1, 2, 3, 4, 2, 1, 2, 3, 4, 2, 1, 2, 3, 1, 2, 1, 2, 3, 3, 1, 2};			//音符移動的速度
	
	public float m_fDestoryStartTime = 3.0f;		//開始可消失的時間
	/// <summary>
	/// Random.Range excludes its upper bound. With 3 the draw is 0, 1 or 2, and only 1 hides the
	/// note, a one-in-three chance per wrap.
	/// </summary>
	public int MusicDestoryRandomNum = 3;			//可消失的亂數值
	
	private float fMusicBoxShowTimeCount = 0.0f;		//音盒顯示秒數
	
	private Material[] m_MusicMaterial = new Material[3];		//音盒的物件
	
	private GameObject OneExposing = null;
	private Material[] NoteList = null;			//五線譜紋路
	/// <summary>
	/// Upward offset of each note since its last wrap, normally 0 to 0.5. SetMusicColor fades alpha
	/// by it.
	/// </summary>
	private float[] MoveLevel = null;			//每個位置的位移值
	private Vector3[] m_NoteEffectPos = null;		//每個音符的特效位置

	private float AccessMusicEffectCount = 0.0f;

	/// <summary>
	/// After each advance this resets to 0.2 * (index + 1), so entries last 0.2, 0.4, 0.6 s and so
	/// on. The ten table entries total about 11 s.
	/// </summary>
	private float fChangeColorTime = 0.2f;	//換顏色時間

	private int m_ChangeMusicColorCount = 0;	//目前方式使用的顏色
	/// <summary>
	/// Shown in turn during the spin. SetStageIn overwrites the last entry with the winning color,
	/// so the cycle ends on it.
	/// </summary>
	private Color[] CRedTable = { Color.yellow, Color.green, Color.red , Color.yellow, Color.green, Color.red , Color.yellow, Color.green, Color.yellow, Color.red};

//-------------------------------------------------------------------------------------------------
// 轉呼叫時的中文名稱符合所提供的是 eColor
//-------------------------------------------------------------------------------------------------
	private eColor ChangeNetColor(eNetColor eNC)
	{
		// Black, and any value outside the three colors, maps to eColor.Black, meaning no bonus.
		switch( eNC )
		{
			case eNetColor.Red:
				return eColor.Red;
			case eNetColor.Green:
				return eColor.Green;
			case eNetColor.Yellow:
				return eColor.Yellow;
			default:
				return eColor.Black;
		}	
	}

// Use this for initialization
	void Start ()
	{
		JackpotGameTwo.Initial();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void FixedUpdate()
	{
		// Time.deltaTime read inside FixedUpdate returns the fixed step, so every timer below
		// advances by that amount per call.
		JackPotGameColorWork();
	}

	//清除資源
	public void ClearResource()
	{
		// The note data cached by Initial is kept, so a later RunColorGame can start straight at
		// SetStageIn.
		JackPotGameColorWorkStatus = eJackPotGameColor.None;
		
		if( OneExposing != null )
		{
			Destroy( OneExposing );
		}
		
		OneExposing = null;
		
		MusicBoxBase.SetActive( false );
	}
	
	// 取得顏色大式遊戲
	public void SetNetData()
	{
		JackpotGameTwo.Clear();
		// For example, a network value of 1 (Red) becomes eColor.Red, which is 3.
		eColor eTemp = ChangeNetColor( ( eNetColor )AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_colorPrizeColor );
		JackpotGameTwo.WinColor = eTemp;
	}
	
	//執行彩色小遊戲
	public void RunColorGame()
	{
		SetNetData();
		// Initial must have already run, on the first FixedUpdate, because SetStageIn reads the
		// MoveLevel and m_NoteEffectPos arrays that Initial allocates.
		JackPotGameColorWorkStatus = eJackPotGameColor.SetStageIn;
	}
	
	//彩色小遊戲
	private void JackPotGameColorWork()
	{
		switch( JackPotGameColorWorkStatus )
		{
		case eJackPotGameColor.Initial:
			{
				// Moves to None after one pass, so this setup runs once unless the state is set
				// back.
				JackPotGameColorWorkStatus = eJackPotGameColor.None;
				fMusicBoxShowTimeCount = 0.0f;
				
				if( OneExposing != null )
				{
					Destroy( OneExposing );
					OneExposing = null;
				}
				
				for( int i = 0 ; i < 3 ; i++ )
				{
					GameObject Band1 = FindChild( MusicNote , "Note_" + (i+1).ToString() + "_1");
					GameObject Note = null;
			
					if( Band1 != null )
						Note = FindChild( Band1 , "Note");

					if( Note != null )
						m_MusicMaterial[i] = Note.GetComponent<Renderer>().sharedMaterial;
				}
				
				//音符物件 初始化
				Transform MusicSelf = MusicNote.GetComponent<Transform>();
				// The arrays are sized to the child count and filled in sibling order, which every
				// later loop relies on for its indexing.
				NoteList = new Material[MusicSelf.childCount];
				MoveLevel = new float[MusicSelf.childCount];
				m_NoteEffectPos = new Vector3[MusicSelf.childCount];
				
				int iCount = 0;
				foreach( Transform children in MusicSelf )
				{
					// The per-renderer material lets each note fade on its own. The box uses
					// sharedMaterial instead, so its tint changes every renderer that shares that
					// asset.
					NoteList[iCount] = FindChild( children.gameObject ,"Note").GetComponent<Renderer>().material;
					MoveLevel[iCount] = 0.0f;
					
					//記錄音符特效位置
					Vector3 Temp = FindChild( children.gameObject ,"Note").transform.position;
					m_NoteEffectPos[iCount] = new Vector3( Temp.x , Temp.y , Temp.z );
					
					iCount++;
				}
				
			}
			break;
		case eJackPotGameColor.SetStageIn:
			{
				//黃綠紅線表資料
				FindChild( MusicBoxBase , "NatureLines" ).SetActive(true);
				
				//音符物件 開啟
				Transform MusicSelf = MusicNote.GetComponent<Transform>();
				int iCount = 0;
				foreach( Transform children in MusicSelf )
				{
					MoveLevel[iCount] = 0.0f;
					children.gameObject.SetActive(true);
	
					//記錄音符歸位
					children.transform.position = m_NoteEffectPos[iCount];
					iCount++;
				}
				
				MusicBoxBase.SetActive(true);
				MusicBoxGroup.SetActive(true);
				MusicNote.SetActive(true);
				 
				OneExposing = (GameObject)Instantiate( Resources.Load( "OneExposing" ) );
				if( OneExposing != null )
				{
					OneExposing.SetActive(true);
					OneExposing.transform.parent = _oneExposingRoot.transform;
					OneExposing.transform.localPosition = new Vector3(0.0f, 0.55f, 0.864f);
				}
				
				// The effect is removed after 3 seconds whatever the state is at that time.
				Invoke( "DestroyColorGameEffect" , 3.0f );
			
				JackPotGameColorWorkStatus = eJackPotGameColor.WaitStageIn;
				
				// If the win is Black, the last entry keeps whatever color it already had.
				if (JackpotGameTwo.WinColor == eColor.Red)
				{
					CRedTable[CRedTable.Length-1] = Color.red;
				}
				else if (JackpotGameTwo.WinColor == eColor.Green)
				{
					CRedTable[CRedTable.Length-1] = Color.green;
				}
				else if (JackpotGameTwo.WinColor == eColor.Yellow)
				{
					CRedTable[CRedTable.Length-1] = Color.yellow;
				}
				
			}
			break;
		case eJackPotGameColor.WaitStageIn:
			{
				// Restarts the elapsed time that decides when notes may start hiding.
				AccessMusicEffectCount = 0.0f;
				
				JackPotGameColorWorkStatus = eJackPotGameColor.WaitTurnStop;
			}
			break;
		case eJackPotGameColor.WaitTurnStop:
			{
					AccessMusicEffectCount += Time.deltaTime;
		
					//音符移動
					Transform MusicSelf = MusicNote.GetComponent<Transform>();
					int iCount = 0;
					foreach( Transform children in MusicSelf )
					{
						float fMove = 0.003f*MusicSpeed[iCount];
						
						children.transform.Translate( Vector3.up*fMove );
						MoveLevel[iCount] += fMove;
						// After rising 0.5 a note drops back by 0.5 and its offset resets, so its
						// alpha cycles from 1 down to 0.
						if( MoveLevel[iCount] >=  0.5f )
						{
							children.transform.Translate( Vector3.down*0.5f );
					
							//判斷可能隱藏的音符
							if( AccessMusicEffectCount >= m_fDestoryStartTime )
							{
								int iDestory = Random.Range( 0 , MusicDestoryRandomNum );
								if( 1 == iDestory )
								{
									children.gameObject.SetActive( false );
								}
							}
							
							MoveLevel[iCount] = 0.0f;
						}
						
						iCount++;
					}
					
					//轉換5線譜顏色時間到
					if( m_ChangeMusicColorCount >= CRedTable.Length )
					{
						m_ChangeMusicColorCount = 0;
						JackPotGameColorWorkStatus = eJackPotGameColor.WaitWheelTurnStop;
						
						FindChild( MusicBoxBase , "NatureLines" ).SetActive(false);	
					}
					else
					{
						//換線譜顏色
						SetMusicColor( CRedTable[m_ChangeMusicColorCount] );
						
						//音盒轉
						MusicBoxGroup.transform.Rotate( -Vector3.up*7.5f );	
						
						//換顏色時間
						fChangeColorTime -= Time.deltaTime;
						
						if( fChangeColorTime <= 0.0f )
						{
							m_ChangeMusicColorCount++;
							// m_ChangeMusicColorCount is incremented first, so the reset value
							// grows with each entry: after the first advance it is 0.4.
							fChangeColorTime = 0.2f*(m_ChangeMusicColorCount+1);
						}
					}
					
			}
			break;
		case eJackPotGameColor.WaitWheelTurnStop:
			{
				Transform MusicSelf = MusicNote.GetComponent<Transform>();
				int iCount = 0;
				foreach( Transform children in MusicSelf )
				{
					if( children.gameObject.activeSelf == true )
					{
						// Visible notes keep gaining offset without moving, so the alpha 1 -
						// offset/0.5 in SetMusicColor reaches 0 after 50 steps and they fade out.
						MoveLevel[iCount] += 0.01f;
					}
					
					iCount++;
				}
				
				//上色
				if( JackpotGameTwo.WinColor == eColor.Red )
				{
					SetMusicColor( Color.red );
				}
				else if( JackpotGameTwo.WinColor == eColor.Green )
				{
					SetMusicColor( Color.green );
				}
				else if( JackpotGameTwo.WinColor == eColor.Yellow )
				{
					SetMusicColor( Color.yellow );
				}
			}
			break;
		case eJackPotGameColor.StageOut:
			{
				MusicBoxBase.SetActive( false );
				
				JackPotGameColorWorkStatus = eJackPotGameColor.None;
			}
			break;
		}
		
	}
	
	//刪除彩色大遊戲過場特效
	private void DestroyColorGameEffect()
	{
		if( OneExposing != null )
		{
			Destroy( OneExposing );
			OneExposing = null;
		}
	}

	//轉換音樂盒上顏色
	private void SetMusicColor( Color cColor )
	{
		//音符顏色
		for( int i = 0 ; i < 31 ; i++ )
		{
			//原始顏色
			Color cTemp = new Color(cColor.r, cColor.g, cColor.b, cColor.a);
			
			// Alpha falls linearly with offset: an offset of 0 gives 1, and 0.25 gives 0.5.
			cTemp.a = 1.0f - (MoveLevel[i]/0.5f);
			
			NoteList[i].SetColor("_TintColor",cTemp);
		}
		
		//顏色轉換
		GameObject element_50_G = FindChild( MusicBoxGroup, "MusicBox_G");
		// Each of the three boxes is recolored through its sharedMaterial. A box that is missing
		// is skipped.
		if( element_50_G )
		{
			GameObject MusicBox = FindChild( element_50_G , "MusicBox");
			if( MusicBox != null )
			{
				Material SelfMaterial = MusicBox.GetComponent<Renderer>().sharedMaterial;
				SelfMaterial.SetColor( "_Color" , cColor );
			}
		}

		GameObject element_50_R = FindChild( MusicBoxGroup, "MusicBox_R");
		if( element_50_R )
		{
			GameObject MusicBox = FindChild( element_50_R , "MusicBox");
			if( MusicBox != null )
			{
				Material SelfMaterial = MusicBox.GetComponent<Renderer>().sharedMaterial;
				SelfMaterial.SetColor( "_Color" , cColor );
			}
		}
		
		GameObject element_50_Y = FindChild( MusicBoxGroup, "MusicBox_Y");
		if( element_50_Y )
		{
			GameObject MusicBox = FindChild( element_50_Y , "MusicBox");
			if( MusicBox != null )
			{
				Material SelfMaterial = MusicBox.GetComponent<Renderer>().sharedMaterial;
				SelfMaterial.SetColor( "_Color" , cColor );
			}
		}
	}

	//尋找根目錄下物件
	private GameObject FindChild(string pRoot, string pName)
	{
		if(null == pRoot)
			return null;
		
		// Finds the root by scene-wide name, then checks only its direct children for an exact
		// name match.
		Transform Root = GameObject.Find(pRoot).GetComponent<Transform>();
		foreach(Transform child in Root)
		{
			if(child.gameObject.name == pName)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	//尋找傳入物件中的子物件
	private GameObject FindChild( GameObject pRoot , string pName)
	{
		// Searches only direct children and returns the first exact name match. Deeper descendants
		// are not found.
		if( pRoot == null ) return null;
		
		Transform Root = pRoot.GetComponent<Transform>();
		foreach( Transform child in Root )
		{
			if( child.gameObject.name == pName )
			{
				return child.gameObject;
			}
		}
		
		return null;
	}

}
