/*
 * Runs the big-win overlay on the Panel220_BigWin object. After a spin it slides in a "you win"
 * banner and the winning symbol, then counts the win up on a label; in bonus stages it slides in a
 * bonus-win banner and counts up the stage's total win instead. Play is the entry point: it reads
 * the current spin result and stage from SG_GameApp to pick a path, queues the animations as
 * coroutines on psJob, and lets _Update, registered with Call, advance the shared TweenLine.
 * m_state gates every step, so Show(false) or Ready() must bring the panel back to READY before
 * the next Play, and showFinish is invoked when a path reaches END.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using lannelio;
using UnityEngine;

namespace SeasonsGreetings
{
	class YouWin
	{
		const int STATE_NONE			= 0;
		const int STATE_READY			= 1;
		const int STATE_SHOW_YUO_WIN	= 2;
		const int STATE_SHOW_BONUS_WIN	= 3;
		const int STATE_END				= 4;
		/// <summary>
		/// Starts as STATE_NONE, but the constructor's Show(false) sets it to READY. A presentation
		/// moves it from READY to SHOW_YUO_WIN or SHOW_BONUS_WIN and then to END, and Ready() or
		/// Show(false) returns it to READY.
		/// </summary>
		int m_state			= 0;

		GameObject		m_src			= null;
		GoAdaptor		m_you			= null;
		GoAdaptor		m_win			= null;
		GoAdaptor		m_symbolPanel	= null;
		GoAdaptor		m_winNumber		= null;
		GoAdaptor[]		m_bonusWin		= null;
		List<GoAdaptor>	m_bigSymbol		= null;
		TweenLine		m_tw			= null;
		Action			m_showFinish	= null;
		/// <summary>
		/// Backing value for winCountdown, which the count-up tween drives; it is a double so
		/// fractional tween steps are kept while the label shows only the integer part.
		/// </summary>
		double			m_winCountdown	= 0;
		/// <summary>
		/// Zero-based index into m_bigSymbol of the last winning symbol, set by _GetWinSymbol.
		/// </summary>
		int				m_winSymbolIndex= 0;

		public YouWin()
		{
			m_src = GameObject.Find("Panel220_BigWin");
			
			m_you	= new GoAdaptor(m_src.transform.FindChild("you").gameObject);
			m_win	= new GoAdaptor(m_src.transform.FindChild("win").gameObject);
			m_symbolPanel = new GoAdaptor(m_src.transform.FindChild("SymbolPanel").gameObject);

			m_bigSymbol = new List<GoAdaptor>();
			// Children s1 to s7 go in at indexes 0 to 6, so symbol id n sits at n - 1, which
			// _GetWinSymbol relies on.
			for ( int i = 0; i < 7; ++i )
			{
				GoAdaptor adp = new GoAdaptor(m_symbolPanel.gameObject.transform.FindChild(String.Format("s{0}", i + 1)).gameObject);
				m_bigSymbol.Add(adp);
			}

			m_winNumber = new GoAdaptor(m_src.transform.FindChild("WinNumber").gameObject);
			m_winNumber.gameObject.SetActive(false);

			m_bonusWin = new GoAdaptor[2];
			m_bonusWin[0] = new GoAdaptor(m_src.transform.FindChild("bonus_win_bonus").gameObject);
			m_bonusWin[1] = new GoAdaptor(m_src.transform.FindChild("bonus_win_win").gameObject);

			m_tw = new TweenLine(false);

			Show(false);

			// Each big symbol gets a darker 0.9-alpha shadow; the other shadows use the default
			// 145/255, about 0.57.
			_AddShadown(m_you.gameObject);
			_AddShadown(m_win.gameObject);
			foreach ( var win in m_bigSymbol )
			{
				_AddShadown(win.gameObject, 0.9f);
			}

			foreach ( var win in m_bonusWin )
			{
				_AddShadown(win.gameObject);
			}
		}

		/// <summary>
		/// Adds a black copy of the object's sprite as a child one depth below it, offset 9 right
		/// and 12 down, as a drop shadow; the source must carry a UISprite.
		/// </summary>
		void _AddShadown(GameObject src, float alpha = 145f/255f)
		{
			UISprite originalSprite	= src.GetComponent<UISprite>();
			UISprite sprite			= NGUITools.AddSprite(src, originalSprite.atlas, originalSprite.spriteName);
			sprite.gameObject.name	= "shadow";
			sprite.depth			= originalSprite.depth - 1;
			sprite.width			= originalSprite.width;
			sprite.height			= originalSprite.height;
			sprite.color			= new Color(0,0,0, alpha);
			Vector3 pos				= sprite.gameObject.transform.localPosition;
			pos.x					+= 9f;
			pos.y					-= 12f;
			sprite.gameObject.transform.localPosition = pos;
			sprite.gameObject.SetActive(true);
		}

		/// <summary>
		/// Showing only activates the root and leaves state and children as they are; hiding also
		/// resets the shared tween and puts m_state back to READY, whatever step had been reached.
		/// </summary>
		public void Show(bool beShow)
		{
			m_src.SetActive(beShow);
			if ( !beShow )
			{
				m_tw.Reset();
				m_state = STATE_READY;

				m_you.gameObject.SetActive(false);
				m_win.gameObject.SetActive(false);
				m_winNumber.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Only moves out of END; in any other state it does nothing, so it cannot interrupt a
		/// running presentation.
		/// </summary>
		public void Ready()
		{
			if ( m_state == STATE_END )
			{
				m_state = STATE_READY;
			}
		}

		/// <summary>
		/// Play 和 _PlayBonusWin 的差别是：
		/// Play 正在等前一盤轉完，輪子還在轉
		/// _PlayBonusWin 的前置作業是：前一盤已經轉完，輪子已經停下
		/// </summary>
		public void Play(Action showFinish)
		{
			// Any call outside READY is ignored, including a second Play while one is still
			// running.
			if ( m_state != STATE_READY )
			{
				return;
			}

			m_showFinish = showFinish;
			foreach ( var win in m_bigSymbol )
			{
				win.gameObject.SetActive(false);
			}
			m_you.gameObject.SetActive(false);
			m_win.gameObject.SetActive(false);
			m_winNumber.gameObject.SetActive(false);

			foreach ( var win in m_bonusWin )
			{
				win.gameObject.SetActive(false);
			}
			
			int totalWin	= SG_GameApp.instance.m_cmdMainSpinAck.m_totalWin;
			int totalBet	= SG_GameApp.instance.mainGameStage.totalBet;
			// The win-to-bet ratio decides whether a normal win gets the overlay: 1200 won on a
			// 100 bet gives 12 and plays, while 1000 on 100 gives exactly 10 and does not, because
			// the test is strictly greater than 10. With float division, a zero bet yields
			// infinity or NaN rather than an exception.
			float minMul	= (float)totalWin / (float)totalBet;

			//秀 YouWin
			if ( SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.mainGameStage ||
				 SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.feverGameStage )
			{
				// Bonus prizes skip the overlay: state is set to SHOW_YUO_WIN only so that
				// _OnAllFinish's guard passes, which moves to END and calls showFinish at once.
				switch ( SG_GameApp.instance.m_cmdMainSpinAck.m_prizeType )
				{
				case Define.PRIZE_ALL_SAME:
					psJob.AddJob(_PlayYouWin());
					break;
				case Define.PRIZE_BONUS_XMAS:
				case Define.PRIZE_BONUS_LION:
				case Define.PRIZE_BONUS_KITCHEN:
					m_state = STATE_SHOW_YUO_WIN;
					_OnAllFinish(null);
					break;
				default:
					if ( minMul > 10f )
					{
						psJob.AddJob(_PlayYouWin());
					}
					else
					{
						m_state = STATE_SHOW_YUO_WIN;
						_OnAllFinish(null);
					}
					break;
				}
			}
			else if ( SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.bonusKitchenStage ||
					  SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.bonusLionStage ||
					  SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.bonusXmasStage )
			{
				// In bonus stages the bonus-win banner is used instead; in any other stage neither
				// branch runs, m_state stays READY, and showFinish is stored but not called.
				_PlayBonusWin();
			}
		}

		public int state
		{
			get{ return m_state; }
		}

		IEnumerator _PlayYouWin()
		{
			// Checks READY again when the queued job actually runs, and returns at once otherwise.
			if ( m_state != STATE_READY )
			{
				yield break;
			}

			m_state = STATE_SHOW_YUO_WIN;
			m_you.gameObject.SetActive(true);
			m_win.gameObject.SetActive(true);
			m_winNumber.gameObject.SetActive(false);
			var winSymbol = _GetWinSymbol();
			if ( winSymbol != null )
			{
				winSymbol.gameObject.SetActive(true);
			}

			// Registers _Update so the shared m_tw advances every tick; _Update unregisters itself
			// once the panel is hidden.
			Call.instance.AddUpdate(new Action<ICallItem>(_Update));

			m_tw.Reset();
			double[][] accelerate = new double[][]{
				new double[]{0.7, 0.35f}
			};
			// The banner words slide in from 1500 (you) and 1300 (win) to the right, with win
			// starting 170 after you; the start values are read before the shift below.
			m_tw.PushTween(0, m_you, "x", m_you.x + 1500, 	m_you.x, 	0,		500, null, accelerate);
			m_tw.PushTween(0, m_win, "x", m_win.x + 1300, 	m_win.x, 	170,	670, null, accelerate);
			if ( winSymbol != null )
			{
				m_tw.PushTween(0, winSymbol, "y", winSymbol.y + 1500, 	winSymbol.y, 	400,	1300, null, new double[][]{
					new double[]{0.7, 0.35},
					new double[]{0.8, 0.15},
					new double[]{0.95, 0.08}
				});

				// Two pulses from scale 1 to 1.2 and back, each 300 long: the first runs from 1400
				// to 1700 and peaks at 1550, the second from 1700 to 2000 and peaks at 1850.
				for ( int i = 0; i < 2; ++i )
				{
					const int DUR = 150;
					int st = 1400 + DUR*2*i;
					int ed = st + DUR*2;
					m_tw.PushTween(0, winSymbol, "scale", 1, 	1.2, 	st,		st+DUR);
					m_tw.PushTween(0, winSymbol, "scale", 1.2, 	1, 		st+DUR,	ed);
				}
			}
			m_tw.PushEnd();
			m_tw.Start();

			// The objects are moved to their off-screen start only after the tweens have captured
			// the rest positions, so they stay out of view until their tween windows begin.
			m_you.x		+= 1500;
			m_win.x		+= 1500;
			if ( winSymbol != null )
			{
				winSymbol.y	+= 1500;
			}

			yield return new waitTime((int)(1.8f*1000));

			m_winNumber.gameObject.GetComponent<UILabel>().text = Convert.ToString(0);
			m_winNumber.gameObject.SetActive(true);

			// The fade uses its own TweenLine from TweenLine.Get, which leaves m_tw free for the
			// count-up; the loop polls it once per frame until it stops.
			TweenLine tw = TweenLine.Get(true);
			tw.Reset();
			tw.PushTween(0, m_winNumber, "alpha", 0.3, 1, 0, 300, null, new double[][]{
				new double[]{0.5, 0.1}
			});
			tw.PushEnd();
			tw.Start();

			while ( tw.isPlaying )
			{
				yield return 0;
			}

			//滾數字動畫開始
			lannelio.SoundPlayer.PlaySound(0, Sound.instance.SD_04GetF);
			m_tw.Reset();
			// Tweens the winCountdown property, named by string, from 0 to the spin's total win
			// over the window 0 to 2400; the setter updates the label on every step, so the
			// property must keep this name.
			m_tw.PushTween(0, this, "winCountdown", 0, SG_GameApp.instance.m_cmdMainSpinAck.m_totalWin, 0, 2400, null, new double[][]{
				new double[]{0.4, -0.25}
			});
			m_tw.PushEnd();
			m_tw.Start();

			while ( m_tw.isPlaying )
			{
				yield return 0;
			}
			lannelio.SoundPlayer.Stop(Sound.instance.SD_04GetF);
			//滾數字動畫結束

			m_state = STATE_END;
			if ( m_showFinish != null )
			{
				m_showFinish.Invoke();
			}
		}

		public double winCountdown
		{
			get{ return m_winCountdown; }
			set
			{
				m_winCountdown = value;
				// Truncates toward zero for display; for example, 1234.7 shows as 1234.
				int showValue = (int)m_winCountdown;
				m_winNumber.gameObject.GetComponent<UILabel>().text = showValue.ToString();
			}
		}

		void _OnShowYouWinFinish()
		{
			if ( m_state != STATE_SHOW_YUO_WIN )
			{
				return;
			}

			_OnAllFinish(null);
		}

		void _Update(ICallItem item)
		{
			if ( !m_src.activeSelf )
			{
				Call.instance.Remove(new Action<ICallItem>(_Update));
			}
			// On the tick it unregisters, _Update still advances m_tw once.
			m_tw.Update((float)item.passTime/1000f);
		}

		GoAdaptor _GetWinSymbol()
		{
			// Reads the lines and faces from the main or fever spin result, depending on the
			// stage; an empty line list returns null, and _PlayYouWin then animates only the
			// banner.
			List<CMD_LineInfo>	lineInfo	= null;
			int[]				faces			= null;
			if ( SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.mainGameStage )
			{
				lineInfo	= SG_GameApp.instance.m_cmdMainSpinAck.m_lineInfo;
				faces			= Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdMainSpinAck.m_mainReelFace.ToArray());
			}
			else if ( SG_GameApp.instance.fsm.curStage == SG_GameApp.instance.feverGameStage )
			{
				lineInfo	= SG_GameApp.instance.m_cmdFeverSpinAck.m_lineInfo;
				faces			= Utility.ConvertArrayType<int>(SG_GameApp.instance.m_cmdFeverSpinAck.m_feverReelFace.ToArray());
			}

			if ( lineInfo.Count == 0 )
			{
				return null;
			}

			int symbolId	= Utility.GetMaxLineWinSymbol(lineInfo, faces);
			m_winSymbolIndex	= symbolId - 1;
			// The symbol id from the line-win lookup picks the matching big symbol; for example,
			// id 3 gives index 2, which is child s3.
			GoAdaptor adp	= m_bigSymbol[symbolId-1];
			return adp;
		}

		void _OnAllFinish(ICallItem item)
		{
			// Shared finish for the paths that skip the overlay; the guard means it acts only
			// after state has been set to SHOW_YUO_WIN.
			if ( m_state != STATE_SHOW_YUO_WIN )
			{
				return;
			}
			m_state = STATE_END;

			if ( m_showFinish != null )
			{
				m_showFinish.Invoke();
			}
		}

		void _PlayBonusWin()
		{
			if ( m_state != STATE_READY )
			{
				return;
			}
			// Moving to SHOW_BONUS_WIN before queuing makes a repeat call fail the READY check, so
			// only one job is queued.
			m_state = STATE_SHOW_BONUS_WIN;

			psJob.AddJob(_PlayBonusWinInJobQueue());
		}

		IEnumerator _PlayBonusWinInJobQueue()
		{
			foreach ( var bonusWin in m_bonusWin )
			{
				bonusWin.gameObject.SetActive(true);
			}
			m_winNumber.gameObject.GetComponent<UILabel>().text = Convert.ToString(0);
			m_winNumber.gameObject.SetActive(true);

			m_tw.Reset();
			double[][] accelerate = new double[][]{
				new double[]{0.7, 0.35f}
			}; 
			m_tw.PushTween(0, m_bonusWin[0],"x", m_bonusWin[0].x + 1500, 	m_bonusWin[0].x, 		0,		500, null, accelerate);
			m_tw.PushTween(0, m_bonusWin[1],"x", m_bonusWin[1].x + 1300, 	m_bonusWin[1].x, 		170,	670, null, accelerate);
			m_tw.PushTween(0, m_winNumber, "alpha", 0.3, 1, 900, 1400, null, new double[][]{
					new double[]{0.5, 0.1}
				});				
			m_tw.PushEnd();
			m_tw.Start();

			// Removing before adding keeps _Update registered only once, so m_tw is not advanced
			// twice per tick if a handler is left over from an earlier run.
			Call.instance.Remove(new Action<ICallItem>(_Update));
			Call.instance.AddUpdate(new Action<ICallItem>(_Update));

			// Applied after the tweens have read their start values: bonus_win_win waits off to
			// the right until its window at 170, and the number stays invisible until its fade
			// starts at 900.
			m_bonusWin[1].x	+= 1500;
			m_winNumber.alpha	= 0f;
			while ( m_tw.isPlaying )
			{
				yield return 0;
			}

			//滾數字動畫開始
			lannelio.SoundPlayer.PlaySound(0, Sound.instance.SD_04GetF);
			m_tw.Reset();
			// Counts up to mainGameStage.totalWin, rather than the spin result's m_totalWin that
			// _PlayYouWin uses.
			m_tw.PushTween(0, this, "winCountdown", 0, SG_GameApp.instance.mainGameStage.totalWin, 0, 2400, null, new double[][]{
				new double[]{0.4, -0.25}
			});
			m_tw.PushEnd();
			m_tw.Start();

			while ( m_tw.isPlaying )
			{
				yield return 0;
			}
			lannelio.SoundPlayer.Stop(Sound.instance.SD_04GetF);
			//滾數字動畫結束

			m_state = STATE_END;
			if ( m_showFinish != null )
			{
				m_showFinish.Invoke();
			}
		}
	}
}
