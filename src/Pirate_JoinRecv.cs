/*
 * Turns server replies into client state. OnCommand routes each command by its type to a reader
 * that checks the leading result code, reads the fields in the exact order the sender wrote them,
 * and stores them in the shared Pirate_GameData or S4R_GameData instance. Only after that does it
 * call the matching callback, so callbacks see the new values; the log line comes last. A failed
 * reply stops after its result code. After a successful join it calls Pirate_JoinSend.init, which
 * sets the routes later requests are sent through.
 */
using Bralefen.Common;
using System;
using System.Collections.Generic;

public class Pirate_JoinRecv
{
    // Delegate callback
    public delegate void cbCallback();

    #region Variables

    /// <summary>
    /// Both fields point at the shared instances: main game and bonus replies write into GameData,
    /// while jackpot replies and the JP broadcast write into JpGameData.
    /// </summary>
    private Pirate_GameData     GameData;       // 存取Game局部資料的物件
    private S4R_GameData        JpGameData;     // 存取Jp全域資料的物件

    // Callback
    public cbCallback   cbJoinLobbyComplete;
    /// <summary>
    /// Each callback, cbJoinLobbyComplete included, is called once for each successful reply of its
    /// type, after that reply's fields are stored; a null callback is skipped.
    /// </summary>
    public cbCallback   cbSpinAck;
    public cbCallback   cbSettleAck;
    public cbCallback   cbBonusStartAck;
    public cbCallback   cbBonusSpinAck;
    public cbCallback   cbBonusSettleAck;
    public cbCallback   cbJpStartAck;
    public cbCallback   cbJpSpinAck;
    public cbCallback   cbJpSettleAck;
    public cbCallback   cbBroadcastJpAck;

    #endregion

    public Pirate_JoinRecv()
    {
        // 建立全遊戲開始到結束都會存在的物件
        if (m_Instance == null)
        {
            GameData    = Pirate_GameData.Instance;
            JpGameData  = S4R_GameData.Instance;
        }
    }
    
    /// <summary>
    /// Building this instance reads Pirate_GameData.Instance and S4R_GameData.Instance, which makes
    /// those classes build their own shared instances first.
    /// </summary>
    private static Pirate_JoinRecv m_Instance = new Pirate_JoinRecv();
    public static Pirate_JoinRecv Instance
    {
        get
        {
            return m_Instance;
        }
    }

    //---------------------------------------------------------------------
    public void OnCommand(Bralefen.Common.Command data)
    {
        // Types with no case here, such as PIRATE_G2U_CHEAT_ACK, are left unread and fire no
        // callback.
        switch (data.type)
        {
            case Pirate_Protocol.PIRATE_G2U_JOIN_LOBBY_COMPLETE:     Recv_JoinLobbyComplete(data);   break;
            case Pirate_Protocol.PIRATE_G2U_SPIN_ACK:                Recv_SpinAck(data);             break;
            case Pirate_Protocol.PIRATE_G2U_SPIN_SETTLE_ACK:         Recv_SpinSettleAck(data);       break;
            case Pirate_Protocol.PIRATE_G2U_BONUSGAME_START_ACK:     Recv_BonusStartAck(data);       break;
            case Pirate_Protocol.PIRATE_G2U_BONUSGAME_SPIN_ACK:      Recv_BonusSpinAck(data);        break;
            case Pirate_Protocol.PIRATE_G2U_BONUSGAME_SETTLE_ACK:    Recv_BonusSettleAck(data);      break;
            case Pirate_Protocol.PIRATE_G2U_JPGAME_START_ACK:        Recv_JpStartAck(data);          break;
            case Pirate_Protocol.PIRATE_G2U_JPGAME_SPIN_ACK:         Recv_JpSpinAck(data);           break;
            case Pirate_Protocol.PIRATE_G2U_JPGAME_SETTLE_ACK:       Recv_JpSettleAck(data);         break;
            case Pirate_Protocol.PIRATE_G2U_BROADCAST_JP_ACK:        Recv_BroadcastJpAck(data);      break;
        }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// 進入本遊戲大廳
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_JoinLobbyComplete(Bralefen.Common.Command data)
    {
        // Every reply except the JP broadcast starts with a result code. Any value other than
        // RESULT_SUCCESSFUL leaves the stored state untouched, fires no callback and reads nothing
        // further from the packet.
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            GameData.m_ThemeSetting     = data.ReadObject<Pirate_ThemeSettings>();
            // The read order must match the writer: theme, game settings, recover data, JP board
            // values and then reel info, the order Pirate_LocalServer.JoinLocalServer writes them
            // in.
            GameData.m_GameSetting      = data.ReadObject<Pirate_GameSettings>();
            GameData.m_RecoverData      = data.ReadObject<Pirate_RecoverData>();
            GameData.m_curJPBoardValues = data.ReadVector<int>();
            GameData.m_ReelInfo         = data.ReadObject<Pirate_ReelInfo>();
                        
            // A new list is filled from the recovered face, so later changes to the main face do
            // not alter the list held by m_RecoverData.
            GameData.m_vecMainReelFace = new List<int>();
            GameData.m_RecoverData.m_vecMainReelFace.ForEach(i => GameData.m_vecMainReelFace.Add(i));

            // Callback
            if (cbJoinLobbyComplete != null)
                cbJoinLobbyComplete();

            //log
            trace("█ Recv_JOIN_LOBBY_COMPLETE -- " + 
                                            "\nThemeSetting = " + GameData.m_ThemeSetting.toString() +
                                            "\nGameSetting = " + GameData.m_GameSetting.toString() +
                                            "\nRecoverData = " + GameData.m_RecoverData.toString() +
                                            "\nJpBoardValues = " + iG_ArrayToString.toString(GameData.m_curJPBoardValues) +
                                            "\nReelInfo = " + GameData.m_ReelInfo.toString());

            // 開始送Send_SpinReq
            Pirate_JoinSend.Instance.init();
        }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// 主遊戲轉輪結果
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_SpinAck(Bralefen.Common.Command data)
    {
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            GameData.m_iNextStatus          = data.ReadInt32();
            // This is the whole win of the spin, lines plus scatters. The local server adds it to
            // the balance only when it handles the settle request, not at this reply.
            GameData.m_iTotalWin            = data.ReadInt32();
            // Both faces come as fifteen symbols: the first before the bomb blows and the second
            // after it.
            GameData.m_vecFirstReelFace     = data.ReadVector<int>();
            GameData.m_vecMainReelFace      = data.ReadVector<int>();
            GameData.m_vecWinLines          = data.ReadVector<Pirate_WinLine>();

            // Callback
            if (cbSpinAck != null)
                cbSpinAck();

            //log
            string szWinLine = string.Empty;
            // Joins the entries with ", " and no trailing separator. Three lines give "a, b, c",
            // and no lines give an empty string.
            for(int i =0, iCount = GameData.m_vecWinLines.Count; i < iCount; i++)
            {
                szWinLine += GameData.m_vecWinLines[i].toString() + (i==(iCount-1)?string.Empty:", ");
            }
            trace("█ PIRATE_G2U_SPIN_ACK -- " +
                                            "\nNextStatus = " + GameData.m_iNextStatus +
                                            "\nTotalWin = " + GameData.m_iTotalWin +
                                            "\n未長牌之前的牌型 = " + iG_ArrayToString.toString(GameData.m_vecFirstReelFace) +                                              
                                            "\n最後的牌面 = " + iG_ArrayToString.toString(GameData.m_vecMainReelFace) +
                                            "\nWinLines = " + szWinLine);
        }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// 主遊戲結算成功
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_SpinSettleAck(Bralefen.Common.Command data)
    {
        // Settle replies carry only the next status. The local server echoes the status it chose
        // at the spin: BONUS_GAME after three or more bonus symbols, otherwise MAIN_GAME or, on a
        // rare roll, JP_GAME.
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            GameData.m_iNextStatus = data.ReadInt32();

            // Call Back G2UManager -- cbResult
            if (cbSettleAck != null)
                cbSettleAck();
                        
            // log
            trace("█ PIRATE_G2U_SPIN_SETTLE_ACK -- NextStatus = " + GameData.m_iNextStatus);
        }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// 進入Bonus遊戲
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_BonusStartAck(Bralefen.Common.Command data)
    {
        // The local server always answers BONUS_GAME here; the stage number itself arrives only
        // with the next pick reply.
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            GameData.m_iNextStatus = data.ReadInt32();

            // Callback
            if (cbBonusStartAck != null)
                cbBonusStartAck();

            //log
            trace("█ PIRATE_G2U_BONUSGAME_START_ACK -- NextStatus = " + GameData.m_iNextStatus);
        }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// Bonus遊戲選擇位置
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_BonusSpinAck(Bralefen.Common.Command data)
    {
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            GameData.m_iNextStatus          = data.ReadInt32();
            // The fields follow the order _onBonusSpinReq writes them in. m_iThisWin is the picked
            // value without the gift, while m_iAccumulateBonusWin already includes the gift.
            GameData.m_iThisWin             = data.ReadInt32();
            GameData.m_iAccumulateBonusWin  = data.ReadInt32();
            GameData.m_iBonusSelIndex       = data.ReadInt32();
            GameData.m_iBonusCurStage       = data.ReadInt32();
            GameData.m_iBonusSelfLives      = data.ReadInt32();
            GameData.m_iBonusEnemyLives     = data.ReadInt32();
            // One credit value per pick place, already multiplied by the line bet, including the
            // place chosen at m_iBonusSelIndex.
            GameData.m_vecBonusCreditList   = data.ReadVector<int>();
            // The three gift fields are -1, -1 and 0 unless this pick took the enemy's last life
            // in stage 4.
            GameData.m_iBonusLv4GiftWinType = data.ReadInt32();
            GameData.m_iBonusLv4GiftID      = data.ReadInt32();
            GameData.m_iBonusLv4GiftWins    = data.ReadInt32();

            // Callback
            if (cbBonusSpinAck != null)
                cbBonusSpinAck();

            //log
            trace("█ PIRATE_G2U_SPIN_ACK -- " +
                                            "\nNextStatus = " + GameData.m_iNextStatus +
                                            "\n當次的嬴分 = " + GameData.m_iThisWin +
                                            "\nBonusGame從一開始到現在累積的分數 = " + GameData.m_iAccumulateBonusWin +
                                            "\n玩家選擇的index = " + GameData.m_iBonusSelIndex +
                                            "\n目前在第幾關 = " + GameData.m_iBonusCurStage +
                                            "\n第四關自己的血量 = " + GameData.m_iBonusSelfLives +
                                            "\n第四關敵方的血量 = " + GameData.m_iBonusEnemyLives +
                                            "\n全部Bonus分數的 = " + iG_ArrayToString.toString(GameData.m_vecBonusCreditList) +
                                            "\n第4關加送Gift的WinType = " + GameData.m_iBonusLv4GiftWinType +
                                            "\n第4關加送Gift的ItemID = " + GameData.m_iBonusLv4GiftID +
                                            "\n第4關Gift加送的Wins = " + GameData.m_iBonusLv4GiftWins);
            
        }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// Bonus遊戲結算
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_BonusSettleAck(Bralefen.Common.Command data)
    {
        // The status decides whether the bonus goes on: BONUS_GAME after stage 1, after a paying
        // pick in stages 2 and 3, and in stage 4 while both sides still have lives; otherwise
        // MAIN_GAME.
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            GameData.m_iNextStatus = data.ReadInt32();

            // Call Back G2UManager -- cbResult
            if (cbBonusSettleAck != null)
                cbBonusSettleAck();

            // log
            trace("█ PIRATE_G2U_BONUSGAME_SETTLE_ACK -- NextStatus = " + GameData.m_iNextStatus);
        }
    }
    
    //---------------------------------------------------------------------
    /// <summary>
    /// 進入Jp遊戲
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_JpStartAck(Bralefen.Common.Command data)
    {
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            JpGameData.m_iNextStatus                = data.ReadInt32();
            // Three picks per level; the target is the level total those picks must reach to move
            // on to the next level instead of winning the current level's pot.
            JpGameData.m_iCurLvRemainingJPTimes     = data.ReadInt32();
            JpGameData.m_iJPTargetScores            = data.ReadInt32();
            // Four pot values in level order, indexed the same way as m_iCurJPLevel.
            JpGameData.m_vecJPValueList             = data.ReadVector<int>();
            JpGameData.m_iCurJPLevel                = data.ReadInt32();

            // Callback
            if (cbJpStartAck != null)
                cbJpStartAck();

            //log
            trace("█ PIRATE_G2U_SPIN_ACK -- " +
                                            "\nNextStatus = " + JpGameData.m_iNextStatus +
                                            "\n目前JP關卡剩餘次數 = " + JpGameData.m_iCurLvRemainingJPTimes +
                                            "\n目前JP目標分數 = " + JpGameData.m_iJPTargetScores +
                                            "\n目前四個JP值 = " + JpGameData.m_vecJPValueList +
                                            "\n目前JP的關卡 = " + JpGameData.m_iCurJPLevel);
        }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// Jp遊戲, 選擇翻牌位置
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_JpSpinAck(Bralefen.Common.Command data)
    {
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            JpGameData.m_iNextStatus          = data.ReadInt32();
            // The read order matches _onJpSpinReq: remaining picks, this pick's score, the level
            // total, the level, the place map, the won type and amount, then the pots.
            JpGameData.m_iCurLvRemainingJPTimes      = data.ReadInt32();        
            JpGameData.m_iThisJPScores               = data.ReadInt32();
            JpGameData.m_iCurLvAccumulateJPScores    = data.ReadInt32();
            JpGameData.m_iCurJPLevel        = data.ReadInt32();
            // Twelve values. A place not yet opened reads 0 until the level's picks are used up,
            // after which every place shows its score.
            JpGameData.m_vecCurLvJPScoresMap         = data.ReadVector<int>();
            // This is -1 until a level ends below its target or the last level ends; it then holds
            // that level's index, and m_iFinalJPWin holds the pot share paid at the settle.
            JpGameData.m_iFinalWinJPType             = data.ReadInt32();
            JpGameData.m_iFinalJPWin                 = data.ReadInt32();
            JpGameData.m_vecJPValues                 = data.ReadVector<int>();

            // Callback
            if (cbJpSpinAck != null)
                cbJpSpinAck();

            //log
            trace("█ PIRATE_G2U_SPIN_ACK -- " +
                                            "\nNextStatus = " + JpGameData.m_iNextStatus +
                                            "\n目前JP關卡剩餘次數 = " + JpGameData.m_iCurLvRemainingJPTimes +
                                            "\n當次翻牌的JP得分 = " + JpGameData.m_iThisJPScores +
                                            "\n目前JP關卡累積的分數 = " + JpGameData.m_iCurLvAccumulateJPScores +
                                            "\n目前JP的關卡 = " + JpGameData.m_iCurJPLevel +
                                            "\n目前關卡全部位置JP得分的清單 = " + JpGameData.m_vecCurLvJPScoresMap +
                                            "\n最終中哪一個JP = " + JpGameData.m_iFinalWinJPType +
                                            "\n最終JP中的分數 = " + JpGameData.m_iFinalJPWin +
                                            "\n目前最新JP累積的值 = " + JpGameData.m_vecJPValues);
        }
    }

    //---------------------------------------------------------------------    
    /// <summary>
    /// Jp遊戲結算成功 -- Delegate Call back
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_JpSettleAck(Bralefen.Common.Command data)
    {
        // After a won jackpot the status is MAIN_GAME. Without a win it stays JP_GAME, and the
        // next start request opens the next level.
        int iResult = data.ReadInt32();
        if (iResult == Pirate_Protocol.RESULT_SUCCESSFUL)
        {
            // 拆封包
            JpGameData.m_iNextStatus = data.ReadInt32();

            // Call Back G2UManager -- cbResult
            if (cbJpSettleAck != null)
                cbJpSettleAck();

            // log
            trace("█ PIRATE_G2U_JPGAME_SETTLE_ACK -- NextStatus = " + JpGameData.m_iNextStatus);
        }
    }

    //---------------------------------------------------------------------
    /// <summary>
    /// 廣播JP值
    /// </summary>
    /// <param name="data"> 傳送來的封包 </param>
    public void Recv_BroadcastJpAck(Bralefen.Common.Command data)
    {
        // The broadcast has no result code, so the pot list is read at once. The local server
        // sends one right after every successful spin reply.
        JpGameData.m_vecJPValues = data.ReadVector<int>();
        
        // Call Back G2UManager -- cbResult
        if (cbBroadcastJpAck != null)
            cbBroadcastJpAck();
    }

    //---------------------------------------------------------------------
    private void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.INPUT)
    {
        // A timestamp prefix is on by default, and the message is logged as INPUT unless a
        // different type is passed.
        string szlog = (bShowTime?(System.DateTime.Now + " ") : string.Empty) + msg;
        DebugConsole.Log(szlog, msgType);
    }
}
