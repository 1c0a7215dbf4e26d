/*
 * Spins nine symbol cards around a flattened ellipse and slows them until the card chosen as the
 * free-game answer stops at the front centre. StartRotation sets the answer and steps the speed
 * down over four seconds. Update then brakes the answer as it comes into view and, once it reaches
 * x ≤ 0, shows the matching symbol, a free count of 10 and three effects. When the first effect
 * finishes, Aladdin_ChangeStage.FreeGameStage takes over. init clears the stop flags and rewinds
 * the effects between spins.
 */
using UnityEngine;
using System.Collections;

public class Aladdin_FGAnimation : MonoBehaviour 
{
	private const int xr = 370;
	private const int yr = -35;	
	int i;
	int wx;
	int wy;
	float A;
	float sx;
	float sy;
	float sA = 0.7f;
	float dx;
	float speed;
	bool m_bStart;
	bool m_bReadyStop;
	bool m_bStop;
	bool m_bEnd;
	bool m_bPlaySound;
	public UISprite[] pais = new UISprite[9];
	public iG_UISpriteAnimation[] Effect = new iG_UISpriteAnimation[3];
	public UISprite m_sprTargetFreeSymbol;
	public IG_NumberAnimation m_NumAniFreeCount;
	public TweenColor m_twBlackGround;
	Vector3 VecTemp=Vector3.zero;	
	/// <summary>
	/// Stays -1 until StartRotation; while it is -1, Update places the cards once and then disables
	/// itself. Valid answers are 0–8, the indices of pais.
	/// </summary>
	private int m_Answer = -1;
	private Aladdin_ChangeStage m_ChangeStage;
	private Aladdin_SoundMgr SoundMgr;
	private string[] SpriteName = new string[]{"CircleSymbol_10","CircleSymbol_J","CircleSymbol_Q","CircleSymbol_K","CircleSymbol_A","CircleSymbol_Knife","CircleSymbol_Blankets","CircleSymbol_Thief","CircleSymbol_Aladdin"};
	
	void Start () 
	{
		m_ChangeStage = m_twBlackGround.GetComponent<Aladdin_ChangeStage>();
		SoundMgr = Aladdin_GlobalResource.Instance.SoundMgr;
	}
	
	void Update ()
	{
		if(m_bStop)
		{
			if(pais[m_Answer].transform.localPosition.x < 150)
			{
				speed = 0.0003f;
			}
		}
		if(m_bStop)
		{
			if(pais[m_Answer].transform.localPosition.x <= 0)
			{
				speed = 0;
				m_bEnd = true;
				m_bStop = false;
			}
		}
		if(m_bEnd)
		{
			StartShowFreeSymbol();		
			m_bEnd = false;
		}	
		// A falls by 22 times speed each frame, e.g. 0.11 rad per frame at the starting speed
		// 0.005.
		dx = (-22)*speed;		
		for(i = 0 ; i < 9 ; i++)
		{
			// Card i sits at angle A + 0.7 i; sx = 0.1 + 0.9 cos ranges from -0.8 to 1, so a card
			// is largest at angle 0, where it sits at x = 0, y = -35.
			sx = 0.1f+0.9f*Mathf.Cos(A + sA * i);
			sy = 0.7f+0.3f*Mathf.Abs(Mathf.Cos((A + sA * i)/2));		
			// In the band 0 < sx < 0.3 a card gets its face sprite, above 0.3 it keeps that face
			// at depth 1, and otherwise it shows the back at depth -1.
			if(sx > 0 && sx < 0.3)
			{
				pais[i].depth = 0;
				pais[i].spriteName = SpriteName[i];
				// Once braking is allowed, the answer entering this band with x > 0 drops to
				// 0.0005; the checks at the top of Update then cut speed to 0.0003 below x = 150
				// and to 0 at x ≤ 0.
				if(i == m_Answer && m_bReadyStop)
				{
					if(pais[m_Answer].transform.localPosition.x > 0)	
					{
						speed = 0.0005f;
						m_bStop = true;
					}
				}
			}
			else
			{
				if(sx >0.3)
				{
					pais[i].depth = 1;
				}
				else
				{
					pais[i].depth = -1;
					pais[i].spriteName = "CircleSymbol_back";
				}
			}
			VecTemp.x = Mathf.Sin(A + sA * i) * xr + wx;
			VecTemp.y = Mathf.Cos(A + sA * i) * yr + wy;
			pais[i].transform.localPosition = VecTemp;
			VecTemp.x = sx;
			VecTemp.y = sy;
			pais[i].transform.localScale = VecTemp;
		}
		A+= dx;	
		if(m_Answer == -1)
		{
			enabled = false;
		}
		
	}
	/*==============================================
	* 函數名稱：	StartRotation
	*===============================================
	* 程式功能：	開始旋轉
	*==============================================*/
	public void StartRotation(int Ans)
	{
		enabled = true;
		speed = 0.005f;		
		StartCoroutine(StartRotation());
		m_Answer = Ans;
	}
	/*==============================================
	* 函數名稱：	StartRotation
	*===============================================
	* 程式功能：	邊開始旋轉邊減速
	*==============================================*/
	IEnumerator StartRotation()
	{
		yield return new WaitForSeconds(1f);
		speed = 0.004f;
		yield return new WaitForSeconds(0.5f);
		speed = 0.003f;
		yield return new WaitForSeconds(0.5f);
		speed = 0.002f;
		yield return new WaitForSeconds(1f);
		speed = 0.001f;
		yield return new WaitForSeconds(1f);
		m_bReadyStop = true;
	}
	
	private void StartShowFreeSymbol()
	{
		StartCoroutine(ShowFreeSymbol());
	}
	
	IEnumerator ShowFreeSymbol()
	{
		yield return new WaitForSeconds(1f);
		// Answers 0–8 give the sprites Symbol_1 to Symbol_9.
		m_sprTargetFreeSymbol.spriteName = "Symbol_"+ (m_Answer + 1).ToString();
		m_NumAniFreeCount.SetTargetNumberNow(10);
		for(int i = 0;i<Effect.Length;i++)
		{
			Effect[i].gameObject.SetActive(true);
		}
		Effect[0].callWhenFinished = _ShowFreeGame;
		// m_bPlaySound limits the effect sound to once until init clears it.
		if(!m_bPlaySound)
		{
			SoundMgr.Play(SoundMgr.VOICE_FREEGAME_GIANT_SYMBOL_EFFECT,false);
			m_bPlaySound = true;
		}
	}
	
	void _ShowFreeGame()
	{
		m_ChangeStage.FreeGameStage();
		enabled = false;
	}
	/*==============================================
	* 函數名稱：	init
	*===============================================
	* 程式功能：	初始化
	*==============================================*/
	public void init()
	{
		for(int i = 0;i<Effect.Length;i++)
		{
			Effect[i].gameObject.SetActive(false);
			Effect[i].ResetToBeginning(false);
			Effect[i].enabled = true;
		}	
		m_bPlaySound = false;
		m_bStop = false;
		m_bReadyStop = false;
		m_bEnd = false;
	}
}
