/*
 * Runs one stage at a time and defers switches: Start and ChangeStage only record the next stage,
 * and the following Update first updates the current stage, then ends it, invokes the stage-change
 * callbacks and starts the new one. Commands go only to the current stage.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SeasonsGreetings
{
	internal class FSM
	{
		private BaseStage m_curStage;
		private BaseStage m_nextStage;
		
		private List<System.Action<BaseStage>> m_stageChangeCb  = new List<System.Action<BaseStage>>();
		
		public FSM()
		{
		}
		
		public void Start(BaseStage stage)
		{
			ChangeStage(stage);
		}
		
		public void ChangeStage(BaseStage stage)
		{
			// Calling this twice before Update keeps only the last stage.
			m_nextStage = stage;
		}
		
		public void OnCommand(Bralefen.Common.Command cmd)
		{
			if(m_curStage != null)
			{
				m_curStage.OnCommand(cmd);
			}
		}
		
		public void AddOnStageChangeCb(System.Action<BaseStage> cb)
		{
		}
		
		public void Update()
		{
			if(m_curStage != null)
			{
				m_curStage.Update();
			}
			
			if(m_nextStage !=null)
			{
				if(m_curStage != null)
				{
					m_curStage.End();
				}
				
				m_curStage = m_nextStage;
				m_nextStage = null;
				
				foreach(var cb in m_stageChangeCb)
				{
					cb.Invoke(m_curStage);
				}
				
				m_curStage.Start();
			}
		}
		
		public BaseStage curStage
		{
			get
			{
				return m_curStage;
			}
		}
	}
}
