/*
 * Writes log messages to a file, with SGGameLog as a static front for one shared HtmlLog. HtmlLog
 * echoes every message to the Unity console and DebugConsole, and after Open also appends it to
 * the file as an HTML line with a timestamp and a per-level colour; PSLog does the same in plain
 * text without the console echo. Open deletes any existing file first, and each entry reopens,
 * appends to and closes the file.
 */
using UnityEngine;
using System;
using System.IO;

namespace SeasonsGreetings
{
	internal class SGGameLog
	{
		/// <summary>
		/// Until Open is called, _log returns early, so messages reach only the consoles.
		/// </summary>
		private static HtmlLog m_log = new HtmlLog();
		
		public static void Open(string path)
		{
			m_log.Open(path);
		}
		
		public static void Log(string msg)
		{
			m_log.Log(msg);
		}
		public static void Warning(string msg)
		{
			m_log.Warning(msg);
		}
		public static void Error(string msg)
		{
			m_log.Error(msg);
		}
		
		public static bool beOpened
		{
			get
			{
				return m_log.beOpened;
			}
		}
	}
	
	internal class PSLog
	{
		private string m_path;
		private bool m_beOpened;
		
		private string _GetTimeStamp()
		{
			// Month and day, then hour, minute and second, each padded to two digits, so 9 seconds
			// prints as 09.
			return string.Format("[{0:00}/{1:00}][{2:00}:{3:00}:{4:00}] ",DateTime.Now.Month,DateTime.Now.Day,
								 DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second);
		}
		
		public void Open(string path)
		{
			m_beOpened = true;
			
			m_path = path;
			
			_ClearLog(m_path);
			
			_log("-------- OPEN LOG --------");
		}
		
		public bool beOpened
		{
			get
			{
				return m_beOpened;
			}
		}
		
		//-------------------------
		// 清除log
		//-------------------------
		private void _ClearLog(string path)
		{
			// File.Delete does nothing when the file does not exist, so the first Open of a new
			// path succeeds.
			File.Delete(path);
		}
		
		//-------------------------
		// 输出log
		//-------------------------
		public void _log(string log,string preFix = null)
		{
			if(m_path == null)
				return;
			
			if(preFix != null)
			{
				log = preFix + " " +log;
			}
			
			string time = _GetTimeStamp();
			
			log = time + log;
			
			//输出到文件
			var sw = File.AppendText(m_path);
			sw.WriteLine (log);
			sw.Close();
		}
		
		public void Log(string msg)
		{
			_log(msg);
		}
		public void Warning(string msg)
		{
			_log(msg,"[WARNING]");
		}
		public void Error(string msg)
		{
			_log(msg,"[ERROR]");
		}
	}
	
	internal class HtmlLog
	{
		private string m_path;
		private bool m_beOpened;
		
		private string m_fontFace = "Consolas";
		private int m_fontSize = 4;
		private bool m_beFontBold = true;
		private string m_fontColor = "black";
		private string m_script = string.Empty;
		
		private string _GetTimeStamp()
		{
			return string.Format("[{0:00}/{1:00}][{2:00}:{3:00}:{4:00}] ",DateTime.Now.Month,DateTime.Now.Day,
								 DateTime.Now.Hour,DateTime.Now.Minute,DateTime.Now.Second);
		}
		
		public void Open(string path)
		{
			if(Path.HasExtension(path))
			{
				// A path such as game.log becomes game.html; a path without an extension is kept
				// as it is.
				path = Path.ChangeExtension(path, ".html");
			}
			
			m_beOpened = true;
			
			m_path = path;
			
			_ClearLog(m_path);
			
			_write(m_script);
			
			_log("-------- OPEN LOG --------");
		}
		
		public bool beOpened
		{
			get
			{
				return m_beOpened;
			}
		}
		
		//-------------------------
		// 清除log
		//-------------------------
		private void _ClearLog(string path)
		{
			File.Delete(path);
		}
		
		//-------------------------
		// 输出log
		//-------------------------
		public void _log(string log,string preFix = null,string color = "black")
		{
			if(m_path == null)
				return;
			
			if(preFix != null)
			{
				log = preFix + " " +log;
			}
			
			string time = _GetTimeStamp();
			
			log = time + log;
			
			// Only single-line entries get nobr tags, so they stay on one line in the browser.
			if(!log.Contains("\n"))
			{
				log = "<nobr>" + log + "</nobr>";
			}
			
			if(m_beFontBold)
			{
				log = "<b>" + log + "</b>";
			}
			
			// An error entry ends up as a font tag with size 4, colour Red and face Consolas
			// around the bold text, followed by a br tag.
			log = string.Format("<font size=\"{0}\" color=\"{1}\" face=\"{2}\" > {3} </font>",m_fontSize,color,m_fontFace,log);
			
			log += "<br>";
			
			_write(log);
		}
		
		private void _write(string data)
		{
			var sw = File.AppendText(m_path);
			sw.WriteLine (data);
			sw.Close();
		}
		
		//-------------------------
		// 输出log
		//-------------------------
		public void Log(string msg)
		{
			// The consoles get the raw message; only the file copy is prefixed and marked up.
			UnityEngine.Debug.Log(msg);
			DebugConsole.Log(msg);
			_log(msg);
		}
		
		//--------------------------
		// 输出警告
		//--------------------------
		public void Warning(string msg)
		{
			UnityEngine.Debug.LogWarning(msg);
			DebugConsole.LogWarning(msg);
			_log(msg,"[WARNING]","DarkViolet");
		}
		
		//--------------------------
		// 输出错误
		//--------------------------
		public void Error(string msg)
		{
			UnityEngine.Debug.LogError(msg);
			DebugConsole.LogError(msg);
			_log(msg,"[ERROR]","Red");
		}
	}
}
