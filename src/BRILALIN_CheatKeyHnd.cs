/*
 * Fills a debug cheat panel with named choices and forwards the chosen one to the server through
 * BRILALIN_Join_Send. In a release build Awake hides the panel; Start registers the click
 * callback, adds the items once and then disables this component. Each item's key is the decimal
 * text of a CHEAT_ constant, which onCheatBtn parses back and sends as a signed byte.
 */
using UnityEngine;

public class BRILALIN_CheatKeyHnd : MonoBehaviour 
{
	public IG_CheatPanel m_cheatPanel;

	/// <summary>
	/// Codes sent as the cheat value; all of them fit the sbyte range -128 to 127 used when
	/// sending.
	/// </summary>
	public const int CHEAT_NONE			= -1;
	public const int CHEAT_NORMAL		= 0;
	public const int CHEAT_HIGH_ODDS	= 1;
	public const int CHEAT_SAME_PEOPLE	= 2;
	public const int CHEAT_LAST_1		= 3;
	public const int CHEAT_LAST_2		= 4;
	public const int CHEAT_LAST_3		= 5;
	public const int CHEAT_RANDOM		= 6;
	public const int CHEAT_FOUR_SIDE	= 7;
	public const int CHEAT_FOUR_PEOPLE	= 8;
	public const int CHEAT_ALL_BULL		= 9;
	public const int CHEAT_ALL_MONK		= 10;
	public const int CHEAT_ALL_PIG		= 11;
	public const int CHEAT_ALL_MONKEY	= 12;
	public const int CHEAT_ALL_RED		= 13;
	public const int CHEAT_ALL_GREEN	= 14;
	public const int CHEAT_ALL_YELLOW	= 15;
	public const int CHEAT_ALL_LIGHT	= 16;
	public const int CHEAT_BONUS		= 17;
	public const int CHEAT_FAKE_GOD		= 18;
	public const int CHEAT_FAKE_DRAGON	= 19;
	public const int CHEAT_FAKE_PRINCESS= 20;
	public const int CHEAT_FAKE_SPIDER	= 21;

	void Awake()
	{
		if( m_cheatPanel == null )
		{
			Debug.LogWarning( "請把IG_CheatPanel拉進來喔!" );
		}

		if( lannelio.VersionEx.IS_RELEASE_VERSION )
		{
			m_cheatPanel.gameObject.SetActive( false );
			return;
		}
	}

	void Start()
	{
		_init();
		this.enabled = false;
	}

	void _init()
	{
		// Clicks reach onCheatBtn only through this callback, which receives the item's string
		// key.
		m_cheatPanel.SetCheatItemBtnClickedCB( new CheatItemBtnClickedCB( onCheatBtn ) );

		m_cheatPanel.AddItem( "none",				CHEAT_NONE.ToString() );
		m_cheatPanel.AddItem( "normal",				CHEAT_NORMAL.ToString() );
		m_cheatPanel.AddItem( "72 bian",			CHEAT_HIGH_ODDS.ToString() );
		m_cheatPanel.AddItem( "fong shen",			CHEAT_SAME_PEOPLE.ToString() );
		m_cheatPanel.AddItem( "4 lian",				CHEAT_LAST_3.ToString() );
		m_cheatPanel.AddItem( "sian nyu san hua",	CHEAT_RANDOM.ToString() );
		m_cheatPanel.AddItem( "zong heng sih hai",	CHEAT_FOUR_SIDE.ToString() );
		m_cheatPanel.AddItem( "sih da tian wang",	CHEAT_FOUR_PEOPLE.ToString() );

		m_cheatPanel.AddItem( "all monkey",			CHEAT_ALL_MONKEY.ToString() );
		m_cheatPanel.AddItem( "all yellow",			CHEAT_ALL_YELLOW.ToString() );
		m_cheatPanel.AddItem( "all light",			CHEAT_ALL_LIGHT.ToString() );
		m_cheatPanel.AddItem( "bonus",				CHEAT_BONUS.ToString() );
		m_cheatPanel.AddItem( "lose god",			CHEAT_FAKE_GOD.ToString() );
		m_cheatPanel.AddItem( "lose dragon",		CHEAT_FAKE_DRAGON.ToString() );
		m_cheatPanel.AddItem( "lose princess",		CHEAT_FAKE_PRINCESS.ToString() );
		m_cheatPanel.AddItem( "lose spider",		CHEAT_FAKE_SPIDER.ToString() );
	}

	public void onCheatBtn( string szCbKey )
	{
		// For the "none" item the key is "-1", parsed to -1 and sent as sbyte -1; a key that is
		// not an integer would make int.Parse throw.
		BRILALIN_Join_Send.Instance.Send_Cheat( (sbyte)int.Parse(szCbKey) );
	}
}
