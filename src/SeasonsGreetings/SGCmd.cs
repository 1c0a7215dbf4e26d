/*
 * Defines the payloads carried inside Command objects. Each class derives from
 * AutoFieldStrSeriable and is written into a Command with Serialize and read back with
 * Unserialize, as SGCmdSender does. Req classes travel from client to server and Ack classes come
 * back, named after the Protocol ids they ride on. The general structures at the end are nested
 * inside the others, chiefly the join reply, which carries theme, settings and recovery data.
 * Every list field starts as an empty list, so a fresh instance has each collection ready to fill.
 */
using System.Collections.Generic;
using Bralefen.Common;

namespace SeasonsGreetings
{
	#region authentication protocol
	/// <summary>
	/// SGCmdSender's local mode seeds its Xmas bonus item list from
	/// m_recoverData.m_recoverBonusXmas.m_bonusXmasPanelList whenever that list is empty.
	/// </summary>
	public class CMD_JoinLobbyComplete : AutoFieldStrSeriable
	{
		public CMD_ThemeInfo			m_themeInfo = new CMD_ThemeInfo();
		public CMD_GameSetting			m_gameSetting = new CMD_GameSetting();
		public CMD_RecoverData			m_recoverData = new CMD_RecoverData();
		public int						m_jp1BoardValue;	// cur jp1 in game process
		public int						m_jp2BoardValue;	// cur jp2 in game process
		public int						m_jp3BoardValue;	// cur jp3 in game process
	}
	#endregion authentication protocol

	#region main protocol
	/// <summary>
	/// In local mode, m_lineBet is read back from this request and kept for the whole round, and
	/// each bonus stake is that line bet times Local.LINE_COUNT. The ushort type limits it to
	/// 0–65535 per line.
	/// </summary>
	public class CMD_MainSpinReq : AutoFieldStrSeriable
	{
		public byte		        	m_selectLine;
		public ushort		            m_lineBet;			// real bet per line
	}

	/// <summary>
	/// The first fever spin in local mode is built from m_mainReelFace and m_feverSymbol of the
	/// stored copy of this reply. m_feverSymbol is an sbyte here, holding -128 to 127.
	/// </summary>
	public class CMD_MainSpinAck : AutoFieldStrSeriable
	{
		public int			            m_chargeResult;
		public int			            m_prizeType;
		public int			            m_totalWin;
		public List<CMD_LineInfo>	    m_lineInfo = new List<CMD_LineInfo>();
		public List<byte>			    m_mainReelFace = new List<byte>();
		public int                     m_jp1Value;
		public int                     m_jp2Value;
		public int                     m_jp3Value;
		public sbyte                   m_feverSymbol;
		public int                     m_freeSpinTimes;
	}
	#endregion main protocol

	#region double protocol
	public class CMD_DoubleStartInfoAck : AutoFieldStrSeriable
	{
		public List<sbyte>				m_upCard = new List<sbyte>();
	}

	public class CMD_DoubleSpinReq : AutoFieldStrSeriable
	{
		public byte					m_selectIndex;
		public bool					m_beGuessBig;
	}

	public class CMD_DoubleSpinAck : AutoFieldStrSeriable
	{
		public int						m_doubleSpinResult;
		public byte					m_cardNo;
		public int						m_totalWin;
	}
	#endregion double protocol

	#region free protocol
	/// <summary>
	/// Free-spin reel faces are sbyte lists, whereas the main spin's face list holds bytes.
	/// </summary>
	public class CMD_FreeSpinAck : AutoFieldStrSeriable
	{
		public int						m_prizeType;
		public List<sbyte>				m_freeReelFace = new List<sbyte>();
		public byte					m_extraFreeTimes;
		public int						m_totalWin;
		public List<CMD_LineInfo>		m_lineInfo = new List<CMD_LineInfo>();
		public int						m_remainderFreeCounts;
	}
	#endregion free protocol

	#region fever protocol
	/// <summary>
	/// Local mode builds each fever spin after the first from m_feverReelFace of the previous reply
	/// of this type.
	/// </summary>
	public class CMD_FeverSpinAck : AutoFieldStrSeriable
	{
		public List<sbyte>				m_feverReelFace = new List<sbyte>();
		public List<byte>				m_lastHitNum = new List<byte>();
		public bool					m_beEnd;
		public int						m_totalWin;
		public List<CMD_LineInfo>		m_lineInfo = new List<CMD_LineInfo>();
	}
	#endregion fever protocol

	#region bonus XMAS protocol
	public class CMD_BonusXmasOddsAck : AutoFieldStrSeriable
	{
		public int						m_extraOdds;
		public List<int>				m_bonusXmasPanelList = new List<int>();
	}

	public class CMD_BonusXmasTimeAck : AutoFieldStrSeriable
	{
		public int						m_spinTimes;
	}

	/// <summary>
	/// Local mode draws m_hitItemIndex as the random draw times the panel list's count, truncated;
	/// with 12 items and a draw of 0.5 it is 6.
	/// </summary>
	public class CMD_BonusXmasSpinAck : AutoFieldStrSeriable
	{
		public int						m_item;
		public int						m_itemWin;
		public int						m_totalWin;
		public int						m_hitItemIndex;
		public List<int>				m_bonusXmasPanelList = new List<int>();
	}
	#endregion bonus XMAS protocol

	#region bonus KITCHEN protocol
	/// <summary>
	/// m_selectIndex is passed unchanged to the local kitchen reply builder, together with the turn
	/// counter.
	/// </summary>
	public class CMD_BonusKitchenSpinReq : AutoFieldStrSeriable
	{
		public byte					m_selectIndex;
	}

	public class CMD_BonusKitchenSpinAck : AutoFieldStrSeriable
	{
		public int						m_resultItem;
		public List<int>				m_resultItemList = new List<int>();
		public bool					m_beEnd;
		public int						m_itemWin;
		public int						m_totalWin;
	}
	#endregion bonus KITCHEN protocol

	#region bonus LION protocol
	public class CMD_BonusLionStartInfoAck : AutoFieldStrSeriable
	{
		public List<uint>				m_itemPositions = new List<uint>();
	}

	/// <summary>
	/// Local mode keeps a queue of these replies and takes the first entry's m_itemWin as the win
	/// the next lion settle pays.
	/// </summary>
	public class CMD_BonusLionSpinAck : AutoFieldStrSeriable
	{
		public byte					m_moveSteps;
		public bool					m_beTransfer;
		public byte					m_finalPosition;
		public int						m_getItem;
		public int						m_itemWin;
		public int						m_totalWin;
		public List<int>				m_itemList = new List<int>();
	}
	#endregion bonus LION protocol

	#region telecharge tool protocol
	/// <summary>
	/// Local mode stores m_cheatType as the cheat key for the next main spin only, and sends no
	/// reply.
	/// </summary>
	public class CMD_DebugCheatReq : AutoFieldStrSeriable
	{
		public int						m_cheatType;
	}

	public class CMD_DebugClientLog : AutoFieldStrSeriable
	{
		public string					m_clientLog = string.Empty;
	}
	#endregion telecharge tool protocol

	#region general structure
	public class CMD_ThemeInfo : AutoFieldStrSeriable
	{
		public ushort					m_ratio;
		public List<ushort>			m_betLevel = new List<ushort>();
		public int						m_maxGate;
		public int						m_minGate;
		public int						m_doubleMaxGate;
		public List<CMD_PrizeLevel>	m_jp1Level = new List<CMD_PrizeLevel>();
		public List<CMD_PrizeLevel>	m_jp2Level = new List<CMD_PrizeLevel>();
		public List<CMD_PrizeLevel>	m_jp3Level = new List<CMD_PrizeLevel>();
	}

	public class CMD_GameSetting : AutoFieldStrSeriable
	{
		public List<ushort>			m_odds1Line = new List<ushort>();
		public List<ushort>			m_odds2Line = new List<ushort>();
		public List<ushort>			m_odds3Line = new List<ushort>();
		public List<ushort>			m_odds4Line = new List<ushort>();
		public List<ushort>			m_odds5Line = new List<ushort>();
		public List<ushort>			m_odds6Line = new List<ushort>();
		public List<ushort>			m_odds7Line = new List<ushort>();
		public List<ushort>			m_doubleOdds = new List<ushort>();
		public List<ushort>			m_allSamePrizeOdds = new List<ushort>();
		public List<ushort>			m_bonusXmasOdds = new List<ushort>();
		public List<ushort>			m_bonusKitchenOdds = new List<ushort>();
		public List<ushort>			m_bonusLionOdds = new List<ushort>();
	}
	
	/// <summary>
	/// Recovery snapshot of the round in progress, nesting one block per bonus. Its m_feverSymbol
	/// is a byte holding 0–255, while the spin reply's sbyte field holds -128 to 127.
	/// </summary>
	public class CMD_RecoverData : AutoFieldStrSeriable
	{
		public List<byte>				m_mainReelFace = new List<byte>();
		public int						m_curTotalWin;
		public int						m_curLineBet;			// real bet per line
		public int						m_recoverState;
		public ushort					m_remainderFreeTimes;
		public List<sbyte>				m_freeReelFace = new List<sbyte>();
		public List<sbyte>				m_feverReelFace = new List<sbyte>();
		public List<byte>				m_lastHitNum = new List<byte>();
		public byte					m_feverSymbol;
		public CMD_RecoverBonusXmas	m_recoverBonusXmas = new CMD_RecoverBonusXmas();
		public CMD_RecoverBonusLion	m_recoverBonusLion = new CMD_RecoverBonusLion();
		public CMD_RecoverBonusKitchen	m_recoverBonusKitchen = new CMD_RecoverBonusKitchen();
	}

	public class CMD_RecoverBonusXmas : AutoFieldStrSeriable
	{
		public int						m_bonusXmasState;
		public byte					m_bonusXmasExtraOdds;
		public byte					m_bonusXmasRemainderTimes;
		public int						m_bonusXmasItem;
		public int						m_bonusXmasItemWin;
		public int						m_bonusXmasHitItemIndex;
		public List<int>				m_bonusXmasPanelList = new List<int>();
	}

	public class CMD_RecoverBonusLion : AutoFieldStrSeriable
	{
		public byte					m_bonusLionMoveStep;
		public byte					m_bonusLionPosition;
		public byte					m_bonusLionExtraOdds;
		public List<uint>				m_bonusLionItemPosition = new List<uint>();
	}
	
	public class CMD_RecoverBonusKitchen : AutoFieldStrSeriable
	{
		public int						m_bonusKitchenItemWin;
		public List<int>				m_bonusKitchenItem = new List<int>();
	}

	/// <summary>
	/// One jackpot level entry; CMD_ThemeInfo holds a list of these for each of the three jackpots.
	/// </summary>
	public class CMD_PrizeLevel : AutoFieldStrSeriable
	{
		public ushort					m_bet;
		public ushort					m_percent;
	}

	/// <summary>
	/// Describes one winning line; main, free and fever spin replies each carry a list of these.
	/// </summary>
	public class CMD_LineInfo : AutoFieldStrSeriable
	{
		public byte					m_lineNo;
		public int						m_lineWin;
		public byte					m_lineLen;
	}
	#endregion general structure
}
