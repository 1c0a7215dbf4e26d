namespace DraraLio
{
	/// <summary>
	/// The stage machine MG_GameApp drives: one current stage gets UpdateStage and OnCommand; a
	/// change is taken on the next Update, after the old stage's EndStage.
	/// </summary>
	internal class FSM
	{
		private BaseStage m_curStage;
		private BaseStage m_nextStage;

		public void Start(BaseStage stage)
		{
			ChangeStage(stage);
		}

		/// <summary>
		/// Deferred until the next Update; calling it twice before then keeps only the last stage.
		/// </summary>
		public void ChangeStage(BaseStage stage)
		{
			m_nextStage = stage;
		}

		public void OnCommand(Bralefen.Common.Command cmd)
		{
			if (m_curStage != null)
			{
				m_curStage.OnCommand(cmd);
			}
		}

		public void Update()
		{
			if (m_curStage != null)
			{
				m_curStage.UpdateStage();
			}

			if (m_nextStage != null)
			{
				if (m_curStage != null)
				{
					m_curStage.EndStage();
				}
				m_curStage = m_nextStage;
				m_nextStage = null;
				m_curStage.StartStage();
			}
		}

		public BaseStage curStage
		{
			get { return m_curStage; }
		}
	}
}
