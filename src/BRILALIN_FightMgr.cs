/*
 * Runs one scripted fight on a FightGameFlow and reports its end through a callback. showFight or
 * showMadFight sets outcome and enemy, starts the VS intro and enables Update polling; when the
 * intro stops, the attacker's voice plays and a coroutine waits its length before queuing the
 * blows and playing them. Polling resumes until playback stops, then the fight is marked finished
 * and the callback runs. fadeOut, allowed only after that, fades the panel and ends in clear.
 */
using UnityEngine;
using System.Collections;

public class BRILALIN_FightMgr : MonoBehaviour {

	readonly int DEF_FIGHT_MAX_ROUND = 2;
	readonly float DEF_FADE_OUT_TIME = 1.0f;

	#region Member

	public BRILALIN.FightGameFlow	m_fightHnd;
	public UIPanel				m_panelFight;
	
	public delegate void cbFunc();
	public cbFunc m_callback;
	int m_iRandom;
	int m_iFightTimes; // 打架次數
	bool m_bFightFinish;
	bool m_bMonkeyWin;
	bool m_bMadMonkey; // 大針進入狂暴
	BRILALIN.State_OpenGameObject.ObjectName m_enemy;
	BRILALIN.State_OpenGameObject.ObjectName m_AtkPeople;	// 這次由誰攻擊

	TweenAlpha m_twAlpha;
	IEnumerator m_delay;

	enum State {
		VS,
		FIGHTING,
		NONE,
	}

	State m_sStu = State.NONE;

	#endregion

	void Awake () {
		if( m_fightHnd == null ) { Debug.LogError("請將FightGameFlow拖進來"); }
		if( m_panelFight == null ) { Debug.LogError("請將顯示Fight的UIPanel拖進來"); }

		m_twAlpha = m_panelFight.gameObject.GetComponent<TweenAlpha>();
		if( m_twAlpha == null ) { m_twAlpha = m_panelFight.gameObject.AddComponent<TweenAlpha>(); }

		m_twAlpha.enabled	= false;
		m_twAlpha.duration	= DEF_FADE_OUT_TIME;
		m_twAlpha.from		= 1.0f;
		m_twAlpha.to		= 0;
		m_twAlpha.style		= UITweener.Style.Once;
		m_twAlpha.eventReceiver		= this.gameObject;
		// The tween reports its finish by calling this method name on this object, so renaming
		// _onFadeOutOK would silently drop the fade callback.
		m_twAlpha.callWhenFinished	= "_onFadeOutOK";
	}

	void Start () {
		this.enabled = false;
	}
	
	void Update () {

		switch( m_sStu ) {
		case State.VS:			{ _chkVSFinish(); }		break;
		case State.FIGHTING:	{ _chkFightFinish(); }	break;
		}
	}

	public void init() {
		m_fightHnd.gameObject.SetActive(false);
		m_twAlpha.enabled = false;
		// Restores full alpha because a completed fade leaves the panel at 0.
		m_panelFight.alpha = 1.0f;
		m_bFightFinish = true;
		m_bMonkeyWin = false;
	}

	public void clear() {
		this.enabled = false;
		m_fightHnd.Stop();
		init();

		if( m_delay != null ) {
			StopCoroutine(m_delay);
			m_delay = null;
		}
	}

	// 打架 勝負由外部決定
	public void showFight( int enemyID, int iRandom, bool bMonkeyWin, cbFunc callback = null ) {

		// Ignored while the fight object is still active, so a new fight needs the previous one
		// cleared first.
		if( m_fightHnd.gameObject.activeInHierarchy ) return;

		m_bMadMonkey = false;
		m_bFightFinish = false;
		m_bMonkeyWin = bMonkeyWin;
		m_fightHnd.gameObject.SetActive(true);
		m_callback = callback;
		m_iRandom = iRandom;

		// Two rounds of two exchanges: 2 << 1 gives 4 alternating hits before the deciding blow;
		// the first attacker is value 0 for an even iRandom and the enemy for an odd one.
		m_iFightTimes = DEF_FIGHT_MAX_ROUND << 1;

		// 必選敵人
		m_enemy = (BRILALIN.State_OpenGameObject.ObjectName)System.Enum.Parse( typeof( BRILALIN.State_OpenGameObject.ObjectName ), enemyID + "" );

		// [0:monkey 其他:enemy]
		m_AtkPeople = (BRILALIN.State_OpenGameObject.ObjectName)( ((iRandom%2)==0)? 0:m_enemy );

		// 播放VS
		m_fightHnd.ShowEnemyName = m_enemy;
		m_fightHnd.FightIn();
		m_fightHnd.Play();

		// 等VS結束後 開始對戰
		m_sStu = State.VS;
		this.enabled = true;
	}

	public void showMadFight( int enemyID, cbFunc callback = null ) {

		if( m_fightHnd.gameObject.activeInHierarchy ) return;

		m_bMadMonkey = true;
		m_bFightFinish = false;
		m_bMonkeyWin = true;
		m_fightHnd.gameObject.SetActive(true);
		m_callback = callback;
		m_iRandom = 0;

		// The mad fight skips the exchange loop; the monkey is the attacker and always wins.
		m_iFightTimes = 0;

		// 必選敵人
		m_enemy = (BRILALIN.State_OpenGameObject.ObjectName)System.Enum.Parse( typeof( BRILALIN.State_OpenGameObject.ObjectName ), enemyID + "" );

		m_AtkPeople = BRILALIN.State_OpenGameObject.ObjectName.Monkey;

		// 播放VS
		m_fightHnd.ShowEnemyName = m_enemy;
		m_fightHnd.FightIn();
		m_fightHnd.Play();

		// 等VS結束後 開始對戰
		m_sStu = State.VS;
		this.enabled = true;
	}

	// 結束打架
	public void fadeOut( cbFunc callback ) {
		// Calls before the fight has finished are dropped without invoking callback.
		if( !m_bFightFinish ) return;
		// An inactive panel cannot run its tween, so the callback runs at once and the state is
		// cleared without fading.
		if( m_twAlpha.gameObject.activeInHierarchy==false ) {
			if( callback!=null ) {
				callback();
			}
			clear();
			return;
		}

		// Replaces the callback given to showFight, which _chkFightFinish has already invoked.
		m_callback = callback;
		m_twAlpha.ResetToBeginning();
		m_twAlpha.enabled = true;
	}

	// 檢查VS動畫有沒有結束 並開始打架
	void _chkVSFinish() {

		// VS結束 開始打鬥
		if( !m_fightHnd.IsPlay() ) {

			// Disabled while the voice plays so later Updates do not start a second coroutine;
			// _doFight re-enables it.
			this.enabled = false;
			m_sStu = State.FIGHTING;

			BRILALIN_SoundMgr sndMgr = BRILALIN_GlobalResource.Instance.SndMgr;
			AudioClip ac = null;
			switch( m_AtkPeople ) {
			case BRILALIN.State_OpenGameObject.ObjectName.Monkey:	
				{
					if( !m_bMadMonkey ) {
						ac = sndMgr.FT_VOICE_MONKEY[m_iRandom%sndMgr.FT_VOICE_MONKEY.Count];
					} else {
						ac = sndMgr.FT_VOICE_MAD_START;
					}
				}	break;
			case BRILALIN.State_OpenGameObject.ObjectName.Spider:	ac = sndMgr.FT_VOICE_SPIDER;	break;
			case BRILALIN.State_OpenGameObject.ObjectName.Princess:	ac = sndMgr.FT_VOICE_PRINCESS;	break;
			case BRILALIN.State_OpenGameObject.ObjectName.Dragon:	ac = sndMgr.FT_VOICE_DRAGON;	break;
			case BRILALIN.State_OpenGameObject.ObjectName.ThreeEye:	ac = sndMgr.FT_VOICE_GOD;		break;
			}
			sndMgr.Play( ac, false );

			m_delay = _doFight(ac.length);
			StartCoroutine( m_delay );
		}
	}

	IEnumerator _doFight( float waitTime ) {

		yield return new WaitForSeconds(waitTime);

		// 對戰
		if( !m_bMadMonkey ) {
			for( int i=0; i<m_iFightTimes; i++ ) {
				if( (BRILALIN.State_OpenGameObject.ObjectName)m_AtkPeople == BRILALIN.State_OpenGameObject.ObjectName.Monkey ) {
					m_fightHnd.MonkeyHit();
					m_fightHnd.Normal();
					
				} else {
					m_fightHnd.EnemyHit();
					m_fightHnd.EnemyNormal();
				}

				// The attacker alternates each exchange between value 0 and the enemy; with an odd
				// iRandom the 4 exchanges go enemy, 0, enemy, 0.
				m_AtkPeople = (BRILALIN.State_OpenGameObject.ObjectName)( (m_AtkPeople==m_enemy)? 0:m_enemy );
			}

			// After the exchanges the caller's outcome decides the final blow; a lost fight ends
			// with the enemy's special move, chosen per enemy type.
			if( m_bMonkeyWin ) {

				m_fightHnd.MonkeyHit();
				m_fightHnd.MonkeyStickMore();
				m_fightHnd.EnemyGray();
				m_fightHnd.Lose();
			} else {
				m_fightHnd.EnemyHit();
				// 各種絕招
				switch( m_enemy ) {
				case BRILALIN.State_OpenGameObject.ObjectName.ThreeEye: 	m_fightHnd.Fire();			break;
				case BRILALIN.State_OpenGameObject.ObjectName.Dragon: 	m_fightHnd.Ice();			break;
				case BRILALIN.State_OpenGameObject.ObjectName.Princess:  m_fightHnd.ThreeWind();		break;
				case BRILALIN.State_OpenGameObject.ObjectName.Spider:	m_fightHnd.SpiderPoison();	break;
				}
				m_fightHnd.MonkeyGray();
				m_fightHnd.MonkeyLose();
			}
		} else {
			BRILALIN_SoundMgr sndMgr = BRILALIN_GlobalResource.Instance.SndMgr;
			sndMgr.Play( sndMgr.FT_VOICE_MONKEY_YELL, false, -1f, 2 );

			m_fightHnd.MonkeyMad();
			m_fightHnd.MonkeyHit();
			m_fightHnd.MonkeyScratchR();
			m_fightHnd.MonkeyScratchL();
			m_fightHnd.MonkeyScratchR();
			m_fightHnd.MonkeyScratchL();

			m_fightHnd.EnemyGray();
			m_fightHnd.Lose();

			m_fightHnd.MonkeyMadRewind();

		}

		m_fightHnd.Play();
		this.enabled = true;

		// Clears m_delay so a later clear() finds no running coroutine to stop.
		StopCoroutine( m_delay );
		m_delay = null;
	}

	// 檢查打架有沒有結束
	void _chkFightFinish() {
		
		if( !m_fightHnd.IsPlay() ) {
			
			Debug.LogWarning("_chkFightFinish : Fight finish !");

			m_sStu = State.NONE;
			this.enabled = false;
			m_bFightFinish = true;

			// 打贏了
			if( m_bMonkeyWin ) {
				// The win animation starts and the callback runs right away, without waiting for
				// it to end; from here fadeOut is accepted.
				m_fightHnd.Win();
				m_fightHnd.Play();
				BRILALIN_GlobalResource.Instance.SndMgr.Play( BRILALIN_GlobalResource.Instance.SndMgr.FT_SE_MONKEY_WIN );
			}

			if( m_callback != null ) {
				m_callback();
			}
		}
	}

	void _onFadeOutOK() {
		if( m_callback!=null ) {
			m_callback();
		}
		clear();
	}
}
