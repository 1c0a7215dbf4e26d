/*
 * Serializable packages for the FongShen join data and for the acks of its main, listen and
 * all-same rounds, which FongShen_LocalSever builds and writes with WriteObject. Each class passes
 * its fields to GetObjectData through AddValue lambdas, and that call order is the layout on the
 * wire. The side that reads a package must expect the same fields in the same order, so adding,
 * removing or reordering a call changes the layout. Constructors create the list fields, so a
 * package sent with nothing set carries empty lists. The lowercase toString methods only build
 * debug text and take no part in serialization.
 */
using System;
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.Serialization;
using System.Linq.Expressions;

/// <summary>
/// Pays for one main-game symbol, each a multiplier of the line bet. The local server adds one
/// entry for each symbol 1 to 8, and _calcWinLines takes entry symbol - 1 and then the field for
/// the run length. For example, symbol 3 running four cells at line bet 5 uses {30,10,4}, so it
/// pays 5 * 10 = 50.
/// </summary>
public class iG05_GameOdds : Serializable
{
    public int m_iOdds5Symbol;
    public int m_iOdds4Symbol;
    public int m_iOdds3Symbol;
    public iG05_GameOdds()
    {
        
    }

    /// <summary>
    /// Writes the five-symbol odds first and the three-symbol odds last, and the reader must take
    /// them in this order.
    /// </summary>
    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iOdds5Symbol);
        info.AddValue<int>(() => this.m_iOdds4Symbol);
        info.AddValue<int>(() => this.m_iOdds3Symbol);
    }    
}

/// <summary>
/// Odds tables sent once in JOIN_LOBBY_COMPLETE. The local server puts eight entries in the main
/// and all-same lists and seven in each listen list, and leaves m_vecDoubleSymbolOdds empty.
/// Entries are read at symbol - 1, so each list needs an entry for the highest symbol that can look
/// it up.
/// </summary>
public class iG05_GameSetting : Serializable
{
    public List<iG05_GameOdds> m_vecMainSymbolOdds;//5个symbol(不包括最后一个震伯), 每个symbol对应的赔率
    /// <summary>
    /// A full board of the round's symbol s pays total bet times entry s - 1. With s = 3 and a
    /// total bet of 90, that is 90 * 40 = 3600.
    /// </summary>
    public List<int> m_vecAllSameSymbolOdds;//9个symbol(不包括最后一个震伯)，对应的赔率
    /// <summary>
    /// The list for element reel N sits at position N - 1 of the array _onListenSpinReq builds,
    /// chosen by the reel being listened on. A win is total bet times entry symbol - 1, so three 4s
    /// at a total bet of 9 pay 9 * 5 = 45.
    /// </summary>
    public List<int> m_vecListen1Odds;      //第1个听牌symbol对应的赔率，1-7
    public List<int> m_vecListen2Odds;      //第2个听牌symbol对应的赔率，1-7
    public List<int> m_vecListen3Odds;      //第3个听牌symbol对应的赔率，1-7
    public List<int> m_vecListen4Odds;      //第4个听牌symbol对应的赔率，1-7
    public List<int> m_vecListen5Odds;      //第5个听牌symbol对应的赔率，1-7
    public List<int> m_vecDoubleSymbolOdds; //7个symbol的翻倍赔率

    public iG05_GameSetting()
    {
        m_vecMainSymbolOdds = new List<iG05_GameOdds>();
        m_vecAllSameSymbolOdds = new List<int>();
        m_vecListen1Odds = new List<int>();
        m_vecListen2Odds = new List<int>();
        m_vecListen3Odds = new List<int>();
        m_vecListen4Odds = new List<int>();
        m_vecListen5Odds = new List<int>();
        m_vecDoubleSymbolOdds = new List<int>();
    }

    /// <summary>
    /// Eight fields in this order: main odds, all-same odds, listen lists 1 to 5, then double-up
    /// odds.
    /// </summary>
    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<List<iG05_GameOdds>>(() => this.m_vecMainSymbolOdds);
        info.AddValue<List<int>>(() => this.m_vecAllSameSymbolOdds);
        info.AddValue<List<int>>(() => this.m_vecListen1Odds);
        info.AddValue<List<int>>(() => this.m_vecListen2Odds);
        info.AddValue<List<int>>(() => this.m_vecListen3Odds);
        info.AddValue<List<int>>(() => this.m_vecListen4Odds);
        info.AddValue<List<int>>(() => this.m_vecListen5Odds);
        info.AddValue<List<int>>(() => this.m_vecDoubleSymbolOdds);
    }
}

/// <summary>
/// Two ints carried in the theme setting's m_pjpLevel list, which the local server leaves empty.
/// </summary>
public class iG05_PJPLevel : Serializable
{
    public int m_bet;
    public int m_percent;

    public iG05_PJPLevel()
    {

    }

    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_bet);
        info.AddValue<int>(() => this.m_percent);
    }
}

/// <summary>
/// Closes an all-same round. The local server echoes the status its last spin computed: ALLSAMEGAME
/// while the round goes on or more earned symbols wait, else MAINGAME.
/// </summary>
public class iG05_PKG_AllSameSettleAck : Serializable
{
    public int m_iNextStatus;

    public iG05_PKG_AllSameSettleAck()
    {
        
    }

    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iNextStatus);
    }

    public string toString()
    {
        string desc = "\n ===== iG05_PKG_AllSameSettleAck =====" +
                      "\n m_iNextStatus = " + m_iNextStatus;
        return desc;
    }
}

/// <summary>
/// One all-same spin over the 15 cells, where cell = reel * 3 + row and locked cells show the
/// round's symbol. The local server sets m_cIsEnd when a spin locks no new cell or all 15 are
/// locked, and sets m_cIsAllSame only for the full board. m_iThisWin stays 0 until the ending spin.
/// A full board pays the all-same odds; any other end pays the board's lines at total bet / 9 per
/// line, so a total bet of 90 counts as line bet 10.
/// </summary>
public class iG05_PKG_AllSameSpinAck : Serializable
{
    public int m_iNextStatus;
    public int m_iThisWin;
    public List<int> m_vecMainReelFace;//最终停止在中奖线上的symbol
    public List<iG05_WinLine> m_vecWinLines;    //所有线中奖信息
    public byte m_cIsAllSame;   //是否全相同中奖
    public byte m_cIsEnd;       //是否全相同游戏中奖停在震伯

    public iG05_PKG_AllSameSpinAck()
    {
        m_vecMainReelFace = new List<int>();
        m_vecWinLines = new List<iG05_WinLine>();
    }

    /// <summary>
    /// The two byte flags go last, after the lists, with m_cIsAllSame before m_cIsEnd.
    /// </summary>
    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iNextStatus);
        info.AddValue<int>(() => this.m_iThisWin);
        info.AddValue<List<int>>(() => this.m_vecMainReelFace);
        info.AddValue<List<iG05_WinLine>>(() => this.m_vecWinLines);
        info.AddValue<byte>(() => this.m_cIsAllSame);
        info.AddValue<byte>(() => this.m_cIsEnd);
    }

    /// <summary>
    /// Joins the faces and each win line's own text into one string.
    /// </summary>
    public string toString()
    {
        string strShow = string.Empty;
        for(int i = 0; i < m_vecMainReelFace.Count; i++)
        {
            strShow = strShow + m_vecMainReelFace[i] + " , ";
        }

        string strShow1 = string.Empty;
        for(int i = 0, nCount = m_vecWinLines.Count; i < nCount; i++)
        {
            strShow1 = strShow1 + m_vecWinLines[i].toString() + "\n";
        }
        
        string desc = "\n ===== iG05_PKG_AllSameSpinAck =====" +
                      "\n m_iNextStatus = " + m_iNextStatus +
                      "\n m_iThisWin = " + m_iThisWin +
                      "\n m_vecMainReelFace   = " + strShow +
                      "\n m_vecWinLines   = " + strShow1 +
                      "\n m_cIsAllSame = " + m_cIsAllSame +
                      "\n m_cIsEnd = " + m_cIsEnd;

        return desc;
    }
}

/// <summary>
/// Opens one all-same round for the next earned symbol. m_iAllSameIndex is symbol - 1, the entry of
/// the game setting's all-same odds that a full board pays. The local server puts the reel of the
/// last listen started in m_iAllSameReelNO and adds five empty per-reel entries.
/// </summary>
public class iG05_PKG_AllSameStartAck : Serializable
{
    public int m_iNextStatus;
    public int m_iAllSameReelNO;
    public int m_iAllSameSymbol;
    public int m_iAllSameIndex; //全相同的symbol对应的赔率索引   
    public List<iG05_ReelAllSameIcon> m_vecReelAllSameInfo;//每個捲軸上的全相同信息

    public iG05_PKG_AllSameStartAck()
    {
        m_vecReelAllSameInfo = new List<iG05_ReelAllSameIcon>();
    }

    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iNextStatus);
        info.AddValue<int>(() => this.m_iAllSameReelNO);
        info.AddValue<int>(() => this.m_iAllSameSymbol);
        info.AddValue<int>(() => this.m_iAllSameIndex);
        info.AddValue<List<iG05_ReelAllSameIcon>>(() => this.m_vecReelAllSameInfo);
    }

    public string toString()
    {
        string strShow = string.Empty;
        for(int i = 0; i < m_vecReelAllSameInfo.Count; i++)
        {
            strShow = strShow + m_vecReelAllSameInfo[i].toString();
        }
        
        string desc = "\n ===== iG05_PKG_AllSameStartAck =====" +
                      "\n m_iNextStatus = " + m_iNextStatus +
                      "\n m_iAllSameReelNO = " + m_iAllSameReelNO +
                      "\n m_iAllSameSymbol = " + m_iAllSameSymbol +
                      "\n m_iAllSameIndex = " + m_iAllSameIndex +
                      "\n m_vecReelAllSameInfo = " + strShow;
        return desc;
    }
}

/// <summary>
/// Ends a listen spin. The local server sets LISTENGAME while any reel has listens left,
/// ALLSAMEGAME once none are left and at least one symbol was earned, and MAINGAME otherwise.
/// </summary>
public class iG05_PKG_ListenSettleAck : Serializable
{
    public int m_iNextStatus;

    public iG05_PKG_ListenSettleAck()
    {
        
    }

    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iNextStatus);
    }

    public string toString()
    {
        string desc = "\n ===== iG05_PKG_ListenSettleAck =====" +
                      "\n m_iNextStatus = " + m_iNextStatus;
        return desc;
    }
}

/// <summary>
/// Result of one listen spin. The local server fills both face lists with the same three symbols
/// from 1 to 10. m_iOddsIndex is -1 with no win, or symbol - 1 for three of one symbol 1 to 7, so
/// 4,4,4 gives index 3. Three 9s or three 10s pay nothing here and fill the all-same fields, with
/// m_iAllSameIndex = m_iAllSameSymbol - 1. The local server never sets m_cIsReListen, so it stays
/// 0.
/// </summary>
public class iG05_PKG_ListenSpinAck : Serializable
{
    public int m_iNextStatus;
    public int m_iThisWin;
    public List<int> m_vecListenReelFace;//最终停止在中奖线上的symbol
    public List<int> m_vecListenReelBefore;//进入听牌游戏之前的5个值
    public int m_iOddsIndex;//与线上停止数相对应的赔率索引(0,1,2)
    public byte m_cIsReListen;//是否重新进入听牌
    public int m_iAllSameReelNO;//全部相同游戏开始的捲轴编号
    public int m_iAllSameSymbol;//全相同的symbol
    public int m_iAllSameIndex; //全相同的symbol对应的赔率索引

    public iG05_PKG_ListenSpinAck()
    {
        m_vecListenReelFace = new List<int>();
        m_vecListenReelBefore = new List<int>();
    }

    /// <summary>
    /// Nine fields; both face lists go out before the odds index.
    /// </summary>
    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iNextStatus);
        info.AddValue<int>(() => this.m_iThisWin);
        info.AddValue<List<int>>(() => this.m_vecListenReelFace);
        info.AddValue<List<int>>(() => this.m_vecListenReelBefore);
        info.AddValue<int>(() => this.m_iOddsIndex);
        info.AddValue<byte>(() => this.m_cIsReListen);
        info.AddValue<int>(() => this.m_iAllSameReelNO);
        info.AddValue<int>(() => this.m_iAllSameSymbol);
        info.AddValue<int>(() => this.m_iAllSameIndex);
    }

    public string toString()
    {
        string strShow = string.Empty;
        for(int i = 0; i < m_vecListenReelFace.Count; i++)
        {
            strShow = strShow + m_vecListenReelFace[i] + " , ";
        }

        string strShow1 = string.Empty;
        for(int i = 0; i < m_vecListenReelBefore.Count; i++)
        {
            strShow1 = strShow1 + m_vecListenReelBefore[i] + " , ";
        }
        
        string desc = "\n ===== iG05_PKG_ListenSpinAck =====" +
                      "\n m_iNextStatus = " + m_iNextStatus +
                      "\n m_iThisWin = " + m_iThisWin +
                      "\n m_vecListenReelFace   = " + strShow +
                      "\n m_vecListenReelBefore = " + strShow1 +
                      "\n m_iOddsIndex = " + m_iOddsIndex +
                      "\n m_cIsReListen = " + m_cIsReListen +
                      "\n m_iAllSameReelNO = " + m_iAllSameReelNO +
                      "\n m_iAllSameSymbol = " + m_iAllSameSymbol +
                      "\n m_iAllSameIndex  = " + m_iAllSameIndex;
        return desc;
    }
}

/// <summary>
/// Starts the listen on the first reel with listens left. m_iRemainingListenNum and m_iListenNum
/// are counted after this listen is taken, so counts {0,2,1,0,0} give reel 1, remaining 1 and the
/// list {0,1,1,0,0}. The local server adds five empty per-reel entries, and sends no ack at all
/// when no reel has listens left.
/// </summary>
public class iG05_PKG_ListenStartAck : Serializable
{
    public int m_iNextStatus;
    public int m_iListenReelNO;
    public int m_iRemainingListenNum;    //剩余仍需要中几个听牌
    public List<int> m_iListenNum;         //本次分别在每个捲轴上需要中几个听牌
    public List<iG05_ReelAllSameIcon> m_vecReelAllSameInfo;//每個捲軸上的全相同信息

    public iG05_PKG_ListenStartAck()
    {
        m_iListenNum = new List<int>();
        m_vecReelAllSameInfo = new List<iG05_ReelAllSameIcon>();
    }

    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iNextStatus);
        info.AddValue<int>(() => this.m_iListenReelNO);
        info.AddValue<int>(() => this.m_iRemainingListenNum);
        info.AddValue<List<int>>(() => this.m_iListenNum);
        info.AddValue<List<iG05_ReelAllSameIcon>>(() => this.m_vecReelAllSameInfo);
    }

    public string toString()
    {
        string strShow = string.Empty;
        for(int i = 0; i < m_iListenNum.Count; i++)
        {
            strShow = strShow + m_iListenNum[i] + " , ";
        }

        string strShow1 = string.Empty;
        for(int i = 0; i < m_vecReelAllSameInfo.Count; i++)
        {
            strShow1 = strShow1 + m_vecReelAllSameInfo[i].toString();
        }
        
        string desc = "\n ===== iG05_PKG_ListenStartAck =====" +
                      "\n m_iNextStatus = " + m_iNextStatus +
                      "\n m_iListenReelNO = " + m_iListenReelNO +
                      "\n m_iRemainingListenNum = " + m_iRemainingListenNum +
                      "\n m_iListenNum = " + strShow +
                      "\n m_vecReelAllSameInfo = " + strShow1;
        return desc;
    }
}

/// <summary>
/// Result of a main spin: 15 faces (cell = reel * 3 + row), the paying lines and their sum in
/// m_iThisWin. The local server also puts that sum in m_iTotalWin and pays it only at settle.
/// m_iListenNum stays empty unless the board shows at least three element symbols. Per-reel element
/// counts 1,0,2,0,0 add up to 3, so the status becomes LISTENGAME and the list is {1,0,2,0,0}.
/// </summary>
public class iG05_PKG_SpinAck : Serializable
{
    public int m_iNextStatus;
    public int m_iThisWin;          //中奖金额
    public List<int> m_vecMainReelFace;//最终停止在中奖线上的symbol
    public List<iG05_WinLine> m_vecWinLines;    //所有线中奖信息
    public List<int> m_iListenNum;  //本次分别在每个捲轴上需要中几个听牌
    public int m_iTotalWin;         //当时累积奖金(看板更新用)

    public iG05_PKG_SpinAck()
    {
        m_vecMainReelFace = new List<int>();
        m_vecWinLines = new List<iG05_WinLine>();
        m_iListenNum = new List<int>();
    }

    /// <summary>
    /// m_iTotalWin goes last, after the listen counts.
    /// </summary>
    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iNextStatus);
        info.AddValue<int>(() => this.m_iThisWin);
        info.AddValue<List<int>>(() => this.m_vecMainReelFace);
        info.AddValue<List<iG05_WinLine>>(() => this.m_vecWinLines);
        info.AddValue<List<int>>(() => this.m_iListenNum);
        info.AddValue<int>(() => this.m_iTotalWin);
    }
}

/// <summary>
/// Answers the settle after a main spin, once the pending win is paid. The status is LISTENGAME
/// while the spin left listens on any reel, else MAINGAME.
/// </summary>
public class iG05_PKG_SpinSettleAck : Serializable
{
    public int m_iNextStatus;

    public iG05_PKG_SpinSettleAck()
    {
        
    }

    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iNextStatus);
    }
}

/// <summary>
/// Round state sent third in JOIN_LOBBY_COMPLETE. The local server sets only m_iStatus, to
/// MAINGAME, and m_vecMainReelFace, to 15 drawn faces. Every other int and the byte flag stay 0,
/// and the other lists stay empty.
/// </summary>
public class iG05_RecoverData : Serializable
{
    public int m_iStatus;
    public List<int> m_vecMainReelFace;
    public List<int> m_vecListenReelFace;
    public int m_iCurLineBet;               //当前每根线是多少注额
    public int m_iCurSelectLine;            //当前选择的线数(实际意义上的线数，非逻辑数组索引)
    public int m_iCurTotalBet;              //当前总注额
    public int m_iNowWin;                   //当前总win
    public byte m_cIsFirstAllSameFlag;      //标记是否是第一次进入全相同，用于处理进入游戏时，动画幕上当前symbol
    public int m_iListenReelNO;				//听牌捲轴编号
    public int m_iRemainingListenNum;       //剩余仍需要中几个听牌
	public int m_iAllSameReelNO;			//全相同捲轴编号
    public int m_iAllSameSymbol;            //全相同的symbol
    public int m_iAllSameIndex;             //全相同的symbol对应的赔率索引
    public List<int> m_iListenNum;		    //本次分别在每个捲轴上需要中几个听牌
    public List<iG05_ReelAllSameIcon> m_vecReelAllSameInfo;    //每個捲軸上的全相同信息

    public iG05_RecoverData()
    {
        m_vecMainReelFace = new List<int>();
        m_vecListenReelFace = new List<int>();
        m_iListenNum = new List<int>();
        m_vecReelAllSameInfo = new List<iG05_ReelAllSameIcon>();
    }

    /// <summary>
    /// Fifteen fields; the listen counts and per-reel all-same info come last, after the scalar
    /// all-same fields.
    /// </summary>
    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iStatus);
        info.AddValue<List<int>>(() => this.m_vecMainReelFace);
        info.AddValue<List<int>>(() => this.m_vecListenReelFace);
        info.AddValue<int>(() => this.m_iCurLineBet);
        info.AddValue<int>(() => this.m_iCurSelectLine);
        info.AddValue<int>(() => this.m_iCurTotalBet);
        info.AddValue<int>(() => this.m_iNowWin);
        info.AddValue<byte>(() => this.m_cIsFirstAllSameFlag);
        info.AddValue<int>(() => this.m_iListenReelNO);
        info.AddValue<int>(() => this.m_iRemainingListenNum);
        info.AddValue<int>(() => this.m_iAllSameReelNO);
        info.AddValue<int>(() => this.m_iAllSameSymbol);
        info.AddValue<int>(() => this.m_iAllSameIndex);
        info.AddValue<List<int>>(() => this.m_iListenNum);
        info.AddValue<List<iG05_ReelAllSameIcon>>(() => this.m_vecReelAllSameInfo);
    }

    /// <summary>
    /// The labels shorten some field names, such as m_cIsFirstAllSaFlag.
    /// </summary>
    public string toString()
    {
        string strShow = string.Empty;
        for(int i = 0; i < m_vecMainReelFace.Count; i++)
        {
            strShow = strShow + m_vecMainReelFace[i] + " , ";
        }

        string strShow1 = string.Empty;
        for(int i = 0; i < m_vecListenReelFace.Count; i++)
        {
            strShow1 = strShow1 + m_vecListenReelFace[i] + " , ";
        }

        string strShow2 = string.Empty;
        for(int i = 0; i < m_iListenNum.Count; i++)
        {
            strShow2 = strShow2 + m_iListenNum[i] + " , ";
        }

        string strShow3 = string.Empty;
        for(int i = 0; i < m_vecReelAllSameInfo.Count; i++)
        {
            strShow3 = strShow3 + m_vecReelAllSameInfo[i].toString();
        }
        
        string desc =  "\n !!!!!!!!===== iG05_RecoverData =====!!!!!!!!!" +
                      "\n ## m_iStatus = " + m_iStatus +
                      "\n ## m_vecMainReelFace   = " + strShow +
                      "\n ## m_vecListenReelFace = " + strShow1 +
                      "\n ## m_iCurLineBet       = " + m_iCurLineBet +
                      "\n ## m_iCurSelectLine    = " + m_iCurSelectLine +
                      "\n ## m_iCurTotalBet      = " + m_iCurTotalBet +
                      "\n ## m_iNowWin           = " + m_iNowWin +
                      "\n ## m_cIsFirstAllSaFlag = " + m_cIsFirstAllSameFlag +
                      "\n ## m_iListenReelNO     = " + m_iListenReelNO +
                      "\n ## m_iRemainingLisnNum = " + m_iRemainingListenNum +
                      "\n ## m_iAllSameReelNO    = " + m_iAllSameReelNO +
                      "\n ## m_iAllSameSymbol    = " + m_iAllSameSymbol +
                      "\n ## m_iAllSameIndex     = " + m_iAllSameIndex +
                      "\n ## m_iListenNum        = " + strShow2 +
                      "\n ## m_vecReelAllSaInfo  = " + strShow3 +
                      "\n #############################################";

        return desc;
    }
}

/// <summary>
/// Symbols for one reel's all-same info. The listen and all-same start acks carry five of these,
/// one per reel, and the local server sends each with an empty list.
/// </summary>
public class iG05_ReelAllSameIcon:Serializable
{
    public List<int> m_vecAllSameSymbol;//1个捲轴上的全相同symbol

    public iG05_ReelAllSameIcon()
    {
        m_vecAllSameSymbol = new List<int>();
    }

    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<List<int>>(() => this.m_vecAllSameSymbol);
    }

    public string toString()
    {
        string strShow = string.Empty;
        for(int i = 0; i < m_vecAllSameSymbol.Count; i++)
        {
            strShow = strShow + m_vecAllSameSymbol[i] + " , ";
        }
        string desc = "\n ===== iG05_ReelAllSameIcon =====" +
                      "\n detail = " + strShow + "\n";
        return desc;
    }
}

/// <summary>
/// Bet limits sent first in JOIN_LOBBY_COMPLETE. The local server sets line bets 1 to 100 and
/// m_iMaxBet = 100 * 9 = 900. _onSpinReq accepts only a line bet found in m_vecLineBetRange, so a
/// line bet of 3 gets CHARGE_FAILED even though it lies between the min and max.
/// </summary>
public class iG05_ThemeSetting : Serializable
{
    public int m_iRatio;
    public int m_iMaxBet;
    public int m_iMinLineBet;
    public int m_iMaxLineBet;
    public int m_iMaxGate;
    public int m_iMinGate;
    public int m_iDoubleMaxBet;
    public List<int> m_vecLineBetRange;
    public List<iG05_PJPLevel> m_pjpLevel;

    public iG05_ThemeSetting()
    {
        m_vecLineBetRange = new List<int>();
        m_pjpLevel = new List<iG05_PJPLevel>();
    }

    /// <summary>
    /// Nine fields; m_iMaxBet is written between the ratio and the line bet limits.
    /// </summary>
    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iRatio);
        info.AddValue<int>(() => this.m_iMaxBet);
        info.AddValue<int>(() => this.m_iMinLineBet);
        info.AddValue<int>(() => this.m_iMaxLineBet);
        info.AddValue<int>(() => this.m_iMaxGate);
        info.AddValue<int>(() => this.m_iMinGate);
        info.AddValue<int>(() => this.m_iDoubleMaxBet);
        info.AddValue<List<int>>(() => this.m_vecLineBetRange);
        info.AddValue<List<iG05_PJPLevel>>(() => this.m_pjpLevel);
    }

    /// <summary>
    /// The text leaves out m_pjpLevel.
    /// </summary>
    public string toString()
    {
        string strShow = string.Empty;
        for(int i = 0; i < m_vecLineBetRange.Count; i++)
        {
            strShow = strShow + m_vecLineBetRange[i] + " , ";
        }
        return "\n ===== ThemeSetting =====" +
               "\n m_iRatio = " + m_iRatio +
               "\n m_iMaxBet = " + m_iMaxBet +
               "\n m_iMinLineBet = " + m_iMinLineBet +
               "\n m_iMaxLineBet = " + m_iMaxLineBet +
               "\n m_iMaxGate = " + m_iMaxGate +
               "\n m_iMinGate = " + m_iMinGate +
               "\n m_iDoubleMaxBet = " + m_iDoubleMaxBet +
               "\n m_vecLineBetRange = " + strShow;
    }
}

/// <summary>
/// One paying line. In the local server, m_iLineIndex is the row of its line cell table, 0 to 8.
/// m_iLineWinValue is the line bet times the odds for the run. m_vecSymbolWin holds five bytes,
/// with 1 for each reel in the run from the left, so a run of 3 gives 1,1,1,0,0.
/// </summary>
public class iG05_WinLine : Serializable
{
    public int m_iLineIndex;            //中奖线路索引，从0开始计数
    public int m_iLineWinValue;         //此线奖金
    public List<byte> m_vecSymbolWin;    //此线上每个symbol本身的奖金，不计倍数

    public iG05_WinLine()
    {
        m_vecSymbolWin = new List<byte>();
    }

    /// <summary>
    /// Index, then value, then the per-reel flags.
    /// </summary>
    public new void GetObjectData(SerializationInfo info)
    {
        info.AddValue<int>(() => this.m_iLineIndex);
        info.AddValue<int>(() => this.m_iLineWinValue);
        info.AddValue<List<byte>>(() => this.m_vecSymbolWin);
    }
    
    /// <summary>
    /// i holds the flag count and j walks the flags.
    /// </summary>
    public string toString()
    {
        string strShow = string.Empty;
        for(int i = m_vecSymbolWin.Count, j = 0; j < i; j++)
        {
            strShow = strShow + m_vecSymbolWin[j] + ", ";
        }
        return "===== WinLine =====" +
               "\n m_iLineIndex = " + m_iLineIndex +
               "\n m_iLineWinValue = " + m_iLineWinValue +
               "\n m_vecSymbolWin = " + strShow;
    }
}
