/*
 * Static helpers for the game: matching feature patterns and jackpot lines on the 15-cell reel
 * face, threshold lookup, list conversion and counting, random symbol picks, a money-gate check
 * and cent/credit conversion using the joined lobby's theme settings, and countdown timing with a
 * matching sound coroutine.
 */
using DraraLio;
using System;
using UnityEngine;
using System.Collections.Generic;

using lannelio;

using System.Collections;

namespace DraraLio
{
	public class Utility
	{
		public Utility()
		{
		}
		//
		static readonly int[][] COUNT_DOWN_TIME = new int[][]{
			new int[]{ 100, 1200 }, 
			new int[]{ 1000, 2100 }, 
			new int[]{ 8000, 2800 }, 
			new int[]{ 16000, 3800 },
			new int[]{ 25000, 5000 }, 
			new int[]{ 35000, 5500 } };
	
		/// <summary>
		/// A pattern cell of 0 must hold a and a cell of 1 must hold b; other values are ignored
		/// (&amp;&amp; binds before ||). Returns the index of the first 0 in the first matching
		/// pattern, or -1.
		/// </summary>
		public static int IsHitPairPattern( int a, int b, List<int> face )
		{
			int ret = -1;
			for( int i = 0; i < Define.FEATURE_PATTERN.Length; ++i )
			{
				int[] pattern = Define.FEATURE_PATTERN[i];
				bool beFind = false;
				for( int j = 0; j < pattern.Length; ++j )
				{
					if( pattern[j] == 0 && face[j] != a || pattern[j] == 1 && face[j] != b )
					{
						beFind = true;
						break;
					}
				}
				if( beFind == false ){
					ret = Array.IndexOf( pattern, 0 );
					break;
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Scans from the end and returns the last index whose threshold value meets. With levels
		/// {90, 180}: 200 gives 1, 100 gives 0, and 50 gives -1.
		/// </summary>
		public static int GetLevelIndex( int value, int[] level )
		{
			for( int i = level.Length-1; i >= 0; --i )
			{
				if( value >= level[i] ){
					return i;
				}
			}
			return -1;
		}
		public static List<int> ToIntList( List<UInt32> list )
		{
			List<int> ret = new List<int>();
			for( int i = 0; i < list.Count; ++i )
			{
				ret.Add( (int)list[i] );
			}
			return ret;
		}
		
		public static int Count<T>( List<T> list, T value )
		{	
			int ret = 0;
			
			foreach( T val in list )
			{
				if( val.Equals(value) )
				{
				ret++;
				}
			}
			
			return ret;
		}
		public static int Count<T>( T[] list, T value )
		{	
			int ret = 0;
			
			foreach( T val in list )
			{
				if( val.Equals(value) )
				{
				ret++;
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Range with int arguments excludes its maximum, so draws fall in 1 to 7. If every draw
		/// hits notAllowIds, after 100 tries the last draw is returned even though it is
		/// disallowed.
		/// </summary>
		public static int GetRandomSymbolId( int[] notAllowIds = null )
		{
			int loopCount = 100;
			int retId;
			do{
				retId = UnityEngine.Random.Range(1, 8);
				if( retId == 9 )
				continue;
				if( notAllowIds != null && Array.IndexOf( notAllowIds, retId ) >= 0 )
				continue;
				break;
			}while( --loopCount > 0 );
			return retId;
		}
		
		public static List<T2> Trans<T1, T2>( List<T1> src )
		{
			List<T2> ret = new List<T2>();
			for( int i = 0; i < src.Count; ++i )
			{
				// Convert.ChangeType throws when an element cannot be converted to T2.
				ret.Add( (T2)Convert.ChangeType( src[i], typeof(T2) ) );
			}
			return ret;
		}
		
		public static bool CheckMoneyInThemeGate()
		{
			// At or above the theme's max gate, shows a confirm-only warning and returns false.
			if( MG_GameApp.instance.userMoney >= MG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeSetting.m_maxGate )
			{
				TopViewModel.Instance().ShowMessageUI( TopViewModel.MessageUI_Priority.Warning, 
					TopViewModel.MessageUI_BtnType.OnlyConfirm, 
					GameErrorCode.instance.GetMsg( GameErrorCode.EXPIRE_MAX_CREDIT ), 
				                                      null, null );
				return false;
			}
			return true;
		}

		public static void Log( string msg )
		{
			return;
		}
		public static void Log( string msg, System.Object data )
		{
			return;
		}

		//jp 
		public static int CentToCredit( int cent )
		{
			// Integer division truncates: 250 cents at a ratio of 100 gives 2 credits.
			return cent/ MG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeSetting.m_moneyRatio;
		}

		public static int CreditToCent( int credit )
		{
			return credit * MG_GameApp.instance.m_cmdJoinLobbyComplete.m_themeSetting.m_moneyRatio;
		}
		
		public static int FindJPLineIndex( List<int> reelFace, int symbolId )
		{
			if( reelFace.Count != 15 ){
				throw new Exception( "FindJPLineIndex len != 15" );
			}
			
			// Counts matching cells from the start of each line and stops at the first mismatch.
			// Returns the first line whose first five cells all match, or -1.
			for( int i = 0; i < Define.LINE_DEF.Length; ++i )
			{
				int[] line = Define.LINE_DEF[i];
				int sameSymbolCounts = 0;
				for( int j = 0; j < line.Length; ++j )
				{
					if( reelFace[line[j]] == symbolId )
					{
						sameSymbolCounts++;
					}
					else
					{
						break;
					}
				}
				if( sameSymbolCounts < 5 )
				{
					continue;
				}
				return i;
			}
			return -1;
		}
		
		/// <summary>
		/// Returns the duration for the first threshold at or above the gap. A gap of 5000 gives
		/// 2800, and any gap above 35000 gives 5500.
		/// </summary>
		public static int GetCountDownTime( int from, int to )
		{
			int dif = Math.Abs( to - from );
			
			for( int i = 0; i < COUNT_DOWN_TIME.Length; ++i )
			{
				if( dif <= COUNT_DOWN_TIME[i][0] )
				{
					return COUNT_DOWN_TIME[i][1];
				}
			}
			return COUNT_DOWN_TIME[COUNT_DOWN_TIME.Length-1][1] ;
		}
		
		
		// 
		public static IEnumerator PlayCountdownSound( TweenLine countdownTw, AudioClip slowSound, AudioClip quickSound, int playDuration, Func<double> getAttr )
		{
			// Polls getAttr each frame while the tween plays. A change smaller than 3 plays
			// slowSound and waits playDuration ms. A larger jump starts quickSound looping and
			// stops polling. When the tween ends, the loop sound is stopped.
			int curCountdown = 0;
			int nextCountdown = 0;
			//
			bool beUseLoop = false;
			while( countdownTw.isPlaying )
			{
				if( !beUseLoop )
				{
					nextCountdown = (int)getAttr();
					if( curCountdown != nextCountdown )
					{
						if( Math.Abs(curCountdown - nextCountdown) < 3 )
						{
							SoundPlayer.Play( slowSound, false );
							yield return new waitTime( playDuration );
						}
						else
						{
							lannelio.SoundPlayer.PlaySound(0, quickSound, 1.0f, true);
							beUseLoop = true;
						}
						curCountdown = nextCountdown;
					}
				}
				yield return 0;
			}
			if( beUseLoop )
			{
				lannelio.SoundPlayer.Stop( quickSound );
			}
		}
	}//
}
