/*
 * Animates one reel column of four real and four fake symbol sprites by moving their local y
 * positions. Each call of startRealScroll drops the reals and wraps any that pass y -282 back to
 * the top, giving it the next code from an sbyte strip, which MainGame turns into a sprite name.
 * While m_bSlowStopState is set, Update drives startSlowStop each frame with speeds 40, 15 and 1.
 * Its m_stu state machine lines the fakes up above the reals, slows them to a stop, bounces them
 * down and back, then copies the fake names onto the reals and resets both rows. NowStop does that
 * final copy and reset at once.
 */
using UnityEngine;

public class Obvodex_WheelScroll : MonoBehaviour {

	public Obvodex_WheelScrollMgr ReelScroll;

	//賞金のSprite
	public UISprite[] ctrlRealSprite;//4個
	//摸擬のSprite
	public UISprite[] ctrlFakeSprite;//4個

	//Real最初のSprite位置
	private Vector3[] realBaseLocalPosition = new Vector3[4];
	//Fake最初のSprite位置  
	private Vector3[] fakeBaseLocalPosition = new  Vector3[4];
	//Realの動的Sprite位置
	private Vector3[] tempRealLocalPosition = new Vector3[4];
	//Fakeの動的Sprite位置
	private Vector3[] tempFakeLocalPosition = new Vector3[4];
	//Vectorの計算用
	private Vector3 tempPosition = Vector3.zero;

	//リールごとのシンボル位置
	public int[] Temp = new int[5];
	
	//1-5Bet Button的起始狀態
	public bool m_bStartScroll = false;

	//長押しのFlag
	public bool m_bSlowStopState = false;
	
	//終了フラグです
	public bool m_bEnd = false;
	
	//上回転のFalg
	private int m_iTop;

	//MainMgr調用用
	private Obvodex_SoundMgr SoundMgr;
	private Obvodex_MainGame MainMgr;

	/// <summary>
	/// Captures the editor-placed positions of all eight sprites, which every later wrap, fake
	/// placement and reset is measured from, so both sprite arrays need at least four assigned
	/// entries before the object wakes.
	/// </summary>
	private void Awake()
	{
		
		for (int i = 0; i < 4; i++) {
			//Realの位置を初期化 
			realBaseLocalPosition [i] = ctrlRealSprite [i].gameObject.transform.localPosition;
			//Fakeの位置を初期化
			fakeBaseLocalPosition [i] = ctrlFakeSprite [i].gameObject.transform.localPosition;
		}
		
	}
	// Use this for initialization
	void  Start () {
	
		// startSlowStop reads both of these once a stop reaches Step1, so Start must have run
		// before that.
		SoundMgr = Obvodex_GlobalResource.Instance.SndMgr;
		MainMgr = Obvodex_GlobalResource.Instance.MainGameMgr;
		
	}
	
	// Update is called once per frame
	void  Update () {
	
		//カウントのボタンを長押ししたらtrueになる
		if (m_bSlowStopState) {
			//SpeedUp
			startSlowStop(40, 15, 1);

		}

	}
	
	//Reelのスクロール
	public void startRealScroll(int speed, sbyte[] list, int wheel)
	{
		// Positions are re-read from the transforms on every call because a wrap writes its new
		// position straight to the transform, not to tempRealLocalPosition.
		for (int i = 0; i < 4; i++) {
			//Realで動的位置を取る
			tempRealLocalPosition [i] = ctrlRealSprite [i].gameObject.transform.localPosition;
		}
		
		//回転中
		for (int i = 0; i < 4; i++) {
			//スピードを引く
			tempRealLocalPosition [i].y -= speed;
			ctrlRealSprite [i].gameObject.transform.localPosition = tempRealLocalPosition [i];
			
			//下に回転したら画像をリセットして初期値に戻す
			if (tempRealLocalPosition [i].y < -282) {
				// The wrap target is the top slot's base position minus the overshoot, so motion
				// stays continuous: a sprite that lands at y -290 is placed 8 units below
				// realBaseLocalPosition[3].
				Vector3 resetPosition = realBaseLocalPosition [3];//初期値 
				//余った距離を引く
				resetPosition.y = realBaseLocalPosition [3].y - (-282 - tempRealLocalPosition [i].y);
				ctrlRealSprite [i].gameObject.transform.localPosition = resetPosition;
				// The next code is read four entries past Temp[wheel]; when that would run off the
				// strip, Temp[wheel] becomes -4 so the read lands on index 0. With a 30-entry list
				// and Temp 26, index 30 is out of range, so list[0] is used and Temp moves to -3.
				if (Temp [wheel] + 4 >= list.Length) {
					Temp [wheel] = -4;
				}
				MainGame (ctrlRealSprite [i], list [Temp [wheel] + 4]);
				Temp [wheel]++;
			}
		}
	}
	
	//低速で止まる使うの方法。
	//ボタンが押されたら、Realの画像位置を基準、Fakeの画像位置をセットする
	//Fake1は顔のFake
	//Fake2は尾のFake
	//回転して止まると顔を出して止まる
	public void startSlowStop(int speed, int speedslow, int speeddownup)
	{
		
		//最初の位置に初期化する
		if (m_stu == State.NONE) {
			//SpeedDown用の回転フラグを取る
			m_iTop = Obvodex_WheelScrollMgr.m_iTop;
			
			//下にある画像を基準に、FakeをSetする
			int num = 0;
			// The real y values are copied here because Step1 moves the reals from these copies;
			// num ends as the highest-indexed real below y -141, or 0 if there is none.
			for (int i = 0; i < 4; i++) {
				tempRealLocalPosition [i].y = ctrlRealSprite [i].gameObject.transform.localPosition.y;
				//Realで一番したの画像を見つける
				if (ctrlRealSprite [i].gameObject.transform.localPosition.y < -141) {
					num = i;
				}
			}
			
			//Fake座標の最初を出す
			for (int i = 0; i < 4; i++) {
				// Each fake is raised from its base by 141 - (-141 - y), which is 282 plus the
				// chosen real's y, so a real at -200 shifts every fake up by 82.
				tempPosition = fakeBaseLocalPosition [i];
				//一番したの画像の距離を算出
				tempPosition.y += 141 - (-141 - ctrlRealSprite [num].gameObject.transform.localPosition.y);
				tempFakeLocalPosition [i] = tempPosition;
				ctrlFakeSprite [i].gameObject.transform.localPosition = tempFakeLocalPosition [i];
			}
			
			//回転のステートへ移行する
			m_stu = State.Step1;
		}
		
		//回転する
		if (m_stu == State.Step1) {
			// Iterations 0 to 2 test fake 3 before it moves and iteration 3 after, and each branch
			// moves fakes and reals by the same step so they stay aligned. With speeds 40 and 15
			// and m_iTop not 1, fake 3 at 330 drops 40 to 290, then 15 to 275, which is at or
			// below 282 and ends the step. With m_iTop 1 the slow speed is used throughout.
			for (int i = 0; i < 4; i++) {
				
				if (tempFakeLocalPosition [3].y > 282 + speed) {
					//Speedupから着たので、回転する
					if (m_iTop == 1) {
						//Fakeを低速で回転する
						tempFakeLocalPosition [i].y -= speedslow;
						ctrlFakeSprite [i].gameObject.transform.localPosition = tempFakeLocalPosition [i];
						
						//Realを回転する
						tempRealLocalPosition [i].y -= speedslow;
						ctrlRealSprite [i].gameObject.transform.localPosition = tempRealLocalPosition [i];
					} else {
						//上昇と回転した位置がちがうので回転する
						tempFakeLocalPosition [i].y -= speed;
						ctrlFakeSprite [i].gameObject.transform.localPosition = tempFakeLocalPosition [i];
						
						//Realを回転する
						tempRealLocalPosition [i].y -= speed;
						ctrlRealSprite [i].gameObject.transform.localPosition = tempRealLocalPosition [i];
					}
				} else if (tempFakeLocalPosition [3].y <= 282 + speed && tempFakeLocalPosition [3].y > 282) {
					tempFakeLocalPosition [i].y -= speedslow;
					ctrlFakeSprite [i].gameObject.transform.localPosition = tempFakeLocalPosition [i];
					
					//Realを回転する
					tempRealLocalPosition [i].y -= speedslow;
					ctrlRealSprite [i].gameObject.transform.localPosition = tempRealLocalPosition [i];
				}
				
				//4番目のFakeが位置移動レンジ内かを判定する(下限)
				if (tempFakeLocalPosition [3].y <= 282) {
					//変わった
					m_stu = State.Step2;
					if(!MainMgr.isFreeGameStart()){
						SoundMgr.Play(SoundMgr.VOICE_WHEEL_STOP, false, -1, -1, 0, false);
					}
				}
			}
		}
		
		//少し下る　
		if (m_stu == State.Step2) {
			// Step2 and Step3 can run in the same call that switched to them, because the state
			// checks are separate ifs. From here only the fakes move, and Step2 ends once any fake
			// is more than 15 below the matching real base y.
			for (int i = 0; i < 4; i++) {
				//下へ移動する
				tempFakeLocalPosition [i].y -= speeddownup;
				ctrlFakeSprite [i].gameObject.transform.localPosition = tempFakeLocalPosition [i];
				//Fakeの画像が15ドット下がって止った(下限)
				if (tempFakeLocalPosition [i].y < realBaseLocalPosition [i].y - 15) {
					//次の状態へ移行
					m_stu = State.Step3;
				}
			}
		}
		
		//少し上がる
		if (m_stu == State.Step3) {
			for (int i = 0; i < 4; i++) {
				//上へ移動する
				tempFakeLocalPosition [i].y += speeddownup;
				ctrlFakeSprite [i].gameObject.transform.localPosition = tempFakeLocalPosition [i];
				//Fakeの4番目の画像が初期位置まで上がった
				if (tempFakeLocalPosition [3].y >= realBaseLocalPosition [3].y) {
					//現状態へ移行
					m_stu = State.DONE;
					// Clearing m_bSlowStopState stops Update's calls. m_stu stays DONE, where no
					// branch runs, so a new slow stop needs m_stu set back to NONE first.
					m_bSlowStopState = false;
					
					//終了フラグをtrueに
					m_bEnd = true;
					//真値にFakeを入れて正しいところにSpriteを配置してやる
					for (int i2 = 0; i2 < 4; i2++) {
						//真のSpriteの名前に、FakeのSpriteを入れる
						ctrlRealSprite [i2].spriteName = ctrlFakeSprite [i2].spriteName;
						//真のSpriteに入れた中身を移動してやる
						ctrlFakeSprite [i2].gameObject.transform.localPosition = fakeBaseLocalPosition [i2];
						ctrlRealSprite [i2].gameObject.transform.localPosition = realBaseLocalPosition [i2];
					}
				}
			}
		}
		
	}

	//即止まる処理
	public void NowStop()
	{
		// Does the same copy and reset as the end of Step3 in one go, but leaves m_stu, m_bEnd and
		// m_bSlowStopState unchanged.
		for (int i = 0; i < 4; i++) {
			//真のSpriteの名前に、FakeのSpriteを入れる
			ctrlRealSprite [i].spriteName = ctrlFakeSprite [i].spriteName;
			//真のSpriteに入れた中身を移動してやる
			ctrlFakeSprite [i].gameObject.transform.localPosition = fakeBaseLocalPosition [i];
			ctrlRealSprite [i].gameObject.transform.localPosition = realBaseLocalPosition [i];
		}
		
	}

	public UISprite MainGame (UISprite ctrl ,int num)
	{
		// While free spins remain, every code from 14 up drops by 12, so 14 to 18 show as codes 2
		// to 6 (16 shows as 4).
		if (Obvodex_GameData.m_remainderFreeCounts > 0 && num >= 14) {
			num -= 12;
		}

		// Codes with no case, including 0 and negative strip values, leave the sprite name as it
		// was; the same sprite is returned.
		switch (num) {
		case 1:
			ctrl.spriteName = "symbol_Wild";
			break;
		case 2:
			ctrl.spriteName = "symbol_Luara";
			break;
		case 3:
			ctrl.spriteName = "symbol_Darky";
			break;
		case 4:
			ctrl.spriteName = "symbol_Car";
			break;
		case 5:
			ctrl.spriteName = "symbol_Clock";
			break;
		case 6:
			ctrl.spriteName = "symbol_Whip";
			break;
		case 7:
			ctrl.spriteName = "symbol_Poker_A";
			break;
		case 8:
			ctrl.spriteName = "symbol_Poker_K";
			break;
		case 9:
			ctrl.spriteName = "symbol_Poker_Q";
			break;
		case 10:
			ctrl.spriteName = "symbol_Poker_J";
			break;
		case 11:
			ctrl.spriteName = "symbol_Poker_10";
			break;
		case 12:
			ctrl.spriteName = "symbol_Poker_9";
			break;
		case 13:
			ctrl.spriteName = "symbol_FreeGame";
			break;
		case 14:
			ctrl.spriteName = "symbol_01a";
			break;
		case 15:
			ctrl.spriteName = "symbol_02a";
			break;
		case 16:
			ctrl.spriteName = "symbol_03a";
			break;
		case 17:
			ctrl.spriteName = "symbol_04a";
			break;
		case 18:
			ctrl.spriteName = "symbol_05a";
			break;
		default:
			break;
		}
		return ctrl;
	}

	//回転のステートマシーン
	public enum State
	{
		NONE,
		Step1,
		Step2,
		Step3,
		DONE
	};
	
	//ステータスを格納する変数
	public State m_stu = State.NONE;
	
}
