/*
 * Toggles the DebugConsole from UI buttons, either directly or through a hidden code of four
 * buttons pressed in order twice (1,2,3,4,1,2,3,4) to open it. Awake publishes the instance
 * statically, and m_iStu tracks progress through the code.
 */
using UnityEngine;

public class BtnDebugConsoleHnd : MonoBehaviour 
{
	private static BtnDebugConsoleHnd m_Instance = null;
	public static BtnDebugConsoleHnd Instance
	{
		get { return m_Instance; }
	}

	void Awake()
	{
		m_Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		this.enabled = false;	
	}
	
	public void onShowLog()
	{
		DebugConsole.IsOpen = !DebugConsole.IsOpen;
	}
	
	/// <summary>
	/// A step pressed out of order resets to 0, except button 1, which restarts at 1 unless the
	/// first pass is complete (state 4).
	/// </summary>
	private int m_iStu = 0;	// 0:初始  1:第一步 2:第二步 3:第三步 4:第四步  5:第一步第一步 6:第二步第一步 7:第三步第一步
	public void	onShowLog_1()
	{
		if(m_iStu == 4)
		{
			m_iStu = 5;
		}
		else
		{
			m_iStu = 1;
		}	
		_showStu();
	}
	
	public void	onShowLog_2()
	{
		if(m_iStu == 1)
		{
			m_iStu = 2;
		}
		else if(m_iStu == 5)
		{
			m_iStu = 6;
		}
		else
		{
			m_iStu = 0;
		}
		
		_showStu();
	}

	public void	onShowLog_3()
	{
		if(m_iStu == 2)
		{
			m_iStu = 3;
		}
		else if(m_iStu == 6)
		{
			m_iStu = 7;
		}
		else
		{
			m_iStu = 0;
		}
		
		_showStu();
	}
	
	public void	onShowLog_4()
	{
		// While the console is open, button 4 only closes it and leaves the code progress
		// unchanged.
		if(DebugConsole.IsOpen)
		{
			DebugConsole.IsOpen = false;
		}
		else if(m_iStu == 3)
		{
			m_iStu = 4;
		}
		else if(m_iStu == 7)
		{
			DebugConsole.IsOpen = true;
			m_iStu = 0;
		}
		else
		{
			m_iStu = 0;
		}
		_showStu();
	}
	
	void _showStu()
	{
	}
	
}
