using UnityEngine;
using System.Collections.Generic;
using igaming;
using We5CsvReader;
using Bralefen.Common;
using lannelio;

/// <summary>
/// 為了給 fuckgame 的js內連測試用, 在此要模擬server轉換端來進行這些動作
/// 用 any cpu
/// The local game server of local mode: it keeps the player's balance, answers the join, runs the
/// rounds (betting, stop betting, drawing, resulting), checks and takes the bets the client sends,
/// draws the ring's colours, the odds and the result, and pays the bets from the round's odds, in
/// the field order AnimalBand3D_Join_Recv reads.
/// </summary>
public class AnimalBand3D_LocalSever
{
    private iG_cmdSender m_cmdSender;

    /// <summary>
    /// The sender is grabbed only while the static instance is still null, which is during the
    /// static field's own construction.
    /// </summary>
    public AnimalBand3D_LocalSever()
    {
        if (m_Instance == null)
        {
            m_cmdSender = iG_cmdSender.Instance;
        }
    }

    #region SINGLETON
    // 缺點：競態
    private static AnimalBand3D_LocalSever m_Instance = new AnimalBand3D_LocalSever();
    public static AnimalBand3D_LocalSever Instance
    {
        get { return m_Instance; }
    }
    
    #endregion

    #region 本地設定
    /// <summary>
    /// The local balance in cents: 10000 credits at the money ratio of 100.
    /// </summary>
    private const int DEF_LOCAL_MONEY = 1000000;
    private const int DEF_MONEY_RATIO = 100;
    private const int DEF_BET_TIME = 20;
    private const int DEF_RING = 24;
    private const int DEF_HISTORY = 10;

    /// <summary>
    /// Main odds sets, one drawn per round, in the order of the bet spots: per colour (red, green,
    /// yellow) the squirrel, penguin, zebra and lion.
    /// </summary>
    private static readonly short[][] DEF_MAIN_ODDS = {
        new short[] { 8, 14, 23, 46,  7, 12, 20, 40,  6, 10, 17, 35 },
        new short[] { 7, 13, 20, 40,  8, 15, 25, 45,  5,  9, 15, 30 },
        new short[] { 6, 11, 18, 36,  7, 13, 21, 42,  8, 14, 24, 48 },
    };
    // 紅心, 黑桃, 鬼牌
    private static readonly short[] DEF_POKER_ODDS = { 2, 2, 20 };
    // 幸運轉輪各級的加賠
    private static readonly int[] DEF_BONUS_ODDS = { 1, 2, 5, 10, 20, 50 };
    // The LevelUps (the last kind) in turn, as AnimalBand3D_BonusGame totals them
    private static readonly int[] DEF_LEVEL_UP_ODDS = { 50, 100, 150, 200, 300 };
    #endregion

    private iG08_ThemeInfo m_theme;
    private int m_iMoney = DEF_LOCAL_MONEY;
    private uint m_uiRoundNo = 20160001;
    private bool m_bBetOpen = false;
    private bool m_bSendBetAck = false;
    private bool m_bDrawAcked = true;
    private bool m_bResultAcked = true;
    private sbyte m_cheatKey = -1;
    private iG08_BetInfo m_betInfo = new iG08_BetInfo();
    private int m_iTotalBet = 0;
    private List<sbyte> m_vecColor = new List<sbyte>();
    private List<short> m_vecMainOdds = new List<short>();
    private List<short> m_vecPokerOdds = new List<short>();
    private iG08_PrizeInfo m_prize = new iG08_PrizeInfo();
    private iG08_HistoryItem m_lastItem = new iG08_HistoryItem();
    private List<iG08_HistoryItem> m_vecHistory = new List<iG08_HistoryItem>();
    private AnimalBand3D_LocalUserClient m_user;

    /// <summary>
    /// The player's balance in cents, as the local user client reports it.
    /// </summary>
    public int money
    {
        get { return m_iMoney; }
    }

    #region Server->Client cmd
    /// <summary>
    /// Opens a session: a fresh balance given to the game client as its user's money, the
    /// rounds before this one, and the lobby-complete message with the theme; the join request
    /// that answers it gets the room.
    /// </summary>
    public void JoinLocalServer()
    {
        m_iMoney = DEF_LOCAL_MONEY;
        m_bBetOpen = false;
        m_bDrawAcked = true;
        m_bResultAcked = true;
        m_cheatKey = -1;
        m_betInfo = new iG08_BetInfo();
        m_iTotalBet = 0;
        m_user = new AnimalBand3D_LocalUserClient();
        AnimalBand.AnimalBandClient.Instance.OnInit(m_user, "IG_AnimalBand");

        // The rounds already played: the join's history holds the older ones, the first betting
        // brings the latest.
        _newRoundTable();
        m_vecHistory = new List<iG08_HistoryItem>();
        for (int i = 0; i < DEF_HISTORY; i++)
        {
            m_vecHistory.Add(_makeHistory(_drawPrize()));
        }
        m_prize = _drawPrize();
        m_lastItem = _makeHistory(m_prize);

        // Amounts travel in tenths of a credit.
        m_theme = new iG08_ThemeInfo();
        m_theme.m_iBetTime = DEF_BET_TIME;
        m_theme.m_iMinGate = 10;
        m_theme.m_iMaxGate = 100000000;
        m_theme.m_iMinBet = 10;
        m_theme.m_iMaxBet = 100000;
        m_theme.m_iMainMinBet = 10;
        m_theme.m_iMainMaxBet = 5000;
        m_theme.m_iPokerMinBet = 10;
        m_theme.m_iPokerMaxBet = 5000;
        m_theme.m_iJokerMinBet = 10;
        m_theme.m_iJokerMaxBet = 1000;
        m_theme.m_iMoneyRatio = DEF_MONEY_RATIO;
        m_theme.m_iIdleRound = 10;

        Command cmd = new Command(AnimalBandProtocol.ANIMAL_G2U_JOIN_LOBBY_COMPLETE);
        cmd.WriteInt32((int)CEnumType.EM_PLAYER_ENTERGAME_ERROR.ERR_NO_ERR);
        cmd.WriteObject(m_theme);
        _showLog("ANIMAL_G2U_JOIN_LOBBY_COMPLETE");
        m_cmdSender.SendToClientCommand(cmd);

        // The balance reaches the top bar the way the user client reports money added.
        AnimalBand.AnimalBandClient.Instance.OnMoneyAdded(m_iMoney, m_iMoney);
    }

    private void _Send_JoinRoomAck(Command req)
    {
        req.ReadInt32(); // client version
        Command cmd = new Command(AnimalBandProtocol.ANIMAL_G2U_JOIN_ROOM_ACK);
        cmd.WriteInt8((sbyte)CEnumType.EM_PLAYER_JOINROOM_ERROR.ERR_NO_ERR);
        cmd.WriteUint32(m_uiRoundNo);
        cmd.WriteUint32(1);     // room
        cmd.WriteUint32(1);     // machine
        cmd.WriteInt8(m_prize.m_arrowIndex);
        cmd.WriteInt8(m_prize.m_animalPosOffset);
        cmd.WriteInt8(m_prize.m_pokerCard);
        cmd.WriteVector(m_vecColor);
        cmd.WriteVector(m_vecHistory);
        cmd.WriteVector(m_vecMainOdds);
        cmd.WriteVector(m_vecPokerOdds);
        _showLog("ANIMAL_G2U_JOIN_ROOM_ACK");
        m_cmdSender.SendToClientCommand(cmd);

        iG_AfterCall.Instance.call(1f, _Send_GameBetting);
    }

    /// <summary>
    /// A new round: the last round's result goes into the history, the ring's colours and the
    /// odds of this round are drawn, and bets are open until stop-betting, bet time plus one
    /// second later.
    /// </summary>
    private void _Send_GameBetting(object obj = null)
    {
        ++m_uiRoundNo;
        _newRoundTable();
        m_bBetOpen = true;
        m_bSendBetAck = false;
        m_betInfo = new iG08_BetInfo();
        m_iTotalBet = 0;

        Command cmd = new Command(AnimalBandProtocol.ANIMAL_G2U_GAME_BETTING);
        cmd.WriteUint32(m_uiRoundNo);
        cmd.WriteObject(m_lastItem);
        cmd.WriteVector(m_vecColor);
        cmd.WriteVector(m_vecMainOdds);
        cmd.WriteVector(m_vecPokerOdds);
        cmd.WriteInt32(Random.Range(0, 65536));
        _showLog("ANIMAL_G2U_GAME_BETTING");
        m_cmdSender.SendToClientCommand(cmd);

        iG_AfterCall.Instance.call(m_theme.m_iBetTime + 1, _Send_GameStopBetting, m_uiRoundNo);
    }

    private void _Send_GameStopBetting(object round)
    {
        Command cmd = new Command(AnimalBandProtocol.ANIMAL_G2U_GAME_STOP_BETTING);
        cmd.WriteUint32((uint)round);
        _showLog("ANIMAL_G2U_GAME_STOP_BETTING");
        m_cmdSender.SendToClientCommand(cmd);

        iG_AfterCall.Instance.call(1f, _Send_GameDrawing, round);
    }

    /// <summary>
    /// Betting closes; a client that never sent a bet gets its (empty) ack first, then the drawn
    /// result. The result follows the client's drawing ack, sent when its show has ended.
    /// </summary>
    private void _Send_GameDrawing(object round)
    {
        if (!m_bSendBetAck)
        {
            m_cmdSender.SendToClientCommand(_makeBetAck(CEnumType.EM_BET_ANIMAL_ERROR.ERR_NO_ERR, 1));
        }
        m_bBetOpen = false;

        m_prize = _drawPrize();
        m_cheatKey = -1;
        m_lastItem = _makeHistory(m_prize);
        m_vecHistory.Insert(0, m_lastItem);
        m_vecHistory.RemoveAt(m_vecHistory.Count - 1);

        Command cmd = new Command(AnimalBandProtocol.ANIMAL_G2U_GAME_DRAWING);
        cmd.WriteUint32((uint)round);
        cmd.WriteObject(m_prize);
        _showLog("ANIMAL_G2U_GAME_DRAWING");
        m_bDrawAcked = false;
        m_cmdSender.SendToClientCommand(cmd);
    }

    /// <summary>
    /// Pays the round: the win (in tenths) goes to the balance and to the client; the next round
    /// opens a second after the client's resulting ack.
    /// </summary>
    private void _Send_GameResulting()
    {
        m_bDrawAcked = true;
        int iWin = _getWin(m_prize, m_betInfo);
        m_iMoney += _tenthToCent(iWin);
        m_betInfo = new iG08_BetInfo();
        m_iTotalBet = 0;

        Command cmd = new Command(AnimalBandProtocol.ANIMAL_G2U_GAME_RESULTING);
        cmd.WriteUint32(m_uiRoundNo);
        cmd.WriteInt32(iWin);
        _showLog("ANIMAL_G2U_GAME_RESULTING");
        m_bResultAcked = false;
        m_cmdSender.SendToClientCommand(cmd);
    }
    #endregion

    #region Client->Server cmd
    /// <summary>
    /// Answers the client's commands: the join with the room, a bet with its ack, the drawing
    /// and resulting acks with the next step of the round, a cheat key with the next draw's prize.
    /// </summary>
    public void OnRecvClientCommand(Command cmd)
    {
        uint uiType = cmd.type;
        switch (uiType)
        {
            case (uint)CEnumType.MT.ANIMAL_U2G_JOIN_ROOM_REQ:
                _showLog("ANIMAL_U2G_JOIN_ROOM_REQ", false);
                _Send_JoinRoomAck(cmd);
                break;
            case (uint)CEnumType.MT.ANIMAL_U2G_BET_REQ:
                _showLog("ANIMAL_U2G_BET_REQ", false);
                m_cmdSender.SendToClientCommand(_Send_BetAck(cmd));
                break;
            case (uint)CEnumType.MT.ANIMAL_U2G_GAME_DRAWING_ACK:
                _showLog("ANIMAL_U2G_GAME_DRAWING_ACK", false);
                if (cmd.ReadUint32() == m_uiRoundNo && !m_bDrawAcked)
                {
                    _Send_GameResulting();
                }
                break;
            case (uint)CEnumType.MT.ANIMAL_U2G_GAME_RESULTING_ACK:
                _showLog("ANIMAL_U2G_GAME_RESULTING_ACK", false);
                if (cmd.ReadUint32() == m_uiRoundNo && !m_bResultAcked)
                {
                    m_bResultAcked = true;
                    iG_AfterCall.Instance.call(1f, _Send_GameBetting);
                }
                break;
            case (uint)CEnumType.MT.ANIMAL_U2G_CHEAT_REQ:
                _showLog("ANIMAL_U2G_CHEAT_REQ", false);
                m_cheatKey = cmd.ReadInt8();
                break;
            default:
                break;
        }
    }
    #endregion

    #region 押注
    /// <summary>
    /// Reads the bet (round, bet lists in tenths, total, bet state). A bet of this round while
    /// betting is open replaces the round's earlier one: the earlier one goes back to the balance,
    /// the new one is checked against the table's limits and the balance and taken. A refused bet
    /// may be placed again; after stop-betting nothing is taken.
    /// </summary>
    private Command _Send_BetAck(Command cmd)
    {
        uint uiRound = cmd.ReadUint32();
        iG08_BetInfo bet = cmd.ReadObject<iG08_BetInfo>();
        int iTotal = cmd.ReadInt32();
        sbyte cBetState = cmd.ReadInt8();

        if (!m_bBetOpen || uiRound != m_uiRoundNo)
        {
            return _makeBetAck(CEnumType.EM_BET_ANIMAL_ERROR.ERR_GAME_STATUS_STOPED, cBetState);
        }

        m_iMoney += _tenthToCent(m_iTotalBet);
        m_betInfo = new iG08_BetInfo();
        m_iTotalBet = 0;

        if (!_chkBet(bet, iTotal))
        {
            return _makeBetAck(CEnumType.EM_BET_ANIMAL_ERROR.ERR_INCORRECT_BETTING_INFOS, cBetState);
        }
        m_iMoney -= _tenthToCent(iTotal);
        m_betInfo = bet;
        m_iTotalBet = iTotal;
        return _makeBetAck(CEnumType.EM_BET_ANIMAL_ERROR.ERR_NO_ERR, cBetState);
    }

    private bool _chkBet(iG08_BetInfo bet, int iTotal)
    {
        if (bet.m_mainBetList.Count != 12 || bet.m_pokerBetList.Count != 3)
            return false;
        int iSum = 0;
        for (int i = 0; i < 15; i++)
        {
            int iBet = i < 12 ? bet.m_mainBetList[i] : bet.m_pokerBetList[i - 12];
            int iMin = i < 12 ? m_theme.m_iMainMinBet : (i < 14 ? m_theme.m_iPokerMinBet : m_theme.m_iJokerMinBet);
            int iMax = i < 12 ? m_theme.m_iMainMaxBet : (i < 14 ? m_theme.m_iPokerMaxBet : m_theme.m_iJokerMaxBet);
            if (iBet < 0 || (iBet > 0 && (iBet < iMin || iBet > iMax)))
                return false;
            iSum += iBet;
        }
        if (iSum != iTotal)
            return false;
        if (iTotal > 0 && (iTotal < m_theme.m_iMinBet || iTotal > m_theme.m_iMaxBet))
            return false;
        return _tenthToCent(iTotal) <= m_iMoney;
    }

    private Command _makeBetAck(CEnumType.EM_BET_ANIMAL_ERROR err, sbyte cBetState)
    {
        Command cmd = new Command(AnimalBandProtocol.ANIMAL_G2U_BET_ACK);
        cmd.WriteUint32(m_uiRoundNo);
        cmd.WriteUint8((byte)err);
        cmd.WriteObject(m_betInfo);
        cmd.WriteInt32(m_iTotalBet);
        cmd.WriteInt8(cBetState);
        m_bSendBetAck = true;
        _showLog("ANIMAL_G2U_BET_ACK");
        return cmd;
    }
    #endregion

    #region 開獎
    private void _newRoundTable()
    {
        m_vecColor = new List<sbyte>();
        for (int i = 0; i < DEF_RING; i++)
        {
            m_vecColor.Add((sbyte)Random.Range(1, 4));
        }
        m_vecMainOdds = new List<short>(DEF_MAIN_ODDS[Random.Range(0, DEF_MAIN_ODDS.Length)]);
        m_vecPokerOdds = new List<short>(DEF_POKER_ODDS);
    }

    /// <summary>
    /// The animal under the pointer: the ring of AnimalStageControl.WheelAniTable turned by the
    /// offset, read at the arrow (its animals counted from 0, the protocol's from 1); the colour
    /// is the round's light at the arrow.
    /// </summary>
    private sbyte _animalAt(int arrowIndex, int offset)
    {
        return (sbyte)((int)AnimalStageControl.WheelAniTable[(offset - arrowIndex + DEF_RING) % DEF_RING] + 1);
    }

    /// <summary>
    /// The main spot of an animal and a colour: per colour four spots, the lion last.
    /// </summary>
    private static int _spot(int animal, int color)
    {
        return (color - 1) * 4 + (4 - animal);
    }

    /// <summary>
    /// Draws the round's result: the pointer and the ring, the poker card, and the prize kind
    /// (mostly a normal prize; a colour, animal, free-light, odds or lucky-wheel prize now and
    /// then; a cheat key picks it).
    /// </summary>
    private iG08_PrizeInfo _drawPrize()
    {
        iG08_PrizeInfo prize = new iG08_PrizeInfo();
        prize.m_arrowIndex = (sbyte)Random.Range(0, DEF_RING);
        prize.m_animalPosOffset = (sbyte)Random.Range(0, DEF_RING);
        prize.m_resultAnimal = _animalAt(prize.m_arrowIndex, prize.m_animalPosOffset);
        prize.m_resultColor = m_vecColor[prize.m_arrowIndex];
        prize.m_resultOdds = m_vecMainOdds[_spot(prize.m_resultAnimal, prize.m_resultColor)];

        int iPoker = Random.Range(0, 100);
        prize.m_pokerPrize = (sbyte)(iPoker < 47 ? AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_RED :
            iPoker < 94 ? AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_BLACK :
            iPoker < 99 ? AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_JOKER : AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_ALLWIN);
        if (m_cheatKey == 9)
        {
            prize.m_pokerPrize = (sbyte)AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_ALLWIN;
        }
        prize.m_pokerCard = (sbyte)(prize.m_pokerPrize <= (sbyte)AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_BLACK ? Random.Range(1, 14) : 0);

        int iKind = Random.Range(0, 100);
        AnimalBandProtocol.MAIN_PRIZE type = iKind < 88 ? AnimalBandProtocol.MAIN_PRIZE.PRIZE_NORMAL :
            iKind < 91 ? AnimalBandProtocol.MAIN_PRIZE.PRIZE_COLOR :
            iKind < 94 ? AnimalBandProtocol.MAIN_PRIZE.PRIZE_ANIMAL :
            iKind < 97 ? AnimalBandProtocol.MAIN_PRIZE.PRIZE_FREE_RUN :
            iKind < 99 ? AnimalBandProtocol.MAIN_PRIZE.PRIZE_EXTRA_ODDS : AnimalBandProtocol.MAIN_PRIZE.PRIZE_BONUS;
        switch (m_cheatKey)
        {
            case 1: type = AnimalBandProtocol.MAIN_PRIZE.PRIZE_NORMAL; break;
            case 2: type = AnimalBandProtocol.MAIN_PRIZE.PRIZE_COLOR; break;
            case 3: type = AnimalBandProtocol.MAIN_PRIZE.PRIZE_ANIMAL; break;
            case 4: case 8: type = AnimalBandProtocol.MAIN_PRIZE.PRIZE_FREE_RUN; break;
            case 5: type = AnimalBandProtocol.MAIN_PRIZE.PRIZE_EXTRA_ODDS; break;
            case 6: case 7: type = AnimalBandProtocol.MAIN_PRIZE.PRIZE_BONUS; break;
        }
        prize.m_prizeType = (sbyte)type;

        iG08_SpecialPrizeInfo sp = prize.m_specialPrizeInfo;
        switch (type)
        {
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_COLOR:
                sp.m_colorPrizeColor = prize.m_resultColor;
                break;
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_ANIMAL:
                sp.m_animalPrizeAnimalSymbol = prize.m_resultAnimal;
                break;
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_EXTRA_ODDS:
                sp.m_extraOddsPrizeOdds = (sbyte)Random.Range(2, 5);
                prize.m_resultOdds *= sp.m_extraOddsPrizeOdds;
                break;
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_FREE_RUN:
                int iCount = m_cheatKey == 8 ? 12 : Random.Range(2, 5);
                for (int i = 0; i < iCount; i++)
                {
                    iG08_FreeRunItem item = new iG08_FreeRunItem();
                    item.m_arrowIndex = i == 0 ? prize.m_arrowIndex : (sbyte)Random.Range(0, DEF_RING);
                    item.m_animalPosOffset = i == 0 ? prize.m_animalPosOffset : (sbyte)Random.Range(0, DEF_RING);
                    item.m_animalSymbol = _animalAt(item.m_arrowIndex, item.m_animalPosOffset);
                    item.m_color = m_vecColor[item.m_arrowIndex];
                    item.m_odds = 1;
                    sp.m_freeRunList.Add(item);
                }
                break;
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_BONUS:
                // The lucky wheel: one item per stage passed, each a wheel level (kind 0 to 5
                // pays 1, 2, 5, 10, 20 more odds or a LevelUp, as AnimalBand3D_BonusGame reads
                // them; the first LevelUp pays 50, the next ones 100, 150, 200 and 300, as its
                // GetTotalWinBonus totals them); the items' odds are paid. The sum travels as
                // an sbyte: it holds up to 127.
                sp.m_bonusPlayStages = (sbyte)(m_cheatKey == 7 ? 5 : Random.Range(1, 6));
                int iTotal = 0, iLevelUps = 0;
                for (int i = 0; i < sp.m_bonusPlayStages; i++)
                {
                    iG08_BonusWinItem item = new iG08_BonusWinItem();
                    item.m_bonusPrizeType = (sbyte)Random.Range(0, DEF_BONUS_ODDS.Length);
                    item.m_bonusOdds = item.m_bonusPrizeType == DEF_BONUS_ODDS.Length - 1 ? DEF_LEVEL_UP_ODDS[iLevelUps++] : DEF_BONUS_ODDS[item.m_bonusPrizeType];
                    iTotal += item.m_bonusOdds;
                    sp.m_bonusPrizeItem.Add(item);
                }
                sp.m_bonusTotalOdds = (sbyte)System.Math.Min(iTotal, sbyte.MaxValue);
                break;
        }
        return prize;
    }

    /// <summary>
    /// The win in tenths: each winning main spot pays its bet times its odds of the round (the
    /// normal and odds prizes one spot, at the prize's result odds; the colour prize the four
    /// animals of the colour; the animal prize the animal in the three colours; the free lights
    /// each light's spot; the lucky wheel the spot at its odds plus the wheel's), and the poker
    /// card pays its spot (a wild card all three).
    /// </summary>
    private int _getWin(iG08_PrizeInfo prize, iG08_BetInfo bet)
    {
        List<int> main = bet.m_mainBetList;
        List<int> poker = bet.m_pokerBetList;
        iG08_SpecialPrizeInfo sp = prize.m_specialPrizeInfo;
        int iWin = 0;
        switch ((AnimalBandProtocol.MAIN_PRIZE)prize.m_prizeType)
        {
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_COLOR:
                for (int animal = 1; animal <= 4; animal++)
                {
                    int s = _spot(animal, sp.m_colorPrizeColor);
                    iWin += main[s] * m_vecMainOdds[s];
                }
                break;
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_ANIMAL:
                for (int color = 1; color <= 3; color++)
                {
                    int s = _spot(sp.m_animalPrizeAnimalSymbol, color);
                    iWin += main[s] * m_vecMainOdds[s];
                }
                break;
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_FREE_RUN:
                for (int i = 0; i < sp.m_freeRunList.Count; i++)
                {
                    int s = _spot(sp.m_freeRunList[i].m_animalSymbol, sp.m_freeRunList[i].m_color);
                    iWin += main[s] * m_vecMainOdds[s] * sp.m_freeRunList[i].m_odds;
                }
                break;
            case AnimalBandProtocol.MAIN_PRIZE.PRIZE_BONUS:
                int iBonus = 0;
                for (int i = 0; i < sp.m_bonusPrizeItem.Count; i++)
                {
                    iBonus += sp.m_bonusPrizeItem[i].m_bonusOdds;
                }
                iWin += main[_spot(prize.m_resultAnimal, prize.m_resultColor)] * (prize.m_resultOdds + iBonus);
                break;
            default:
                iWin += main[_spot(prize.m_resultAnimal, prize.m_resultColor)] * prize.m_resultOdds;
                break;
        }

        for (int i = 0; i < 3; i++)
        {
            if (prize.m_pokerPrize == i || prize.m_pokerPrize == (sbyte)AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_ALLWIN)
            {
                iWin += poker[i] * m_vecPokerOdds[i];
            }
        }
        return iWin;
    }

    private static iG08_HistoryItem _makeHistory(iG08_PrizeInfo prize)
    {
        iG08_HistoryItem item = new iG08_HistoryItem();
        item.m_prizeType = prize.m_prizeType;
        item.m_symbolAnimal = prize.m_resultAnimal;
        item.m_symbolColor = prize.m_resultColor;
        item.m_pokerPrize = prize.m_pokerPrize;
        item.m_pokerCard = prize.m_pokerCard;
        item.m_colorPrizeColor = prize.m_specialPrizeInfo.m_colorPrizeColor;
        item.m_animalPrizeAnimalSymbol = prize.m_specialPrizeInfo.m_animalPrizeAnimalSymbol;
        item.m_extraOddsPrizeOdds = prize.m_specialPrizeInfo.m_extraOddsPrizeOdds;
        item.m_freeRunCounts = (sbyte)prize.m_specialPrizeInfo.m_freeRunList.Count;
        return item;
    }

    private static int _tenthToCent(int iTenth)
    {
        return iTenth * DEF_MONEY_RATIO / 10;
    }
    #endregion

    /// <summary>
    /// bRes picks the marker: the filled diamond marks received commands and the hollow one marks
    /// sent commands.
    /// </summary>
    void _showLog(string msg, bool bRes = true)
    {
        if (bRes)
        {
            UnityEngine.Debug.LogWarning("◇ send " + msg);
        }
        else
        {
            UnityEngine.Debug.LogWarning("◆ recv " + msg);
        }
    }
}
