/*
 * Holds the data records exchanged for the AmazonStar slot game: theme limits, odds tables, a
 * recovery snapshot, and the results of a main spin, a free spin and a Sun Temple pick, with win
 * lines nested inside the spin results. Each record starts with zeroed fields and empty lists.
 * GetObjectData hands the fields to a SerializationInfo in a fixed order, and toString gives a
 * labelled debug dump. The records that carry money have a Check_iRatio that multiplies amounts in
 * place with no guard, so calling it twice applies the ratio twice; the spin results forward the
 * same ratio to their win lines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bralefen.Common;
using Bralefen.Serialization;
public class iG16_ThemeSetting : Serializable
{
	/// <summary>
	/// The ratio Check_iRatio uses to scale this record's total-bet limits.
	/// </summary>
	public int                    	m_iRatio;
	public int                    	m_iMaxBet;
	public int                    	m_iMinBet;
	public int                    	m_iMaxGate;
	public int                    	m_iMinGate;
	public int					  	m_iDoubleMaxBet;			
	/// <summary>
	/// toString labels these as per-line bet levels in cents, and Check_iRatio leaves them
	/// unscaled.
	/// </summary>
	public List<ushort>			  	m_vecLineBetRange;			
	public int					  	m_iIdleTime;
	public iG16_ThemeSetting()
	{
		m_iRatio             	= 0;
		m_iMaxBet            	= 0;
		m_iMinBet            	= 0;
		m_iMaxGate           	= 0;
	    m_iMinGate           	= 0;
		m_iDoubleMaxBet      	= 0;
		m_vecLineBetRange		= new List< ushort >();
		m_iIdleTime        		= 0;
	}
	
	/// <summary>
	/// Adds each field in declaration order, with the list passed whole as one value; reordering or
	/// inserting a call here changes the order in which values reach the SerializationInfo.
	/// </summary>
	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue< int >(() => m_iRatio);
		info.AddValue< int >(() => m_iMaxBet);
		info.AddValue< int >(() => m_iMinBet);
		info.AddValue< int >(() => m_iMaxGate);
		info.AddValue< int >(() => m_iMinGate);
		info.AddValue< int >(() => m_iDoubleMaxBet);
		info.AddValue< List< ushort > >(() => m_vecLineBetRange);
		info.AddValue< int >(() => m_iIdleTime);
    }
	
	/// <summary>
	/// Scales only the two total-bet limits by this record's own ratio; gates, double max bet and
	/// line bet levels stay as received. Example: m_iRatio 100 and m_iMaxBet 50 give 5000. With
	/// m_iRatio 0 both limits become 0.
	/// </summary>
	public void Check_iRatio()
	{
		m_iMaxBet *= m_iRatio;
		m_iMinBet *= m_iRatio;
    }

	public string toString()
	{
		// Each entry is written as " value,", so a list of 1 and 5 becomes " 1, 5," and an empty
		// list gives an empty string; every toString in this file uses the same pattern.
		string lineBetString = string.Empty;
		for(int i = 0; i < m_vecLineBetRange.Count; ++i)
		{
			lineBetString += " " + m_vecLineBetRange[i].ToString() + ",";
		}
		return "\n ========== iG16_ThemeSetting ==========" +
			   "\n 一注金額 = " + m_iRatio +
			   "\n 主遊戲最大總押 = " + m_iMaxBet +
			   "\n 主遊戲最小總押 = " + m_iMinBet +
			   "\n 存款最大門檻 = " + m_iMaxGate +
			   "\n 存款最小門檻 = " + m_iMinGate +
               "\n DoubleGame最大總押 = " + m_iDoubleMaxBet +
			   "\n 每線押注級別(cent) = " + lineBetString +
			   "\n 閒置時間 = " + m_iIdleTime +
			   "\n ===============================";
    }
}

public class iG16_GameSetting : Serializable
{
	/// <summary>
	/// The odds lists have variable length; toString labels the main and hold lists with six animal
	/// symbols and the double list with five levels.
	/// </summary>
	public List< int > m_vecMainSymbolOdds;				
	public List< int > m_vecDoubleGameOdds;				
	public List< int > m_vecHoldGameOdds;				
	public int 		 m_iScatterOdds;            
	public iG16_GameSetting()
	{
		m_vecMainSymbolOdds        = new List< int >();
		m_vecDoubleGameOdds        = new List< int >();
		m_vecHoldGameOdds          = new List< int >();
		m_iScatterOdds             = 0;
	}
	
	/// <summary>
	/// Writes the three lists, then the scatter odds, in that order; nothing in this record is
	/// scaled by a ratio.
	/// </summary>
	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue< List< int > >(() => m_vecMainSymbolOdds);
		info.AddValue< List< int > >(() => m_vecDoubleGameOdds);
		info.AddValue< List< int > >(() => m_vecHoldGameOdds);
		info.AddValue< int >(() => m_iScatterOdds);
    }
	
	public string toString()
	{	
		string strMainSymbolOdds = string.Empty;
		for(int i = 0; i < m_vecMainSymbolOdds.Count; ++i)
		{
			strMainSymbolOdds += " " + m_vecMainSymbolOdds[i].ToString() + ",";
		}
		
		string strDoubleGameOdds = string.Empty;
		for(int i = 0; i < m_vecDoubleGameOdds.Count; ++i)
		{
			strDoubleGameOdds += " " + m_vecDoubleGameOdds[i].ToString() + ",";
		}
        
		string strHoldGameOdds = string.Empty;
		for(int i = 0; i < m_vecHoldGameOdds.Count; ++i)
		{
			strHoldGameOdds += " " + m_vecHoldGameOdds[i].ToString() + ",";
		}
		
		return "\n ========== iG16_GameSetting ==========" +
			   "\n 主遊戲各Symbol賠率(蛙、猴、鱷、虎、蛇、鷹) = " + strMainSymbolOdds +
			   "\n Double Game賠率(5關) = " + strDoubleGameOdds +
			   "\n 全盤各Symbol賠率(蛙、猴、鱷、虎、蛇、鷹) = " + strHoldGameOdds +
			   "\n 中scatter的賠率 = " + m_iScatterOdds +
			   "\n ===============================";
	}
}

public class iG16_RecoverData : Serializable
{
	/// <summary>
	/// Game state code used for resuming; toString points to the GAME_STATE code table.
	/// </summary>
	public int                  m_iGameState;
	public List< int > 			m_vecLastMainSymbols;
	public List< int > 			m_vecSpecialSymbols;
	public int                  m_iLastLineBet;
	public int                  m_iLastTotalWin;
	public int                  m_iTotalTimes;
	public int                  m_iRemainingTimes;
	/// <summary>
	/// Sun Temple level, which the toString label gives as 0 to 3.
	/// </summary>
	public int                  m_iSunTempleLevel;
	/// <summary>
	/// Button states of the selection area; the label notes 4 buttons on levels 1 and 2 and 2
	/// buttons on level 3.
	/// </summary>
	public List< int >  		m_vecSunTempleButton;
	public int                  m_iHitHoldSymbol;
	public iG16_RecoverData()
	{
		m_iGameState 			 = 0;
		m_vecLastMainSymbols	 = new List< int >();
		m_vecSpecialSymbols		 = new List< int >();
		m_iLastLineBet 			 = 0;
		m_iLastTotalWin 		 = 0;
		m_iTotalTimes 			 = 0;
		m_iRemainingTimes 		 = 0;
		m_iSunTempleLevel 		 = 0;
		m_vecSunTempleButton	 = new List< int >();
		m_iHitHoldSymbol 		 = 0;
	}

    public void GetObjectData(SerializationInfo info)
   	{
   		info.AddValue< int >(() => m_iGameState);		
   		info.AddValue< List< int > >(() => m_vecLastMainSymbols);		
   		info.AddValue< List< int > >(() => m_vecSpecialSymbols);		
   		info.AddValue< int >(() => m_iLastLineBet);		
   		info.AddValue< int >(() => m_iLastTotalWin);		
   		info.AddValue< int >(() => m_iTotalTimes);		
   		info.AddValue< int >(() => m_iRemainingTimes);		
   		info.AddValue< int >(() => m_iSunTempleLevel);		
   		info.AddValue< List< int > >(() => m_vecSunTempleButton);		
   		info.AddValue< int >(() => m_iHitHoldSymbol);
   	}

	/// <summary>
	/// The ratio comes in as an argument because this record holds none of its own. Only the last
	/// line bet and the last total win are scaled; counts, levels and symbols are not. Example:
	/// ratio 10 with m_iLastTotalWin 25 gives 250.
	/// </summary>
	public void Check_iRatio(int m_iRatio)
	{
		m_iLastLineBet *= m_iRatio;
		m_iLastTotalWin *= m_iRatio;
    }

	public string toString()
	{
		string vecLastMainSymbolsString = string.Empty;
		for(int i = 0; i < m_vecLastMainSymbols.Count; ++i)
		{
			vecLastMainSymbolsString += " " + m_vecLastMainSymbols[i].ToString() + ",";
		}
		
		string vecSpecialSymbolsString = string.Empty;
		for(int i = 0; i < m_vecSpecialSymbols.Count; ++i)
		{
			vecSpecialSymbolsString += " " + m_vecSpecialSymbols[i].ToString() + ",";
		}
		
		string vecSunTempleButton = string.Empty;
		for(int i = 0; i < m_vecSunTempleButton.Count; ++i)
		{
			vecSunTempleButton += " " + m_vecSunTempleButton[i].ToString() + ",";
		}
    
        return "\n ========== iG16_RecoverData ==========" +
			   "\n 參考代碼表GAME_STATE = " + m_iGameState +
			   "\n 上次的主遊戲盤面(順序可參考其他資訊) = " + vecLastMainSymbolsString +
			   "\n 特殊符號牌面(順序可參考其他資訊) = " + vecSpecialSymbolsString +
			   "\n 上次的LineBet = " + m_iLastLineBet +
			   "\n 上次totalwin  = " +  m_iLastTotalWin +
			   "\n 總共的Free game次數 = " +  m_iTotalTimes +
			   "\n 剩餘的Free game次數 = " +  m_iRemainingTimes +
			   "\n 太陽神殿關卡(0~3) = " +  m_iSunTempleLevel +
			   "\n 選擇區上次的狀態(1、2關4個按鈕，3關2個按鈕) = " +  vecSunTempleButton +
			   "\n 上次中全盤的話，此為全盤符號 = "+ m_iHitHoldSymbol +
			   "\n ===============================";
    }
	
}

public class iG16_MainGameSpin : Serializable
{
	/// <summary>
	/// State to enter after this spin, as a game state code.
	/// </summary>
	public int               m_iNextGameState;				
	public int               m_iHoldSymbol;
	public int               m_iBonusTotalTimes;
	public int               m_iWin;
	public List< int >  m_vecMainSymbols;
	public List< int >  m_vecSpecialSymbols;
	public List< iG16_WinLine >  m_vecWinLines;
	/// <summary>
	/// Scatter odds stay a multiplier and are not scaled by Check_iRatio.
	/// </summary>
	public int               m_iScatterOdds;		
	public iG16_MainGameSpin()
	{
		m_iNextGameState   = 0;
		m_iHoldSymbol      = 0;
		m_iBonusTotalTimes = 0;
		m_iWin             = 0;
		m_vecMainSymbols   = new List< int >();
		m_vecSpecialSymbols 	= new List< int >();
		m_vecWinLines      = new List< iG16_WinLine >();
		m_iScatterOdds     = 0;
	}

    public void GetObjectData(SerializationInfo info)
   	{   		
   		info.AddValue< int >(() => m_iNextGameState);		
   		info.AddValue< int >(() => m_iHoldSymbol);		
   		info.AddValue< int >(() => m_iBonusTotalTimes);		
   		info.AddValue< int >(() => m_iWin);		
   		info.AddValue< List< int > >(() => m_vecMainSymbols);		
   		info.AddValue< List< int > >(() => m_vecSpecialSymbols);		
   		info.AddValue< List< iG16_WinLine > >(() => m_vecWinLines);		
   		info.AddValue< int >(() => m_iScatterOdds);
   	}

	public void Check_iRatio(int iRatio)
	{
		m_iWin *= iRatio;
		for(int i = 0; i < m_vecWinLines.Count; ++i)
		{
			m_vecWinLines[i].Check_iRatio(iRatio);
		}
    }
	
    public string toString()
	{
		string vecMainSymbolsString = string.Empty;
		for(int i = 0; i < m_vecMainSymbols.Count; ++i)
		{
			vecMainSymbolsString += " " + m_vecMainSymbols[i].ToString() + ",";
		}
		
		string vecSpecialSymbolString = string.Empty;
		for(int i = 0; i < m_vecSpecialSymbols.Count; ++i)
		{
			vecSpecialSymbolString += " " + m_vecSpecialSymbols[i].ToString() + ",";
		}
		
		string vecWinLinesString = string.Empty;
		for(int i = 0; i < m_vecWinLines.Count; ++i)
		{
			// Each win line adds its own multi-line block from iG16_WinLine.toString, followed by
			// a comma.
			vecWinLinesString += " " + m_vecWinLines[i].toString() + ",";
		}
	
        return "\n ========== iG16_MainGameSpin ==========" +
			   "\n 下個狀態 = " + m_iNextGameState +
			   "\n 中全盤獎的 symbol = " + m_iHoldSymbol +
			   "\n Free game次數 = " +  m_iBonusTotalTimes +
			   "\n 這次的total win = " +  m_iWin +
			   "\n 主遊戲牌面，如果押注失敗會回傳假的牌面 = " +  vecMainSymbolsString +
			   "\n 特殊符號牌面 = " +  vecSpecialSymbolString +
			   "\n 主遊戲線獎資訊 = " +  vecWinLinesString +
			   "\n Scatter賠率 = "+ m_iScatterOdds +
			   "\n ===============================";
    }
	
}

public class iG16_WinLine : Serializable
{
	/// <summary>
	/// Index of the winning line; it is never scaled.
	/// </summary>
	public int m_lineIndex;
	public int m_lineWin;
	public iG16_WinLine()
	{
		m_lineIndex = 0;
		m_lineWin = 0;
	}
	
	public void GetObjectData(SerializationInfo info)
	{
		info.AddValue< int >(() => m_lineIndex);
		info.AddValue< int >(() => m_lineWin);
    }
	
	/// <summary>
	/// Called from the Check_iRatio of the spin and free game records; only the line win is scaled.
	/// </summary>
	public void Check_iRatio(int iRatio)
	{
		m_lineWin *= iRatio;
    }
	
	public string toString()
	{
		return "\n ========== iG16_WinLine ==========" +
			   "\n 贏線的編號 = " + m_lineIndex +
			   "\n 此線的win = " + m_lineWin +
			   "\n ===============================";
	}
}

public class iG16_FreeGame : Serializable
{
	public int               m_iNextGameState;			
	public int               m_iHoldSymbol;			
	/// <summary>
	/// Free game counters, which Check_iRatio leaves unscaled.
	/// </summary>
	public int               m_iTotalTimes;			
	public int               m_iRemainingTimes;			
	public int               m_iTotalWin;			
	public int               m_iThisWin;			
	public List< int >   	 m_vecMainSymbols;			
	public List< iG16_WinLine >    m_vecWinLines;
	
	public iG16_FreeGame()
	{
		m_iNextGameState   = 0;
		m_iHoldSymbol      = 0;
		m_iTotalTimes      = 0;
		m_iRemainingTimes  = 0;
		m_iTotalWin        = 0;
		m_iThisWin         = 0;
		m_vecMainSymbols   = new List< int >();
		m_vecWinLines      = new List< iG16_WinLine >();
	}

    public void GetObjectData(SerializationInfo info)
   	{
   		info.AddValue< int >(() => m_iNextGameState);	
   		info.AddValue< int >(() => m_iHoldSymbol);	
   		info.AddValue< int >(() => m_iTotalTimes);	
   		info.AddValue< int >(() => m_iRemainingTimes);	
   		info.AddValue< int >(() => m_iTotalWin);	
   		info.AddValue< int >(() => m_iThisWin);	
   		info.AddValue< List< int > >(() => m_vecMainSymbols);	
   		info.AddValue< List< iG16_WinLine > >(() => m_vecWinLines);
   	}

	/// <summary>
	/// Scales both the round win and the accumulated total win, then each win line. For example,
	/// ratio 5 turns a round win of 4 and a total of 12 into 20 and 60.
	/// </summary>
	public void Check_iRatio(int iRatio)
	{
		m_iThisWin *= iRatio;
		m_iTotalWin *= iRatio;
		for(int i = 0; i < m_vecWinLines.Count; ++i)
		{
			m_vecWinLines[i].Check_iRatio(iRatio);
		}
    }

    public string toString()
	{
		string mainSymbolsString = string.Empty;
		for(int i = 0; i < m_vecMainSymbols.Count; ++i)
		{
			mainSymbolsString += " " + m_vecMainSymbols[i].ToString() + ",";
		}
		
		string winLinesString = string.Empty;
		for(int i = 0; i < m_vecWinLines.Count; ++i)
		{
			winLinesString += " " + m_vecWinLines[i].toString() + ",";
		}
		
        return "\n ========== iG16_FreeGameAck ==========" +
			   "\n 下個狀態 = " + m_iNextGameState +
			   "\n 中全盤獎的 symbol = " + m_iHoldSymbol +
			   "\n 總共的Free game次數 = " +  m_iTotalTimes +
			   "\n 剩餘的Free game次數 = " +  m_iRemainingTimes +
			   "\n free game累積的總贏 = " +  m_iTotalWin +
			   "\n free game這一回合的贏分 = " +  m_iThisWin +
			   "\n 主遊戲牌面，如果押注失敗會回傳假的牌面 = " +  mainSymbolsString +
			   "\n 主遊戲線獎資訊 = " +  winLinesString +
			   "\n ===============================";
    }
	
}

public class iG16_SunTemple : Serializable
{
	public int               m_iNextGameState;			
	public int               m_iTotalWin;			
	public int               m_iThisWin;			
	public int               m_iSunTempleLevel;			
	/// <summary>
	/// Symbol code revealed by this pick.
	/// </summary>
	public int               m_iSymbol;			
	public List< int >  m_vecSunTempleButton;
	public iG16_SunTemple()
	{
		m_iNextGameState      = 0;
		m_iTotalWin           = 0;
		m_iThisWin            = 0;
		m_iSunTempleLevel     = 0;
		m_iSymbol         	  = 0;
		m_vecSunTempleButton  = new List< int >();
	}

    public void GetObjectData(SerializationInfo info)
   	{
   		info.AddValue< int >(() => m_iNextGameState);		
   		info.AddValue< int >(() => m_iTotalWin);		
   		info.AddValue< int >(() => m_iThisWin);		
   		info.AddValue< int >(() =>  m_iSunTempleLevel);		
   		info.AddValue< int >(() =>  m_iSymbol);		
   		info.AddValue< List< int > >(() =>  m_vecSunTempleButton);
   	}
	
	/// <summary>
	/// Only the accumulated and round wins are scaled; the level, symbol and button states are
	/// codes and stay as they are.
	/// </summary>
	public void Check_iRatio(int iRatio)
	{
		m_iTotalWin *= iRatio;
		m_iThisWin *= iRatio;
    }

    public string toString()
	{
		string vecSunTempleButtonString = string.Empty;
		for(int i = 0; i < m_vecSunTempleButton.Count; ++i)
		{
			vecSunTempleButtonString += " " + m_vecSunTempleButton[i].ToString() + ",";
		}
        return "\n ========== iG16_SunTemple ==========" +
			   "\n 下個狀態，參考代碼表GAME_STATE = " + m_iNextGameState +
			   "\n 目前累積得分 = " + m_iTotalWin +
			   "\n 這一回合的得分 = " +  m_iThisWin +
			   "\n 太陽神殿關卡(0~3) = " +  m_iSunTempleLevel +
			   "\n 開出的符號(參考代碼表symbol) = " +  m_iSymbol +
			   "\n 選擇區上次的狀態，參考代碼表SYMBOL = " +  vecSunTempleButtonString +
			   "\n ===============================";
    }
	
}
