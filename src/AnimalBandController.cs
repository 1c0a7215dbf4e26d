/*
 * Defines the command ids, result codes and serializable data shapes that this client exchanges
 * with the game server. AnimalBandProtocol groups the numeric ids for each direction together with
 * enums for bet results, game states, join errors, prizes, animals and colors. Each iG08_ class
 * implements Serializable by handing its fields to SerializationInfo.AddValue in a fixed order
 * inside GetObjectData. The classes nest: a prize record holds special-prize data, which in turn
 * holds lists of free-run and bonus items. The sbyte fields carry enum values as plain numbers,
 * and each lower-case toString builds a labelled multi-line text for logging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bralefen.Common;
using lannelio;
using Bralefen.Serialization;
using AnimalBand;

public class AnimalBandProtocol
{
    /// <summary>
    /// The game-to-user and user-to-game ids share values 1, 4, 5, 30 and 80, so an id is only
    /// meaningful together with its direction.
    /// </summary>
    public const int ANIMAL_G2U_JOIN_LOBBY_COMPLETE = 0;
    public const int ANIMAL_G2U_JOIN_ROOM_ACK = 1;
    public const int ANIMAL_G2U_GAME_BETTING = 2;
    public const int ANIMAL_G2U_GAME_STOP_BETTING = 3;
    public const int ANIMAL_G2U_GAME_DRAWING = 4;
    public const int ANIMAL_G2U_GAME_RESULTING = 5;

    public const int ANIMAL_G2U_UPDATE_BET_STATE = 20;
    public const int ANIMAL_G2U_BET_ACK = 30;
    public const int ANIMAL_G2U_KICKOUT_PLAYER = 50;
    public const int ANIMAL_G2U_CHEAT_BROADCAST_ACK = 80;

    public const int ANIMAL_U2G_JOIN_ROOM_REQ = 1;
    public const int ANIMAL_U2G_GAME_DRAWING_ACK = 4;
    public const int ANIMAL_U2G_GAME_RESULTING_ACK = 5;
    public const int ANIMAL_U2G_BET_REQ = 30;
    public const int ANIMAL_U2G_CHEAT_REQ = 80;
    public const int ANIMAL_U2G_CLIENT_LOG = 81;

    /// <summary>
    /// Only the success value is explicit and the rest count up from it, so BET_RESULT_NOMONEY is 1
    /// and BET_RESULT_NO_RECIEVE_BET is 7.
    /// </summary>
    public enum EM_BET_RESULT_TYPE
    {
        BET_RESULT_SUCCESS = 0,
        BET_RESULT_NOMONEY,
        BET_RESULT_TOTAL_BET_LIMIT,
        BET_RESULT_SINGLE_BET_LIMIT,
        BET_RESULT_GATE_LIMIT,
        BET_RESULT_NO_BET,
        BET_RESULT_ERROR_TIMING,
        BET_RESULT_NO_RECIEVE_BET,
    };

    /// <summary>
    /// No value is explicit, so GAME_STATE_PREPARE is 0 and GAME_STATE_EXIT is 5.
    /// </summary>
    public enum EM_GAME_STATE
    {
        GAME_STATE_PREPARE,
        GAME_STATE_WAIT,
        GAME_STATE_BETTING,
        GAME_STATE_PLAY,
        GAME_STATE_SETTLE,
        GAME_STATE_EXIT
    };

    public enum EM_PLAYER_JOINROOM_ERROR
    {
        PLAYER_JOINROOM_SUCCESS = 0,
        PLAYER_JOINROOM_ERR_ROOMID = 1,
        PLAYER_JOINROOM_ROOM_IS_FULL = 2,
        PLAYER_JOINROOM_ALREADY_IN_ROOM = 3,
        PLAYER_JOINROOM_ALL_ROOM_IS_FULL = 4,
        PLAYER_JOINROOM_CLIENT_VERSION_INVALID = 5,
    };

    /// <summary>
    /// Runs from PRIZE_ERROR at 0 to PRIZE_BONUS at 6. The m_prizeType fields hold these values as
    /// sbyte.
    /// </summary>
    public enum MAIN_PRIZE
    {
        PRIZE_ERROR = 0,
        PRIZE_NORMAL,
        PRIZE_COLOR,
        PRIZE_ANIMAL,
        PRIZE_FREE_RUN,
        PRIZE_EXTRA_ODDS,
        PRIZE_BONUS,
    };

    /// <summary>
    /// POKER_PRIZE_NONE is -1, which fits the signed sbyte fields, and the remaining members run
    /// from RED at 0 to ALLWIN at 3.
    /// </summary>
    public enum POKER_PRIZE
    {
        POKER_PRIZE_NONE = -1,
        POKER_PRIZE_RED = 0,
        POKER_PRIZE_BLACK,
        POKER_PRIZE_JOKER,
        POKER_PRIZE_ALLWIN,
    };

    /// <summary>
    /// ANIMAL_NONE is 0, and the four animals take 1 through 4 in the order listed.
    /// </summary>
    public enum SYMBOL_ANIMAL
    {
        ANIMAL_NONE = 0,
        ANIMAL_LION,
        ANIMAL_ZEBRA,
        ANIMAL_PENGUIN,
        ANIMAL_SQUIRREL,
    };

    /// <summary>
    /// COLOR_ERROR is 0, and the three colors take 1 through 3.
    /// </summary>
    public enum SYMBOL_COLOR
    {
        COLOR_ERROR = 0,
        COLOR_RED,
        COLOR_GREEN,
        COLOR_YELLOW,
    };
}

/******************************************
* 	iG08_ThemeInfo.
* Server use class, version must be the same.
******************************************/
public class iG08_ThemeInfo : Serializable
{
    /// <summary>
    /// Every limit and timing value here is a plain int. The class only carries them, and nothing
    /// in this class checks that a minimum is below its maximum.
    /// </summary>
    public int m_iBetTime;
    public int m_iMinGate;
    public int m_iMaxGate;
    public int m_iMinBet;
    public int m_iMaxBet;
    public int m_iMainMinBet;
    public int m_iMainMaxBet;
    public int m_iPokerMinBet;
    public int m_iPokerMaxBet;
    public int m_iJokerMinBet;
    public int m_iJokerMaxBet;
    public int m_iMoneyRatio;
    public int m_iIdleRound;   

    public iG08_ThemeInfo() { }

    /// <summary>
    /// Each of the thirteen fields is passed as a lambda naming the field, in the same order as the
    /// declarations above.
    /// </summary>
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_iBetTime);
        info.AddValue(() => m_iMinGate);
        info.AddValue(() => m_iMaxGate);
        info.AddValue(() => m_iMinBet);
        info.AddValue(() => m_iMaxBet);
        info.AddValue(() => m_iMainMinBet);
        info.AddValue(() => m_iMainMaxBet);
        info.AddValue(() => m_iPokerMinBet);
        info.AddValue(() => m_iPokerMaxBet);
        info.AddValue(() => m_iJokerMinBet);
        info.AddValue(() => m_iJokerMaxBet);
        info.AddValue(() => m_iMoneyRatio);
        info.AddValue(() => m_iIdleRound);
    }

    /// <summary>
    /// This lower-case toString is separate from object.ToString, so string conversion and
    /// interpolation do not call it.
    /// </summary>
    public string toString()
    {
        return "\n ========== ThemeInfo ==========\n 押注時間 = " + m_iBetTime +
            "\n 最小門檻 = " + m_iMinGate +
            "\n 最大門檻 = " + m_iMaxGate +
            "\n 最小押注 = " + m_iMinBet +
            "\n 最大押注 = " + m_iMaxBet +
            "\n 主遊戲最小押注 = " + m_iMainMinBet +
            "\n 主遊戲最大押注 = " + m_iMainMaxBet + 
            "\n Poker最小押注 = " + m_iPokerMinBet +
            "\n Poker最大押注 = " + m_iPokerMaxBet +
            "\n Joker最小押注 = " + m_iJokerMinBet +
            "\n Joker最大押注 = " + m_iJokerMaxBet +
            "\n 幣值比 = " + m_iMoneyRatio +
            "\n 閒置局數 = " + m_iIdleRound +
            "\n ===============================";
    }
}

/******************************************
* 	iG08_BetInfo. 
* Server use class, version must be the same.
******************************************/
public class iG08_BetInfo : Serializable
{
    public List<int> m_mainBetList;
    public List<int> m_pokerBetList;

    /// <summary>
    /// Pre-fills twelve main slots and three poker slots with zero, so callers can assign by index
    /// at once, and a fresh instance already holds lists of these sizes.
    /// </summary>
    public iG08_BetInfo()
    {
        m_mainBetList = new List<int>();
        for (int i = 0; i < 12; ++i)
            m_mainBetList.Add(0);

        m_pokerBetList = new List<int>();
        for (int i = 0; i < 3; ++i)
            m_pokerBetList.Add(0);
    }

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_mainBetList);
        info.AddValue(() => m_pokerBetList);
    }

    public string toString()
    {
        return "\n ========== BetInfo ==========\n 遊戲押注 = " + iG_ArrayToString.toString(m_mainBetList) + "\n poker押注 = " + iG_ArrayToString.toString(m_pokerBetList) +
            "\n ===============================";
    }
}

/******************************************
* 	iG08_HistoryItem. 
* Server use class, version must be the same.
******************************************/
public class iG08_HistoryItem : Serializable
{
    /// <summary>
    /// Each sbyte stores an AnimalBandProtocol enum value as a number, and the trailing comments
    /// name the matching type.
    /// </summary>
    public sbyte m_prizeType; //iG08_MAIN_PRIZE
    public sbyte m_symbolAnimal; //iG08_SYMBOL_ANIMAL
    public sbyte m_symbolColor; //iG08_SYMBOL_COLOR
    public sbyte m_pokerPrize; //iG08_POKER_PRIZE
    public sbyte m_pokerCard; //iG08_POKER_COLOR::values
    public sbyte m_colorPrizeColor; //iG08_SYMBOL_COLOR
    public sbyte m_animalPrizeAnimalSymbol; //iG08_SYMBOL_ANIMAL
    public sbyte m_extraOddsPrizeOdds; // 2 , 3, 4
    public sbyte m_freeRunCounts;

    public iG08_HistoryItem() { }

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_prizeType);
        info.AddValue(() => m_symbolAnimal);
        info.AddValue(() => m_symbolColor);
        info.AddValue(() => m_pokerPrize);
        info.AddValue(() => m_pokerCard);
        info.AddValue(() => m_colorPrizeColor);
        info.AddValue(() => m_animalPrizeAnimalSymbol);
        info.AddValue(() => m_extraOddsPrizeOdds);
        info.AddValue(() => m_freeRunCounts);
    }

    /// <summary>
    /// Prints the raw numbers without turning them back into enum names.
    /// </summary>
    public string toString()
    {
        return "\n ========== HistoryItem ==========" +
            "  主遊戲獎項 = " + m_prizeType +
            ", 主遊戲動物 = " + m_symbolAnimal +
            ", 主遊戲顏色 = " + m_symbolColor +

            ", poker獎項 = " + m_pokerPrize +
            ", poker牌面 = " + m_pokerCard +

            ", 顏色獎-顏色 = " + m_colorPrizeColor +

            ", 動物獎-動物 = " + m_animalPrizeAnimalSymbol +

            ", 倍數獎-得獎倍數(2~4) = " + m_extraOddsPrizeOdds +

            ", 送燈獎-送燈數 = " + m_freeRunCounts;
    }
}

/******************************************
* 	iG08_FreeRunItem.
* Server use class, version must be the same.
******************************************/
public class iG08_FreeRunItem : Serializable
{
    /// <summary>
    /// The toString labels give 0 to 23 as the range of both the arrow index and the position
    /// offset.
    /// </summary>
    public sbyte m_arrowIndex;
    public sbyte m_animalPosOffset;
    public sbyte m_animalSymbol; //iG08_SYMBOL_ANIMAL
    public sbyte m_color; //iG08_SYMBOL_COLOR
    public int m_odds; //1, 2, 3, 5

    public iG08_FreeRunItem() { }

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_arrowIndex);
        info.AddValue(() => m_animalPosOffset);
        info.AddValue(() => m_animalSymbol);
        info.AddValue(() => m_color);
        info.AddValue(() => m_odds);
    }

    /// <summary>
    /// The index comes from the caller. SpecialPrizeInfo.toString passes each item's position in
    /// m_freeRunList.
    /// </summary>
    public string toString(int index)
    {
        return "\n ================================\n index = " + index + "\n 指針指到的位置, value = 0~ 23 = " + m_arrowIndex +
            "\n 外圈動物位移量, value = 0~23 = " + m_animalPosOffset +
            "\n 開獎動物 = " + m_animalSymbol +
            "\n 開獎顏色 = " + m_color +
            "\n 開獎odds = " + m_odds +
            "\n ================================";
    }
}

/******************************************
* 	iG08_BonusWinItem.
* Server use class, version must be the same.
******************************************/
public class iG08_BonusWinItem : Serializable
{
    public sbyte m_bonusPrizeType;
    public int m_bonusOdds;

    public iG08_BonusWinItem() { }

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_bonusPrizeType);
        info.AddValue(() => m_bonusOdds);
    }

    public string toString()
    {
        return "\n ================================" +
            "\n BONUS獎項 = " + m_bonusPrizeType +
            "\n BONUS贏得賠率 = " + m_bonusOdds +
            "\n ================================";
    }
}

/******************************************
* 	iG08_SpecialPrizeInfo.
* Server use class, version must be the same.
******************************************/
public class iG08_SpecialPrizeInfo : Serializable
{
    public sbyte m_colorPrizeColor; //iG08_SYMBOL_COLOR
    public sbyte m_animalPrizeAnimalSymbol; //iG08_SYMBOL_ANIMAL
    public sbyte m_extraOddsPrizeOdds; // 2 , 3, 4
    public List<iG08_FreeRunItem> m_freeRunList; //iG08_EVENT_FREE_RUN
    public sbyte m_bonusPlayStages;
    public List<iG08_BonusWinItem> m_bonusPrizeItem; //iG08_BONUS_PRIZE
    public sbyte m_bonusTotalOdds;

    /// <summary>
    /// Both lists start empty rather than null, so toString can read Count and loop on an instance
    /// that was never filled.
    /// </summary>
    public iG08_SpecialPrizeInfo()
    {
        m_freeRunList = new List<iG08_FreeRunItem>();
        m_bonusPrizeItem = new List<iG08_BonusWinItem>();
    }

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_colorPrizeColor);
        info.AddValue(() => m_animalPrizeAnimalSymbol);
        info.AddValue(() => m_extraOddsPrizeOdds);
        info.AddValue(() => m_freeRunList);
        info.AddValue(() => m_bonusPlayStages);
        info.AddValue(() => m_bonusPrizeItem);
        info.AddValue(() => m_bonusTotalOdds);
    }

    public string toString()
    {
        // For example, with two free-run items the header ends in "Total = 2" and is followed by
        // the output of toString(0) and toString(1).
        string freeRunListString = "\n ------------ m_freeRunList ------------    Total = " + m_freeRunList.Count;
        for (int i = 0; i < m_freeRunList.Count; ++i)
            freeRunListString += m_freeRunList[i].toString(i);

        string bonusPrizeItemString = "\n ------------ m_bonusPrizeItem ------------";
        // The bonus header carries no total. Each item is prefixed with its position instead, as
        // in "i = 0 : ".
        for (int i = 0; i < m_bonusPrizeItem.Count; ++i)
            bonusPrizeItemString += "i = " + i + " : " + m_bonusPrizeItem[i].toString();

        // The m_bonusTotalOdds field is an sbyte, so it can only hold values from -128 to 127.
        return "\n ========== iG08_SpecialPrizeInfo ==========\n 顏色獎 - 顏色 = " + m_colorPrizeColor +
             "\n 動物獎 - 動物 = " + m_animalPrizeAnimalSymbol +
             "\n 倍數獎 - 額外倍數 = " + m_extraOddsPrizeOdds +
             "\n 送燈獎 - 獎項列表 = " + freeRunListString +
             "\n Bonus - 過關次數: 0~ 5 = " + m_bonusPlayStages +
             "\n 不固定數量 Bonus - 獎項列表 = " + bonusPrizeItemString +
             "\n Bonus - odds總和 = " + (int)m_bonusTotalOdds +
             "\n ================================";
    }
}

/******************************************
* 	iG08_PrizeInfo.
* Server use class, version must be the same.
******************************************/
public class iG08_PrizeInfo : Serializable
{
    /// <summary>
    /// m_resultOdds is an int, while the other fields here are sbyte.
    /// </summary>
    public sbyte m_prizeType; //GAME_PRIZE
    public sbyte m_arrowIndex;
    public sbyte m_animalPosOffset;
    public sbyte m_resultAnimal; //iG08_SYMBOL_ANIMAL
    public sbyte m_resultColor; //iG08_SYMBOL_COLOR
    public int m_resultOdds;
    public sbyte m_pokerPrize; //iG08_POKER_PRIZE
    public sbyte m_pokerCard; //iG08_POKER_COLOR::values
    public iG08_SpecialPrizeInfo m_specialPrizeInfo;

    public iG08_PrizeInfo()
    {
        // The nested special-prize record is created up front, so toString can read it on a fresh
        // instance without a null check.
        m_specialPrizeInfo = new iG08_SpecialPrizeInfo();
    }

    /// <summary>
    /// The nested record is added last, as a whole Serializable object, after the poker fields.
    /// </summary>
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_prizeType);
        info.AddValue(() => m_arrowIndex);
        info.AddValue(() => m_animalPosOffset);
        info.AddValue(() => m_resultAnimal);
        info.AddValue(() => m_resultColor);
        info.AddValue(() => m_resultOdds);
        info.AddValue(() => m_pokerPrize);
        info.AddValue(() => m_pokerCard);
        info.AddValue(() => m_specialPrizeInfo);
    }

    public string toString()
    {
        string pokerString = "";

        // Picks a label by comparing with the cast enum values. For example, 1 matches
        // POKER_PRIZE_BLACK, and any value outside -1 to 3 leaves the label empty.
        if (m_pokerPrize == (sbyte)AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_BLACK)
            pokerString = "黑桃";
        else if (m_pokerPrize == (sbyte)AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_RED)
            pokerString = "紅心";
        else if (m_pokerPrize == (sbyte)AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_JOKER)
            pokerString = "鬼牌";
        else if (m_pokerPrize == (sbyte)AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_ALLWIN)
            pokerString = "Wild";
        else if(m_pokerPrize == (sbyte)AnimalBandProtocol.POKER_PRIZE.POKER_PRIZE_NONE)
            pokerString = "無獎項";


        // The special-prize dump is appended in full whatever m_prizeType holds, and its label
        // tells the reader to use m_prizeType to pick the part that applies.
        return "\n ========== iG08_PrizeInfo ==========\n 主遊戲獎項 = " + m_prizeType +
            "\n 指針指到的位置index( 0~23 ) = " + m_arrowIndex +
            "\n 外圈動物位移量( 0~ 23 ) = " + m_animalPosOffset +
            "\n 主遊戲動物 = " + m_resultAnimal +
            "\n 主遊戲顏色 = " + m_resultColor +
            "\n 主遊戲Odds = " + m_resultOdds +

           "\n POKER獎項 = " + m_pokerPrize + "( " + pokerString + " )" +
           "\n POKER牌面 = " + m_pokerCard +
           "\n 根據m_prizeType來參考特定項目 = " + m_specialPrizeInfo.toString() +
            "\n ================================";
    }
}
