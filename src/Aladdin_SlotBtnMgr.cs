/*
 * Turns one of five named slot-bar states into six button flags and pushes them to the IG_SlotBar
 * taken from Aladdin_GlobalResource. Callers reach it through the static Instance and call
 * setSlotBtnStu with a state constant and whether auto spin is running.
 */
using UnityEngine;

public class Aladdin_SlotBtnMgr : MonoBehaviour
{

	// Singleton instance.
	private static Aladdin_SlotBtnMgr m_Instance = new Aladdin_SlotBtnMgr();

	private IG_SlotBar m_SlotBar;

	public static Aladdin_SlotBtnMgr Instance
	{
		get
		{
			return m_Instance;
		}
	}

	/// SlotBar打下注, 旋转, 线数, 停止按钮的禁止训状态值
	/// 
	public const int DISABLE = 10000;
	/// <summary>
	/// 主游戏中idle状态
	/// </summary>
	public const int WAIT_TO_SPIN = 10011;
	/// <summary>
	/// 主游戏中spinning状态
	/// </summary>
	public const int WAIT_TO_STOP = 10012;
	/// <summary>
	/// freegame开始界面 - 等待按start按钮开始freegame
	/// </summary>
	public const int WAIT_TO_START = 10031;
	/// <summary>
	/// freegame中，已经按start之外的状态
	/// </summary>
	public const int START_IN_FREEGAME = 10032;



	// 主游戏中idle状态
	// 10011
	// 主游戏spinning状态
	// 10012
	// freegame开始界面-等待按start按钮开始freegame
	// 10031
	// freegame if show start button
	// 10032
	/**
	 * 设置SLOTBAR按钮的禁止状态
	 * @param state
	 */
	public void setSlotBtnStu(int state, bool isAutoSpin = false)
	{
		// The slot bar is looked up once and cached; if it is still null, the call does nothing.
		if( null == m_SlotBar )
		{	// 主游戏取得Aladdin_GlobalResource.Instance.SlotBar 防止 Reward Game 重新 Query SlotConfig
			m_SlotBar = Aladdin_GlobalResource.Instance.SlotBar;
		}
		
		if( null == m_SlotBar )
			return ;
		
		// These defaults match DISABLE without auto spin. An unknown state therefore disables bet
		// and spin, keeps the spin button shown, and hides start and auto spin.
		bool disableBetWinMoney = true;
		bool disableSpin = true;
		bool isSpinButtonActive = true;
		bool isStartBtnDisable = true;
		bool isStartBtnActive = false;
		bool isAutoSpinBtnActive = false;
		
		switch(state)
		{
			case DISABLE:
				disableBetWinMoney = true;
				disableSpin = true;
				isSpinButtonActive = true;
				isStartBtnDisable = true;
				isStartBtnActive = false;
				isAutoSpinBtnActive = isAutoSpin;
				break; 
			case WAIT_TO_SPIN: // 主游戏中idle状态
				// In idle, the bet buttons stay usable only when auto spin is off. For example,
				// WAIT_TO_SPIN with isAutoSpin true disables them and shows the auto-spin button.
				disableBetWinMoney = isAutoSpin;
				disableSpin = false;
				isSpinButtonActive = true;
				isStartBtnDisable = true;
				isStartBtnActive = false;
				isAutoSpinBtnActive = isAutoSpin;
				break; 
			case WAIT_TO_STOP: // 主游戏spinning状态
				disableBetWinMoney = true;
				disableSpin = false;
				isSpinButtonActive = true;
				isStartBtnDisable = true;
				isStartBtnActive = false;
				isAutoSpinBtnActive = isAutoSpin;
				break; 
			// Both free-game states hide the spin button and show start; only WAIT_TO_START leaves
			// start enabled.
			case WAIT_TO_START: // freegame开始界面-等待按start按钮开始freegame
				disableBetWinMoney = true;
				disableSpin = true;
				isSpinButtonActive = false;
				isStartBtnDisable = false;
				isStartBtnActive = true;
				isAutoSpinBtnActive = false;
				break; 
			case START_IN_FREEGAME: // freegame if show start button
				disableBetWinMoney = true;
				disableSpin = true;
				isSpinButtonActive = false;
				isStartBtnDisable = true;
				isStartBtnActive = true;
				isAutoSpinBtnActive = false;
				break; 
		}
		
		// All six setters run on every call, so each call fully overwrites the previous button
		// state.
		m_SlotBar.SetPositiveNegativeBtnsDisable(disableBetWinMoney);
		m_SlotBar.SetSpinBtnDisable(disableSpin);
		m_SlotBar.SetSpinBtnActive(isSpinButtonActive);
		m_SlotBar.SetStartBtnDisable(isStartBtnDisable);
		m_SlotBar.SetStartBtnActive(isStartBtnActive);
		m_SlotBar.SetAutoSpinBtnActive(isAutoSpinBtnActive);
	}

}
