/*
 * The table is fixed in code; SetGameList fills the opened list from the server. The lookups
 * translate between scene name, game name and id by a linear scan of GAMES, where the first match
 * wins. A lookup that finds nothing gives string.Empty or 0 rather than throwing.
 */
using System.Collections.Generic;

/// <summary>
/// The lobby's table of games: id, game name as the servers know it and scene name, and which of
/// them the server's game list opens. The server sends the list as game names separated by commas.
/// </summary>
public class LobbyGameDef
{
	class GameDef
	{
		public int id;
		public string gameName;
		public string sceneName;

		public GameDef(int id, string gameName, string sceneName)
		{
			this.id = id;
			this.gameName = gameName;
			this.sceneName = sceneName;
		}
	}

	static readonly GameDef[] GAMES = new GameDef[]
	{
		new GameDef(3201, "IG_Obvodex", "Obvodex"),
		new GameDef(3202, "IG_MagicPlus", "MagicPlus"),
		new GameDef(3203, "IG_ThreeKingdoms", "ThreeKingdomsMainGame"),
		new GameDef(3205, "IG_SeasonsGreetings", "SeasonsGreetings"),
		new GameDef(3206, "IG_Dolphin", "Dolphin_MG"),
		new GameDef(3207, "IG_Aladdin", "Aladdin"),
		new GameDef(3209, "IG_FongShen", "FongShen"),
		new GameDef(3211, "IG_Pirate", "Pirate"),
		new GameDef(3802, "IG_Roulette", "Roulette"),
		new GameDef(3806, "IG_AnimalBand", "AnimalBand3D"),
		new GameDef(3807, "IG_Monkey3D", "Monkey3D"),
		new GameDef(3810, "IG_MonkeyStoryPlus", "MonkeyStoryPlus"),
	};

	/// <summary>
	/// Written by hand to match the twelve rows of GAMES; it is not computed from them.
	/// </summary>
	public const int GAME_NUM = 12;

	static readonly LobbyGameDef s_instance = new LobbyGameDef();

	List<string> m_openedGames = new List<string>();
	bool m_bInitGameList = false;

	public static LobbyGameDef Instance
	{
		get { return s_instance; }
	}

	public void SetGameList(string sGameList)
	{
		m_openedGames.Clear();
		// For "IG_Obvodex, IG_Pirate,," the split gives four pieces; the two blank ones are
		// dropped and the others are stored trimmed as IG_Obvodex and IG_Pirate. Duplicates are
		// kept, and sGameList must not be null.
		foreach (string sName in sGameList.Split(','))
		{
			if (sName.Trim().Length > 0)
			{
				m_openedGames.Add(sName.Trim());
			}
		}
		m_bInitGameList = true;
	}

	public void ResetGameList()
	{
		m_openedGames.Clear();
		m_bInitGameList = false;
	}

	public bool IsInitGameList()
	{
		return m_bInitGameList;
	}

	public bool IsGameOpenedBySceneName(string sSceneName)
	{
		// An unknown scene maps to string.Empty, which the list never holds because blanks are
		// skipped, so the answer is false.
		return m_openedGames.Contains(GetGameNameBySceneName(sSceneName));
	}

	public string GetSceneNameByGameName(string sGameName)
	{
		foreach (GameDef def in GAMES)
		{
			if (def.gameName == sGameName)
			{
				return def.sceneName;
			}
		}
		return string.Empty;
	}

	public string GetGameNameBySceneName(string sSceneName)
	{
		foreach (GameDef def in GAMES)
		{
			if (def.sceneName == sSceneName)
			{
				return def.gameName;
			}
		}
		return string.Empty;
	}

	public int GetGameIDByGameName(string sGameName)
	{
		foreach (GameDef def in GAMES)
		{
			if (def.gameName == sGameName)
			{
				return def.id;
			}
		}
		return 0;
	}

	public int GetGameIDBySceneName(string sSceneName)
	{
		// "Dolphin_MG" gives IG_Dolphin and then 3206; an unknown scene falls through to 0.
		return GetGameIDByGameName(GetGameNameBySceneName(sSceneName));
	}
}
