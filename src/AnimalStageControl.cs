/*
 * Runs a spinning animal wheel with a pointer, a ring of coloured light dishes and the staged win
 * presentation for each round. Awake builds two RatateObjControl rotators, one for the wheel and
 * one for the pointer, and FixedUpdate steps them at a fixed interval. Most other methods turn
 * _pointRotateAngle and _animalRotateAngle into step counts by dividing by 15. From these they
 * work out which light dish sits under the pointer and which animal slot has won, and they read
 * each dish's colour from AnimalBand3D_GameData.m_preTurnListColor. The win show and the bonus
 * "jump" sequences are chains of timed coroutines or per-frame polled state machines. They share
 * the jump list, the flash timer and the camera flag, and ClearNewTurn resets all of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class  AnimalStageControl : MonoBehaviour
{
	//主要搖獎機
	public Camera MainCamera;
	/// <summary>
	/// Set by CameraInControl and cleared by CameraOutControl, so the saved camera pose is written
	/// back only once per zoom-in.
	/// </summary>
	private bool MainCameraIn = false;
	/// <summary>
	/// Filled in Awake and written back by CameraOutControl; the position is local but the rotation
	/// is world space, and both sides use the same spaces.
	/// </summary>
	private Vector3 MainCameraPos;
	private Quaternion MainCameraRot;
	//燈號皿
	public GameObject[] LightDish_Gray;
	public GameObject[] LightDish_Bright_G;
	public GameObject[] LightDish_Bright_R;
	public GameObject[] LightDish_Bright_Y;
	public GameObject[] LightDish_Dark_G;
	public GameObject[] LightDish_Dark_R;
	public GameObject[] LightDish_Dark_Y;
	//動物
	public AnimAnimalHost[] AnimalModelWithAnim;
	/// <summary>
	/// Indexed by animal slot and paired with AnimalModelWithAnim by index: the jump and result
	/// code hides the static model and drives the animated one at the same slot.
	/// </summary>
	public GameObject[] AnimalModelWithNoAnim;
	//動物Root Object
	RatateObjControl AnimalRotateTool;
	public GameObject AbutmentRoot;
	public AnimationCurve animCurve;
	//指派用
	RatateObjControl PointRotateTool;
	public GameObject Pointer;
	public AnimationCurve pointCurve;
	
	//參數調整
	public int _animalRotateAngle = 15;
	/// <summary>
	/// Both speed and slow time are cast to integers in Awake, so fractions are dropped, e.g. 6.7
	/// becomes 6.
	/// </summary>
	public float AnimalTurnSpeed = 6;
	public float CurveAnimalSlowTime = 4;
	/// <summary>
	/// Both rotate angles are divided by 15 with integer division to give a step count, e.g. 50
	/// gives 3; nothing in this class assigns them after initialisation.
	/// </summary>
	public int _pointRotateAngle = 15;
	public float CurvePointSlowTime = 4;
	
	//----------------------------------------------
	
	//遠端控制
	public RatateObjControl _animalRotateTool
	{ get { return AnimalRotateTool; } }
	public RatateObjControl _pointRotateTool
	{ get { return PointRotateTool; } }
	
	//網路傳來的動物
	public enum eNetAni : int
	{
			/// <summary>
			/// Values 1 to 4 are the same numbers matched in SetShowDanceAnimal and cast from the
			/// prize symbol in SetAnimalGameFinishAnimalJump.
			/// </summary>
			None = 0,
			Lion = 1,
			Zebra = 2,
			Penguin = 3,
			Raccoon = 4,
	}
	
	//對應轉換動畫那組
	public enum eWheelAni : int
	{
		/// <summary>
		/// Lion to Raccoon run 0 to 3, None is -1 and AnimalTotal is the count of real animals.
		/// </summary>
		None = -1,
		Lion = 0,	//跟這兩個數字無關不能加數字進去 轉換用
		Zebra = 1,	//跟這兩個數字無關不能加數字進去	轉換用
		Penguin = 2,	//跟這兩個數字無關不能加數字進去	轉換用
		Raccoon = 3,	//跟這兩個數字無關不能加數字進去	轉換用
		AnimalTotal = 4,
	}
	
	/// <summary>
	/// Indexed by animal slot; SetAnimalGameFinishAnimalJump reads it with slots below
	/// AnimalMaxNum, so it must hold at least that many entries.
	/// </summary>
	public static eWheelAni[] WheelAniTable = new eWheelAni[]
	{
		eWheelAni.Lion, 	eWheelAni.Zebra, 		eWheelAni.Raccoon, 		eWheelAni.Penguin,//1st
		eWheelAni.Raccoon, 	eWheelAni.Lion, 		eWheelAni.Raccoon, 		eWheelAni.Penguin,
		eWheelAni.Raccoon, 	eWheelAni.Zebra, 		eWheelAni.Raccoon, 		eWheelAni.Penguin,
		eWheelAni.Lion, 	eWheelAni.Zebra, 		eWheelAni.Penguin, 		eWheelAni.Raccoon,//4th
		eWheelAni.Penguin, 	eWheelAni.Lion, 		eWheelAni.Raccoon, 		eWheelAni.Penguin,
		eWheelAni.Raccoon, 	eWheelAni.Zebra, 		eWheelAni.Raccoon, 		eWheelAni.Penguin
	};
	
	
	/// <summary>
	/// 轉換網路傳來的動物
	/// </summary>
	/// <returns>The net animal.</returns>
	/// <param name="ani">Ani.</param>
	private eWheelAni ChangeNetAnimal(eNetAni ani)
	{
		// Shifts 1..4 down to 0..3; None and any value outside the enum give eWheelAni.None, which
		// equals no WheelAniTable entry.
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
	
	// Use this for initialization
	
	void Awake () 	//提前作動 優於Start
	{
		MainCameraIn = false;
		MainCameraPos = new Vector3(MainCamera.transform.localPosition.x, MainCamera.transform.localPosition.y, MainCamera.transform.localPosition.z);
		MainCameraRot = MainCamera.transform.rotation;
		
		
		if(MainCamera == null)
		{
			 Debug.LogError("請將 MainCamera 拖進來");
		}
		
		
		if(m_ShowAnimalInDisapperEffect == null)
		{
			 Debug.LogError("請將 m_ShowAnimalInDisapperEffect 拖進來");
		}
		
		
		if(_middle == null)
		{
			 Debug.LogError("請將 _middle 拖進來");
		}
		
		
		if(AbutmentRoot == null)//取得動物轉盤支付座
		{
			 Debug.LogError("請將 AbutmentRoot 拖進來");
		}
		if(Pointer == null)//取得轉盤
		{
			 Debug.LogError("請將 Pointer 拖進來");
		}
		// Rotators step at most once per 0.05 s, about 20 times a second, whatever the physics
		// rate.
		fFixedDeltaTime = 0.05f;
		//動物
		AnimalRotateTool = new RatateObjControl();
		AnimalRotateTool.SetInitial(AbutmentRoot, animCurve, RotateShowModal.Normal, fFixedDeltaTime, (int)AnimalTurnSpeed, (uint)CurveAnimalSlowTime);//動物轉盤
		PointRotateTool = new RatateObjControl();
		// The pointer uses Reversion mode and a fixed speed of 9 instead of a tunable field.
		PointRotateTool.SetInitial(Pointer, pointCurve, RotateShowModal.Reversion, fFixedDeltaTime , 9, (uint)CurvePointSlowTime);//指標
		// Runs in Awake, so every light array, animal array and dance object it touches must
		// already be assigned in the scene.
		ClearNewTurn();
	}
	
	void Start ()
	{
		// Set in Start, after Awake; the sound calls in the win coroutines and jump sequences
		// depend on it being set.
		GlobalResource = AB3D_GlobalResource.Instance;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private float fFixedDeltaTime;
	private AB3D_GlobalResource GlobalResource;
	private float _fixedUpdateCounter;
	
	void FixedUpdate()
	{
		//自定義FixedUpdate間隔時間
		_fixedUpdateCounter += Time.fixedDeltaTime;
		// Accumulator example: with a 0.02 s physics step the counter reaches 0.06 on the third
		// step, rotators advance, and 0.01 carries over.
		if ( _fixedUpdateCounter >= fFixedDeltaTime)
		{
			//動物轉盤 Update
			if(AnimalRotateTool != null && PointRotateTool != null)
			{
				// The angles are passed by value, so these calls cannot change them.
				AnimalRotateTool.RunRotateObject(_animalRotateAngle);
				PointRotateTool.RunRotateObject(_pointRotateAngle);
			}
			
			_fixedUpdateCounter -= fFixedDeltaTime;
		}
	}
	
	/// <summary>
	/// 關掉所有動物燈光
	/// </summary>
	public void CloseAllAnimalLight()
	{
		for(int i = 0 , max = LightDish_Gray.Length ; i < max ; i++)
		{
			LightDish_Gray[i].SetActive(false);
		}
		for(int i = 0 , max = LightDish_Bright_G.Length ; i < max ; i++)
		{
			LightDish_Bright_G[i].SetActive(false);
		}
		for(int i = 0 , max = LightDish_Bright_R.Length ; i < max ; i++)
		{
			LightDish_Bright_R[i].SetActive(false);
		}
		for(int i = 0 , max = LightDish_Bright_Y.Length ; i < max ; i++)
		{
			LightDish_Bright_Y[i].SetActive(false);
		}
		for(int i = 0 , max = LightDish_Dark_G.Length ; i < max ; i++)
		{
			LightDish_Dark_G[i].SetActive(false);
		}
		for(int i = 0 , max = LightDish_Dark_R.Length ; i < max ; i++)
		{
			LightDish_Dark_R[i].SetActive(false);
		}
		for(int i = 0 , max = LightDish_Dark_Y.Length ; i < max ; i++)
		{
			LightDish_Dark_Y[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// 打開開局顏色燈號
	/// </summary>
	public float DelayOpenDarkLightTime = 0.02f;
	public void ChangeAnimalLight_Dark()
	{
		// Clears every dish first so only the current round's colours light up.
		CloseAllAnimalLight();
		
		for(int i = 0 , max = AnimalBand3D_GameData.m_preTurnListColor.Count; i < max ; i++)
		{
			switch(AnimalBand3D_GameData.m_preTurnListColor[i])
			{
			// Grey dishes stay off because CloseAllAnimalLight has just switched them off.
			case 0://灰
				
				break;
			case 1://紅
				// Staggers dishes in order, e.g. dish 10 lights after 10 × 0.02 = 0.2 s.
				StartCoroutine(DelayOpenDark_R(i, i * DelayOpenDarkLightTime));
				break;
			case 2://綠
				StartCoroutine(DelayOpenDark_G(i, i * DelayOpenDarkLightTime));
				break;
			case 3://黃
				StartCoroutine(DelayOpenDark_Y(i, i * DelayOpenDarkLightTime));
				break;
			}
		}
	}
	
	//需使用Coroutine的方式
	private IEnumerator DelayOpenDark_R(int _index, float waitTime)
	{
		// StopAllCoroutines in AllAnimalAnimOff or ClearNewTurn cancels dishes still waiting here.
		yield return	new WaitForSeconds(waitTime);
		LightDish_Dark_R[_index].SetActive(true);
	}
	
	private IEnumerator DelayOpenDark_G(int _index, float waitTime)
	{
		yield return	new WaitForSeconds(waitTime);
		LightDish_Dark_G[_index].SetActive(true);
	}
	
	private IEnumerator DelayOpenDark_Y(int _index, float waitTime)
	{
		yield return	new WaitForSeconds(waitTime);
		LightDish_Dark_Y[_index].SetActive(true);
	}
	
	
	/// <summary>
	/// 關掉所有動物
	/// </summary>
	public void AllAnimalAnimOff()
	{
		// Also cancels pending dish lights and every win-show coroutine started by
		// MoveWinAnimalIn.
		StopAllCoroutines();
		// 關掉所有動物動畫
		for(int i = 0, max = AnimalModelWithAnim.Length; i < max ; i++)
		{
			AnimalModelWithAnim[i].gameObject.animation.Stop();
			AnimalModelWithAnim[i].AllClose();
		}
		
		// 開放所有不動的動物物件
		for(int j = 0, max = AnimalModelWithNoAnim.Length; j < max ; j++)
		{
				AnimalModelWithNoAnim[j].SetActive(true);//顯示不動動物
		}
	}
	
	
	/// <summary>
	/// 開獎
	/// </summary>
	public void AllAnimalShowResult()
	{
		// 動畫第二階段 , 停止後出獎動作
		for(int j = 0, max = AnimalModelWithNoAnim.Length; j < max ; j++)
		{
				AnimalModelWithNoAnim[j].SetActive(false);//關掉不動動物
		}
	}
	
	/// <summary>
	/// 關掉不動的動物，開動的動物
	/// </summary>
	public void AllAnimalAnimPhaseOne()
	{
		// 動畫第一階段 , 喚起的動作
		// 關掉不動的動物
		for(int i = 0, max = AnimalModelWithNoAnim.Length; i < max ; i++)
		{
			AnimalModelWithNoAnim[i].SetActive(false);
		}
		
		//開動的動物
		for(int i = 0 , max = AnimalModelWithAnim.Length; i < max ; i++)
		{
			AnimalModelWithAnim[i].ReadyRotateState();
		}
		
		for(int i = 0; i<AnimalModelWithAnim.Length; i++)
		{
			// Random.Range with ints excludes the upper bound, so each delay is 0.5 s to (Length −
			// 1) × 0.5 s, e.g. 0.5 to 11.5 s for 24 animals.
			StartCoroutine(SetAnimalRandPlay(AnimalModelWithAnim[i].gameObject, Random.Range(1,AnimalModelWithAnim.Length) * 0.5f));
		}
	}
	
	private IEnumerator SetAnimalRandPlay(GameObject AnimalObj, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// The object may have been destroyed during the wait.
		if(AnimalObj != null)
		{
			int Num = Random.Range(0,1);
			if(Num == 0)
				AnimalObj.animation.Play("Prepare_1");
			else
				AnimalObj.animation.Play("Prepare_2");
		}
	}
	
	
	//--Flash----------------------------------------------------------------
	float fFlashCountTime = 0;
	bool m_bShowLightDishKind = false;							//顯示的顏色
	


	/// <summary>
	/// 燈號閃爍
	/// </summary>
	public void LightDishFlash()
	{
		// Dish under the pointer counts backward from the pointer steps: with AnimalMaxNum 24 and
		// _pointRotateAngle 45, (24 − 3) % 24 = 21.
		int Count = (AnimalBand3D_GameData.AnimalMaxNum - _pointRotateAngle /15) %AnimalBand3D_GameData.AnimalMaxNum;
				
		// Meant to be called every frame: deltaTime accumulates and the bright/dark state toggles
		// every 0.2 s.
		fFlashCountTime += Time.deltaTime;
		if(fFlashCountTime >= 0.2f)
		{
			m_bShowLightDishKind = !m_bShowLightDishKind;
			fFlashCountTime = 0;
		}
		
		SetLightButtonColor(Count, m_bShowLightDishKind);
	}

	/// <summary>
	/// Forces the state and restarts the timer, so the next toggle by the other overloads comes a
	/// full 0.2 s later.
	/// </summary>
	public void LightDishFlash(bool shine)
	{
		int Count = (AnimalBand3D_GameData.AnimalMaxNum - _pointRotateAngle /15) %AnimalBand3D_GameData.AnimalMaxNum;
		
		m_bShowLightDishKind = shine;
		fFlashCountTime = 0;
		
		SetLightButtonColor(Count, m_bShowLightDishKind);
	}

	/// <summary>
	/// Flashes a given dish instead of the pointer dish; the jump sequences call this while an
	/// animal is mid-jump.
	/// </summary>
	public void LightDishFlash(int nObjectNum)
	{
		fFlashCountTime += Time.deltaTime;
		if(fFlashCountTime >= 0.2f)
		{
			m_bShowLightDishKind = !m_bShowLightDishKind;
			fFlashCountTime = 0;
		}
		SetLightButtonColor(nObjectNum, m_bShowLightDishKind);
	}

	private void SetLightButtonColor(int Count, bool Shine)
	{
		// Colour 0 and any value outside 1–3 change nothing; each colour shows exactly one of its
		// bright or dark objects.
		switch(AnimalBand3D_GameData.m_preTurnListColor[Count])
		{
		case 0://灰
			
				break;
		case 1://紅
			if(Shine)
			{
				LightDish_Bright_R[Count].SetActive(true);
				LightDish_Dark_R[Count].SetActive(false);
			}
			else
			{
				LightDish_Bright_R[Count].SetActive(false);
				LightDish_Dark_R[Count].SetActive(true);
			}
				break;
			case 2://綠
			if(Shine)
			{
				LightDish_Bright_G[Count].SetActive(true);
				LightDish_Dark_G[Count].SetActive(false);
			}
			else
			{
				LightDish_Bright_G[Count].SetActive(false);
				LightDish_Dark_G[Count].SetActive(true);
			}
				break;
			case 3://黃
			if(Shine)
			{
				LightDish_Bright_Y[Count].SetActive(true);
				LightDish_Dark_Y[Count].SetActive(false);
			}
			else
			{
				LightDish_Bright_Y[Count].SetActive(false);
				LightDish_Dark_Y[Count].SetActive(true);
			}
				break;
			}
	}
	
	/// <summary>
	/// 關掉除0-23之外的Animal_Wheel
	/// </summary>
	public void ReadyShowResult()
	{
		int[] index = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
			11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
			21, 22, 23, 0};

		// The lookup adds one and wraps, so the winner slot is (pointer steps + wheel steps) % 24;
		// e.g. 3 and 5 give index[7] = 8, and 0 and 0 give index[23] = 0.
		int Count = index[(_pointRotateAngle /15 + _animalRotateAngle /15 - 1 + AnimalBand3D_GameData.AnimalMaxNum) 
			% AnimalBand3D_GameData.AnimalMaxNum];
		
		for(int i = 0 , max = AnimalModelWithAnim.Length ; i < max ; i++)
		{
			if(Count == i)
			{
				// Only the winning slot gets true; every other animal gets false.
				AnimalModelWithAnim[i].JustStopState(true);	//載入勝利動畫
			}
			else
			{
				AnimalModelWithAnim[i].JustStopState(false);//開啟暈的狀態
			}
			// Every animated animal then plays Halt, winner included.
			AnimalModelWithAnim[i].gameObject.animation.Play("Halt");//開啟暈的狀態
		}
		
		
		for(int i = 0 , max = AnimalModelWithNoAnim.Length ; i < max ; i++)
		{
			AnimalModelWithNoAnim[i].SetActive(false);
		}		
	}
	
	
	public void FreeGameShowAnimalLight()
	{
		// 計算位置
		int[] index = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
			11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
			21, 22, 23, 0};
		
		int Count = index[(_pointRotateAngle /15 + _animalRotateAngle /15 - 1 + AnimalBand3D_GameData.AnimalMaxNum) 
			% AnimalBand3D_GameData.AnimalMaxNum];
		
		// The dish under the pointer, worked out as in LightDishFlash, is passed so the animals
		// know which dish won.
		int _starNum = (AnimalBand3D_GameData.AnimalMaxNum - _pointRotateAngle /15) %AnimalBand3D_GameData.AnimalMaxNum;
		
		for(int i = 0 , max = AnimalModelWithAnim.Length ; i < max ; i++)
		{
			if(Count == i)
			{
				AnimalModelWithAnim[i].FreeGameStopStep(_starNum , true);	//載入勝利動畫
			}
			else
			{
				AnimalModelWithAnim[i].FreeGameStopStep(_starNum , false);//開啟暈的狀態
			}
			AnimalModelWithAnim[i].gameObject.animation.Play("Halt");//開啟暈的狀態
		}
		
		
		for(int i = 0 , max = AnimalModelWithNoAnim.Length ; i < max ; i++)
		{
			AnimalModelWithNoAnim[i].SetActive(false);
		}	
	}

	/// <summary>勝利動物出現
	/// </summary>
	public float fWinAnimalInEffectTime = 1.5f;
	public float fWinAnimalShowEffectAni = 3.2f;
	public float fWinAnimalShowDanceAni = 4.0f;
	
	public float fWinAnimalDisappear = 3.0f;		//3秒
	public float fWinAnimalCameraInTime = 3.5f;		//3.5秒
	public float fWinAnimalShowCcale = 1.0f;		//1秒
	public float fWinAnimalShowOver = 6.0f;			//6秒
	
	public void MoveWinAnimalIn()
	{
		// 計算位置
		int[] index = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
						11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
						21, 22, 23, 0};
		
		int PlayAnimalCount = index[(_pointRotateAngle /15 + _animalRotateAngle /15 - 1 + AnimalBand3D_GameData.AnimalMaxNum) 
		                     % AnimalBand3D_GameData.AnimalMaxNum];
		
		Debug.Log("被選中的動物位置 : " + PlayAnimalCount);
		// The six coroutines start together and their own delay fields set the order; with the
		// defaults it is scale 1.0 s, effect 1.5 s, disappear 3.0 s, show effect 3.2 s, camera 3.5
		// s, dance 4.0 s.
		StartCoroutine(AnimalInEffect(PlayAnimalCount));
		StartCoroutine(SetWinAnimalDisappear(PlayAnimalCount));		//這任務中心負責等待前置動作
		StartCoroutine(CameraInControl());		//前置攝影機介入
		StartCoroutine(AnimalShowScale(PlayAnimalCount));					//參數設定
		StartCoroutine(AnimalShowInEffect()); 	//出場特效
		StartCoroutine(SetShowDanceAnimal());				//開始應該很好看的動物
 	}
	
	public GameObject m_ShowAnimalInDisapperEffect;
	public GameObject _middle;
	
	private IEnumerator AnimalInEffect(int PlayAnimalCount)
	{
		//前置特效
		yield return new WaitForSeconds(fWinAnimalInEffectTime);
		
		if(m_ShowAnimalInDisapperEffect != null)
		{
			// Uses GlobalResource, which Start sets.
			GlobalResource._animalBand3D_SoundMgr.Play(GlobalResource._animalBand3D_SoundMgr._animalDisappear, false, -1);
			m_ShowAnimalInDisapperEffect.transform.position = AnimalModelWithAnim[PlayAnimalCount].gameObject.transform.position;
			// Kept in _DisapperEffect so ClearNewTurn can destroy the clone; it is parented to the
			// anchor with zero offset and unit scale.
			_DisapperEffect = (GameObject)Instantiate(Resources.Load("animal_disappear"));
			_DisapperEffect.transform.parent = m_ShowAnimalInDisapperEffect.transform;
			_DisapperEffect.transform.localPosition = new Vector3(0, 0, 0);
			_DisapperEffect.transform.localScale = new Vector3(1, 1, 1);
			_DisapperEffect.SetActive(true);
		}
	}
	private GameObject _DisapperEffect;
	
	private IEnumerator SetWinAnimalDisappear(int PlayAnimalCount)
	{
		//設定獲勝動物消失機制
		yield return new WaitForSeconds(fWinAnimalDisappear);
		// The winner's own disappear step runs only after fWinAnimalDisappear seconds.
		AnimalModelWithAnim[PlayAnimalCount].WinDisappear();
	}
	
	//啟動攝影機動畫
	private IEnumerator CameraInControl()
	{
		//啟動攝影機動畫
		yield return new WaitForSeconds(fWinAnimalCameraInTime);
		if(MainCamera)
		{
			MainCamera.animation.wrapMode = WrapMode.Once;
			MainCamera.animation["camera_3D"].speed = 1;
			// Plays the camera's default clip once at normal speed; the camera is restored later
			// only through CameraOutControl.
			MainCamera.animation.Play();										//開始動畫
			MainCamera.animation.wrapMode = WrapMode.Once;
			MainCameraIn = true;
		}
	}
	
	private IEnumerator AnimalShowScale(int PlayAnimalCount)
	{
		//設定獲勝動物消失機制
		yield return new WaitForSeconds(fWinAnimalShowCcale);
		bool bHave = false;
		// Scans every clip on the winner and plays any whose name contains "_scale"; with Play's
		// default mode each call stops others in the layer, so the last match found keeps playing.
		foreach (AnimationState states in AnimalModelWithAnim[PlayAnimalCount].animation)
		{
			if(states.name.IndexOf("_scale") != -1)
			{
				AnimalModelWithAnim[PlayAnimalCount].animation[states.name].speed = 1;
				AnimalModelWithAnim[PlayAnimalCount].animation.Play(states.name);
				bHave = true;
			}
		}
		
		if(!bHave)
		{
			// Only logs; the rest of the win show goes on without a scale clip.
			Debug.LogError("No Find Animation _scale ");
		}
	}
	
	private GameObject _ShowAnimalInEffect;
	
	private IEnumerator AnimalShowInEffect()
	{
		//設定動畫出現特效
		yield return new WaitForSeconds(fWinAnimalShowEffectAni);
		
		// Kept in _ShowAnimalInEffect so ClearNewTurn can destroy it.
		_ShowAnimalInEffect = (GameObject)Instantiate(Resources.Load("animal_show"));
		if(_ShowAnimalInEffect != null)
		{
			_ShowAnimalInEffect.transform.position = _middle.transform.position;
			if(_ShowAnimalInEffect != null)
			{
				_ShowAnimalInEffect.SetActive(true);
			}
		}
	}
	
	
	//出動物
	public GameObject ShowDanceLion, ShowDanceZebra, ShowDanceRaccoon, ShowDancePenguin;
	public GameObject ShowDanceGoldLion, ShowDanceGoldZebra, ShowDanceGoldRaccoon, ShowDanceGoldPenguin;
	public GameObject BaseG, BaseR, BaseY;
	public GameObject StageBase;
	
	private IEnumerator SetShowDanceAnimal()
	{
		yield return new WaitForSeconds(fWinAnimalShowDanceAni);
		// Lights the stage and the coloured base of the pointer dish; grey and unknown colours add
		// no base.
		StageBase.SetActive(true);
		
		int Count = (AnimalBand3D_GameData.AnimalMaxNum - _pointRotateAngle /15) 
			% AnimalBand3D_GameData.AnimalMaxNum;
		
		switch(AnimalBand3D_GameData.m_preTurnListColor[Count])
		{
		case 0:
			break;
		case 1:
			BaseR.SetActive(true);
			break;
		case 2:
			BaseG.SetActive(true);
			break;
		case 3:
			BaseY.SetActive(true);
			break;
		}

		// Prize type 6 picks the gold dancer set, any other type the plain set; result animals 1–4
		// follow eNetAni numbering, and other values show no dancer.
		if(AnimalBand3D_GameData.m_prizeInfo.m_prizeType == 6)
		{
			switch(AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal)
			{
			case 1:///獅子
				ShowDanceGoldLion.SetActive(true);
				break;
			case 3:///企鵝
				ShowDanceGoldPenguin.SetActive(true);
				break;
			case 4:///浣熊
				ShowDanceGoldRaccoon.SetActive(true);
				break;
			case 2:///斑馬
				ShowDanceGoldZebra.SetActive(true);
				break;
			}
		}
		else
		{
			switch(AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal)
			{
			case 1:///獅子
				ShowDanceLion.SetActive(true);
				break;
			case 3:///企鵝
				ShowDancePenguin.SetActive(true);
				break;
			case 4:///浣熊
				ShowDanceRaccoon.SetActive(true);
				break;
			case 2:///斑馬
				ShowDanceZebra.SetActive(true);
				break;
			}
		}

		// Background music stops before the winner's solo plays.
		GlobalResource._animalBand3D_SoundMgr.StopMusic();
		GlobalResource.PlayWinAnimalSolo(AnimalBand3D_GameData.m_prizeInfo.m_resultAnimal);
	}
	
	//參數回復
	public void CameraOutControl()
	{
		// Does nothing unless CameraInControl has run since the last restore, so repeated calls
		// are harmless.
		if(MainCamera && MainCameraIn)
		{
			MainCameraIn = false;
			MainCamera.transform.localPosition = MainCameraPos;
			MainCamera.transform.rotation = MainCameraRot;
			MainCamera.camera.fieldOfView = 33;
		}
	}
	
	//關掉動物群
	public void CloseDanceAnimal()
	{
		ShowDanceLion.SetActive(false);
		ShowDanceZebra.SetActive(false);
		ShowDanceRaccoon.SetActive(false);
		ShowDancePenguin.SetActive(false);
		
		ShowDanceGoldLion.SetActive(false);
		ShowDanceGoldZebra.SetActive(false);
		ShowDanceGoldRaccoon.SetActive(false);
		ShowDanceGoldPenguin.SetActive(false);
		
		BaseG.SetActive(false);
		BaseR.SetActive(false);
		BaseY.SetActive(false);
		
		StageBase.SetActive(false);
	}
	
	
	/// <summary>
	/// 清空上一局, 進入新遊戲
	/// </summary>
	public void ClearNewTurn()
	{
		// Coroutines stop first so no delayed light, effect or dancer can switch on again after
		// the cleanup below.
		StopAllCoroutines();
		CloseAllAnimalLight();
		AllAnimalAnimOff();
		// Destroys the instantiated effect clones and clears the fields so a second call does not
		// touch destroyed objects.
		if(_DisapperEffect)
		{
			Destroy(_DisapperEffect);
		}
		_DisapperEffect = null;
		if(_ShowAnimalInEffect)
		{
			Destroy(_ShowAnimalInEffect);
		}
		_ShowAnimalInEffect = null;
		CloseDanceAnimal();

		// The glow is optional here, but StopBettingRce needs it assigned with a MeshRenderer.
		if(Jianguang_Glow != null)
		{
			Jianguang_Glow.animation.Stop();
			Jianguang_Glow.SetActive(false);
		}
	}
	
	public GameObject Jianguang_Glow;
	
	public void StopBettingRce()//停止下注閃紅光
	{
		Jianguang_Glow.SetActive(true);
		Jianguang_Glow.animation.Play();
		// Reading .material gives this renderer its own material copy, so the alpha change does
		// not touch the shared asset.
		Material fadeMat = Jianguang_Glow.GetComponent<MeshRenderer>().material;
		Color fadeColor = fadeMat.GetColor("_TintColor");
		fadeColor.a = 0; //設定透明底
		fadeMat.SetColor("_TintColor",fadeColor);
	}
	
	
	//顏色 : 結束跳動
	private int LastJumpAnimalNumber = -1;
	
	//動物 100% 同步 Start
	public void SetColorGameFinishAnimalJump()
	{
		// Must run before ColorGameFinishAnimalJump, which reads ShowAnimalJumpList and the
		// counters reset here.
		LastJumpAnimalNumber = -1;

		ShowAnimalJumpList  = new List<int>();
		m_ShowAnimalJumpCount = 0;

		// The walk starts at the dish under the pointer and wraps round every dish once.
		int start_pos = (AnimalBand3D_GameData.AnimalMaxNum - _pointRotateAngle /15) %AnimalBand3D_GameData.AnimalMaxNum;

		for(int i = 0 ; i < AnimalBand3D_GameData.AnimalMaxNum ; i++)
		{
			int  Count = (i + start_pos) % AnimalBand3D_GameData.AnimalMaxNum;
			if(AnimalBand3D_GameData.m_preTurnListColor[Count] == AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_colorPrizeColor)
			{
				// Dish to slot example with AnimalMaxNum 24: dish 21 gives starNum 45, and with
				// wheel steps 5 the lookup is index[(3 + 5 − 1 + 24) % 24] = 8.
				int starNum = ((AnimalBand3D_GameData.AnimalMaxNum - Count) %AnimalBand3D_GameData.AnimalMaxNum) * 15;		//從0點開始的位置
				// 計算位置
				int[] index = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
							11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
							21, 22, 23, 0};
				int Number2 = index[( starNum /15 + _animalRotateAngle /15 - 1 + AnimalBand3D_GameData.AnimalMaxNum ) % AnimalBand3D_GameData.AnimalMaxNum];
				// The gold positions are checked in animal slot numbering, so Number2 is passed
				// straight to the lookup in GoldAnimalTable.
				if(!IsGoldAnimal(Number2))
				{
					// This list holds dish indices; the animal round's list holds slot indices
					// instead.
					ShowAnimalJumpList.Add(Count);
				}
			}
		 }
	}

	List<int> ShowAnimalJumpList;
	int m_ShowAnimalJumpCount;
	int _dishFlashPosi;

	public bool ColorGameFinishAnimalJump()
	{
		// Polled each frame; returns false while animals are still jumping and true once, when the
		// last jump has finished.
		if(m_ShowAnimalJumpCount < ShowAnimalJumpList.Count)
		{
			int starNum = ((AnimalBand3D_GameData.AnimalMaxNum - ShowAnimalJumpList[m_ShowAnimalJumpCount]) %
				AnimalBand3D_GameData.AnimalMaxNum) * 15;		//從0點開始的位置
			
			// 計算位置
			int[] index = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 0};
			int Number2 = index[( starNum /15 + _animalRotateAngle /15 - 1 + AnimalBand3D_GameData.AnimalMaxNum ) % AnimalBand3D_GameData.AnimalMaxNum];
			
			///判斷內容為確認跳動或者關閉上一個跳動並開啟下個跳動
			if( LastJumpAnimalNumber == -1 || 
				!AnimalModelWithAnim[LastJumpAnimalNumber].gameObject.animation.isPlaying)
			{
				if(LastJumpAnimalNumber != -1)
				{
					//前一個恢復原有狀態
					SetLightButtonColor(_dishFlashPosi,true);
					// The previous animal switches to a looping Jump and its dish goes steady
					// bright.
					AnimalModelWithNoAnim[LastJumpAnimalNumber].SetActive(false);
					AnimalModelWithAnim[LastJumpAnimalNumber].ColorGameAnimalJump();
					AnimalModelWithAnim[LastJumpAnimalNumber].gameObject.animation["Jump"].wrapMode = WrapMode.Loop;
					AnimalModelWithAnim[LastJumpAnimalNumber].gameObject.animation.Play("Jump");
				}
				LastJumpAnimalNumber = Number2;
				AnimalModelWithNoAnim[Number2].SetActive(false);
				AnimalModelWithAnim[Number2].ColorGameAnimalJump();
				// The new animal jumps once, so isPlaying turning false marks when to move on.
				AnimalModelWithAnim[Number2].gameObject.animation["Jump"].wrapMode = WrapMode.Once;
				AnimalModelWithAnim[Number2].gameObject.animation.Play("Jump");
				AnimalModelWithAnim[Number2].JustStopState(AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_colorPrizeColor);//開啟暈的狀態
				//播放聲音
				GlobalResource.PlayWinAnimalVoice((sbyte)AnimalModelWithAnim[Number2]._animalSymbol);
				GlobalResource.PlayWinAnimalBark((sbyte)AnimalModelWithAnim[Number2]._animalSymbol);
				int Positon = ((_animalRotateAngle /15 + AnimalBand3D_GameData.AnimalMaxNum) % 
					AnimalBand3D_GameData.AnimalMaxNum - Number2 + AnimalBand3D_GameData.AnimalMaxNum) % AnimalBand3D_GameData.AnimalMaxNum;
				// Remembers the dish so later calls flash it until this jump ends.
				_dishFlashPosi = ShowAnimalJumpList[m_ShowAnimalJumpCount];
				SetLightButtonColor(ShowAnimalJumpList[m_ShowAnimalJumpCount],true);
				m_ShowAnimalJumpCount++;
			}
			else
			{
				// Flashes the current dish while its animal is still jumping.
				LightDishFlash(_dishFlashPosi);
			}
			return false;
		}
		else
		{
			if(LastJumpAnimalNumber == -1 || !AnimalModelWithAnim[LastJumpAnimalNumber].gameObject.animation.isPlaying)
			{
				SetLightButtonColor(_dishFlashPosi,true);
				// Loops AnimalMaxNum times, so AnimalModelWithAnim must hold at least that many
				// animals.
				for(int i = 0 ; i < AnimalBand3D_GameData.AnimalMaxNum ; i++)
				{
					AnimalModelWithAnim[i].gameObject.animation.Play("Halt");
				}

				return true;
			}
			else
			{
				LightDishFlash(_dishFlashPosi);
			}
			return false;
		}
	}
	// 動物 End


	//動物 100%同步 Start
	public void SetAnimalGameFinishAnimalJump()
	{
		LastJumpAnimalNumber = -1;
		
		ShowAnimalJumpList  = new List<int>();
		m_ShowAnimalJumpCount = 0;
		int[] index = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
			11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
			21, 22, 23, 0};
		// Winner slot, worked out as in ReadyShowResult; the search below starts there and wraps.
		int Count = index[(_pointRotateAngle /15 + _animalRotateAngle /15 - 1 + AnimalBand3D_GameData.AnimalMaxNum) 
			% AnimalBand3D_GameData.AnimalMaxNum];
		for(int i = 0 ; i < AnimalBand3D_GameData.AnimalMaxNum ; i++)
		{
			int  Count2 = (i + Count) % AnimalBand3D_GameData.AnimalMaxNum;
			// A symbol outside 1–4 maps to eWheelAni.None, which no table entry matches, so the
			// list stays empty and the sequence ends at once.
			eNetAni animal = (eNetAni)AnimalBand3D_GameData.m_prizeInfo.m_specialPrizeInfo.m_animalPrizeAnimalSymbol;
			// Here IsGoldAnimal is given the animal slot directly, as in the colour round.
			if(WheelAniTable[Count2] == ChangeNetAnimal(animal) && !IsGoldAnimal(Count2))
			{
				// Stores slot numbers, so the jump code turns them back into dishes.
				ShowAnimalJumpList.Add(Count2);
			}
		}
	}
	
	/// <summary>
	/// Precondition: an entry must still be pending in ShowAnimalJumpList. Example with 24: slot 8
	/// and wheel steps 5 give (5 + 16 + 24) % 24 = 21, the same dish the jump code lights.
	/// </summary>
	public sbyte GetAnimalGamePointColor()
	{
		int starNum = ((AnimalBand3D_GameData.AnimalMaxNum - ShowAnimalJumpList[m_ShowAnimalJumpCount]) %
		               AnimalBand3D_GameData.AnimalMaxNum) * 15;		//從0點開始的位置
		int Positon = ((_animalRotateAngle /15 + AnimalBand3D_GameData.AnimalMaxNum) % 
			AnimalBand3D_GameData.AnimalMaxNum + starNum/15 + AnimalBand3D_GameData.AnimalMaxNum) % AnimalBand3D_GameData.AnimalMaxNum;
		return AnimalBand3D_GameData.m_preTurnListColor[Positon];
	}
	
	public bool AnimalGameFinishAnimalJump()
	{
		// Same polled sequence as the colour round, but it plays only the bark, and each animal's
		// stop state uses the colour of its own dish.
		if(m_ShowAnimalJumpCount < ShowAnimalJumpList.Count)
		{
			int starNum = ((AnimalBand3D_GameData.AnimalMaxNum - ShowAnimalJumpList[m_ShowAnimalJumpCount]) %
				AnimalBand3D_GameData.AnimalMaxNum) * 15;		//從0點開始的位置
			
			// The jump list already holds animal slots, so this undoes the 15-degree step and the
			// (24 - slot) turn and gives back the stored slot. No index-table shift is applied,
			// unlike in the colour round.
			int Number2 = ( AnimalBand3D_GameData.AnimalMaxNum - starNum /15 ) % AnimalBand3D_GameData.AnimalMaxNum;
			
			///判斷內容為確認跳動或者關閉上一個跳動並開啟下個跳動
			if( LastJumpAnimalNumber == -1 || 
			   !AnimalModelWithAnim[LastJumpAnimalNumber].gameObject.animation.isPlaying)
			{
				if(LastJumpAnimalNumber != -1)
				{
					//前一個恢復原有狀態
					SetLightButtonColor(_dishFlashPosi,true);
					AnimalModelWithNoAnim[LastJumpAnimalNumber].SetActive(false);
					AnimalModelWithAnim[LastJumpAnimalNumber].ColorGameAnimalJump();
					AnimalModelWithAnim[LastJumpAnimalNumber].gameObject.animation["Jump"].wrapMode = WrapMode.Loop;
					AnimalModelWithAnim[LastJumpAnimalNumber].gameObject.animation.Play("Jump");
				}
				LastJumpAnimalNumber = Number2;
				AnimalModelWithNoAnim[Number2].SetActive(false);
				AnimalModelWithAnim[Number2].ColorGameAnimalJump();
				AnimalModelWithAnim[Number2].gameObject.animation["Jump"].wrapMode = WrapMode.Once;
				AnimalModelWithAnim[Number2].gameObject.animation.Play("Jump");
				//播放聲音
				GlobalResource.PlayWinAnimalBark((sbyte)AnimalModelWithAnim[Number2]._animalSymbol);
				// Slot to dish: (wheel steps − slot) wrapped, e.g. (5 − 8 + 24) % 24 = 21.
				int Positon = ((_animalRotateAngle /15 + AnimalBand3D_GameData.AnimalMaxNum) % 
					AnimalBand3D_GameData.AnimalMaxNum - Number2 + AnimalBand3D_GameData.AnimalMaxNum) % AnimalBand3D_GameData.AnimalMaxNum;
				AnimalModelWithAnim[Number2].JustStopState(AnimalBand3D_GameData.m_preTurnListColor[Positon]);
				_dishFlashPosi = Positon;
				SetLightButtonColor(_dishFlashPosi,true);
				m_ShowAnimalJumpCount++;
			}
			else
			{
				LightDishFlash(_dishFlashPosi);
			}
			return false;
		}
		else
		{
			if(LastJumpAnimalNumber == -1 || !AnimalModelWithAnim[LastJumpAnimalNumber].gameObject.animation.isPlaying)
			{
				SetLightButtonColor(_dishFlashPosi,true);
				for(int i = 0 ; i < AnimalBand3D_GameData.AnimalMaxNum ; i++)
				{
					AnimalModelWithAnim[i].gameObject.animation.Play("Halt");
				}
				return true;
			}
			else
			{
				LightDishFlash(_dishFlashPosi);
			}
			return false;
		}
	}
	// 動物 End

	private int[] GoldAnimalTable = new int[4] {1,6,12,19};		//金色位置

	/// <summary>
	/// Linear membership test against GoldAnimalTable; both callers pass animal slot numbers.
	/// </summary>
	public bool IsGoldAnimal(int Count)
	{
		for(int i=0; i<GoldAnimalTable.Length; i++)
		{
			if(GoldAnimalTable[i] == Count)
				return true;
		}
		return false;
	}
	//找出Child
	private GameObject FindChild(string pRoot, string pName)
	{
		if(pRoot == null)
		{
			return null;
		}
		
		Transform	RootTran = GameObject.Find(pRoot).GetComponent<Transform>();
		
		// Looks only at direct children, not deeper ones, and returns the first exact name match
		// or null.
		foreach(Transform tmpDebug in RootTran)
		{
			if(tmpDebug.gameObject.name == pName)
			{
				return tmpDebug.gameObject;
			}
		}
		return null;
	}
	//找出Child
	private GameObject FindChild(GameObject pRoot, string pName)
	{
		if(pRoot == null)
		{
			return null;
		}
		
		Transform	RootTran = pRoot.GetComponent<Transform>();
		
		// Same direct-children search, starting from an object reference instead of a name.
		foreach(Transform tmpDebug in RootTran)
		{
			if(tmpDebug.gameObject.name == pName)
			{
				return tmpDebug.gameObject;
			}
		}
		return null;
	}
}
