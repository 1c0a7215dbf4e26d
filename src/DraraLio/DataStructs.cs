/*
 * Declares the message payloads exchanged with the game server: one class per command, plus shared
 * sub-structures. All of them derive from AutoFieldStrSeriable. Most collection and nested fields
 * start as empty objects, so they aren't null on a fresh instance before anything fills them.
 */
using System.Collections.Generic;

namespace DraraLio
{
  // MAG_G2U_JOIN_ROOM_ACK
  public class Cmd_JoinRoomAck : AutoFieldStrSeriable
  {
    public bool m_beSuccess;
  }

  public class ST_ThemeSetting : AutoFieldStrSeriable
  {
    public List<int> m_pjpBetLevel = new List<int>();
    public int m_maxLineBet;
    public int m_moneyRatio;
    public int m_minBetForJP;
    public int m_maxGate;
    public List<int> m_pjpPercent = new List<int>();
    public List<int> m_jp1BetLevel = new List<int>();
    public List<int> m_jp1Percent = new List<int>();
    public List<int> m_jp2BetLevel = new List<int>();
    public List<int> m_jp2Percent = new List<int>();
    public int m_maxDoubleUp;
  }

  public class ST_JPMoney : AutoFieldStrSeriable
  {
    public List<int> m_pjp = new List<int>();
    public List<int> m_jp1 =  new List<int>();
    public List<int> m_jp2 = new List<int>();
  }

  //  MAG_G2U_JOIN_LOBBY_COMPLETE
  public class Cmd_JoinedLobbyComplete : AutoFieldStrSeriable
  {
    public int m_result;
    public int m_playState;
    // playState: MAIN, FREE, 
    public List<int> m_recoverBet = new List<int>();
    public int m_recoverWin;

    public List<int> m_mainFace = new List<int>();
    public List<int> m_freeFace = new List<int>();
    public int m_freeTotalCounts;
    public int m_freeRemainedCounts;

    public int m_bonus2Symbol;
    public int m_bonus2Rounds;
    public int m_bonusWin;

    public int m_playerPoints;
    public int m_playerCentMoney;

    /// <summary>
    /// Nested settings and jackpot objects are created up front like the lists, so they exist on a
    /// fresh instance.
    /// </summary>
    public ST_ThemeSetting m_themeSetting = new ST_ThemeSetting();
    public List<bool> m_bonus3SwordPosition = new List<bool>();
    public ST_JPMoney m_jpMoney = new ST_JPMoney();
  }

  // MAG_U2G_BET_LEVEL_ACK
  public class Cmd_MainBetLevel : AutoFieldStrSeriable
  {
    public List<int> m_betLevel = new List<int> (); //συνολικο bet
  }

  // MAG_U2G_MAIN_SPIN_REQ
  public class Cmd_MainSpinReq : AutoFieldStrSeriable
  {
    public int m_totalBet;
    public int m_lines;
  }

  // MAG_G2U_MAIN_SPIN_ACK
  public class Cmd_MainSpinAck : AutoFieldStrSeriable
  {
    public int m_result;
    public int m_win;
    public List<int> m_reelBetPos = new List<int> ();
    public List<ST_WinLine> m_winLineLeft = new List<ST_WinLine> ();
    public List<ST_WinLine> m_winLineRight = new List<ST_WinLine> ();

    public ST_JPMoney m_jpMoneyCent = new ST_JPMoney ();
    public int m_jpWinCent;

    /// <summary>
    /// These counts are unsigned, unlike the signed result and win.
    /// </summary>
    public uint m_freeGameTimes;
    public uint m_bonusGameTimes;
    public List<int> m_resultSymbols = new List<int>();

    public int m_pjpPercent;
  }

  public class ST_WinLine : AutoFieldStrSeriable
  {
    public int m_index;
    public int m_odds;
    public List<int> m_slotIds = new List<int>();
  }

  // MAG_G2U_MAIN_SETTLE_ACK
  public class Cmd_MainSettleAck : AutoFieldStrSeriable
  {
    public int m_userCentMoney;
    public int m_userCredit;
  }
 
  // MAG_G2U_FREEGAME_SPIN_ACK
  public class Cmd_FreeSpinAck : AutoFieldStrSeriable
  {
    public int m_result;
    public int m_win;
    /// <summary>
    /// Symbols and reel positions are uint here but int in Cmd_MainSpinAck, so code that handles
    /// both must convert.
    /// </summary>
    public List<uint> m_resultSymbols;
    public List<uint> m_reelBetPos;
    public List<ST_WinLine> m_winLineLeft;
    public List<ST_WinLine> m_winLineRight;

    public uint m_freeGameRemainedTimes;
    public uint m_freePlusTimes;

    /// <summary>
    /// This class builds its lists in the constructor rather than in field initialisers. The effect
    /// is the same: each field starts as an empty list.
    /// </summary>
    public Cmd_FreeSpinAck ()
    {
      m_resultSymbols = new List<uint> ();
      m_reelBetPos = new List<uint> ();

      m_winLineLeft = new List<ST_WinLine> ();
      m_winLineRight = new List<ST_WinLine> ();
    }
  }
  
  // MAG_G2U_BONUS1_START_ACK
  public class Cmd_Bonus1StartAck : AutoFieldStrSeriable
  {
    public int m_result;
  }

  // MAG_G2U_BONUS1_SPIN_ACK
  public class Cmd_Bonus1SpinAck : AutoFieldStrSeriable
  {
    public int m_result;
    /// <summary>
    /// B1BalloonCtl casts this to int and passes it to the odds table's FlashOdds.
    /// </summary>
    public  uint m_type; 
    public int m_win;
    public bool m_beStop;
  }

  // MAG_G2U_BONUS2_START_ACK
  public class Cmd_Bonus2StartAck : AutoFieldStrSeriable
  {
    public int m_result;
  }

  // MAG_G2U_BONUS2_SPIN_ACK
  public class Cmd_Bonus2SpinAck : AutoFieldStrSeriable
  {
    public int m_result;
    /// <summary>
    /// Starts at -1, so an unset value can be told apart from a type of 0.
    /// </summary>
    public int m_type = -1;
    public int m_win;
    public bool m_beStop;
  }

  // MAG_G2U_BONUS3_START_ACK
  public class Cmd_Bonus3StartAck : AutoFieldStrSeriable
  {
    public int m_result;
  }

  // MAG_U2G_BONUS3_DART_REQ
  public class Cmd_Bonus3DartReq : AutoFieldStrSeriable
  {
    public int m_hitIndex;
  }
 

  // MAG_G2U_BONUS3_DART_ACK
  public class Cmd_Bonus3DartAck : AutoFieldStrSeriable
  {
    public int m_result;
    public int m_win;
    public bool m_beStop;
  }

  public class ST_OddsList : AutoFieldStrSeriable
  {
    public List<int> m_odds = new List<int>();

    public ST_OddsList ()
    {}

    /// <summary>
    /// Copies every element of src into m_odds; a null src throws.
    /// </summary>
    public ST_OddsList (int[] src)
    {
      m_odds.AddRange (src);
    }
  }

  // MAG_G2U_ODDS_LIST_ACK
  public class Cmd_OddsListAck : AutoFieldStrSeriable
  {
    public List<ST_OddsList> m_mainOdds = new List<ST_OddsList> ();

    /// <summary>
    /// B1BalloonCtl indexes this list by prize id and multiplies the entry by the total bet to get
    /// the shown win.
    /// </summary>
    public List<int> m_bonus1Odds = new List<int> ();
    public List<int> m_bonus2Odds = new List<int> ();
    public List<int> m_bonus3Odds = new List<int> ();
  }
 
  // MAG_G2U_BROADCAST_3JP
  public class Cmd_BroadcastJP : AutoFieldStrSeriable
  {
    /// <summary>
    /// Unlike the other jackpot fields, this one is not initialised, so it is null until assigned.
    /// </summary>
    public ST_JPMoney m_jpMoney;
  }

  //MAG_U2G_CHEAT_MAINGAME_REQ　=＞　ST_CheatReq
  public class ST_CheatReq : AutoFieldStrSeriable
  {
    public int m_cheatType;
  }

}
