/*
 * Update drives a phase machine over one current state: a NextState request goes through
 * PRE_SHUTDOWN when a state exists, and straight to INIT otherwise. Within one Update the loop
 * falls through any phase that finishes at once. It stops after OnInit, after OnRunEnter and at
 * every wait that is not yet ready, so a new state's first wait poll and its first OnUpdate each
 * come on a later frame.
 */
using System;

namespace CGZ
{
	/// <summary>
	/// Singleton that takes the app from state to state. A state asked for with NextState is
	/// created through createMethod and stepped through its ready phases; the state it replaces is
	/// first stepped through its shutdown phases. Each wait phase is polled once per Update.
	/// </summary>
	public class GameStateManager
	{
		public delegate GameStateBase CreateMethod(GameState gameState);

		enum Phase
		{
			NONE,
			PRE_SHUTDOWN,
			WAIT_SHUTDOWN,
			INIT,
			WAIT_LOCAL,
			WAIT_REMOTE,
			RUN
		}

		static GameStateManager m_instance = null;

		public CreateMethod createMethod;
		public bool ForceGCOnStateInit = false;

		GameStateBase m_currentState = null;
		GameState m_nextState;
		/// <summary>
		/// Set by NextState and consumed at the top of the next Update, so several requests between
		/// two Updates act as one, for the last state given.
		/// </summary>
		bool m_bChangeState = false;
		Phase m_phase = Phase.NONE;

		public static GameStateManager Instance
		{
			get { return m_instance; }
		}

		public static void CreateInstance()
		{
			if (m_instance == null)
			{
				m_instance = new GameStateManager();
			}
		}

		public static void DestroyInstance()
		{
			m_instance = null;
		}

		public GameState NextState
		{
			get { return m_nextState; }
			set
			{
				m_nextState = value;
				m_bChangeState = true;
			}
		}

		public void Update()
		{
			if (m_bChangeState)
			{
				m_bChangeState = false;
				m_phase = (m_currentState != null) ? Phase.PRE_SHUTDOWN : Phase.INIT;
			}

			while (true)
			{
				switch (m_phase)
				{
				case Phase.PRE_SHUTDOWN:
					m_currentState.OnPreShutdown();
					m_phase = Phase.WAIT_SHUTDOWN;
					break;
				case Phase.WAIT_SHUTDOWN:
					if (m_currentState.OnWaitShutdown() != GameStateWaitStatus.GSWS_READY)
					{
						return;
					}
					m_currentState.OnShutdown();
					m_currentState = null;
					m_phase = Phase.INIT;
					break;
				case Phase.INIT:
					// With no createMethod, or a null result, the manager goes idle in NONE with
					// no current state until NextState is set again.
					m_currentState = (createMethod != null) ? createMethod(m_nextState) : null;
					if (m_currentState == null)
					{
						m_phase = Phase.NONE;
						return;
					}
					// Runs after the old state has been released and the new one created, before
					// the new state's OnInit.
					if (ForceGCOnStateInit)
					{
						GC.Collect();
					}
					m_currentState.OnInit();
					m_phase = Phase.WAIT_LOCAL;
					return;
				case Phase.WAIT_LOCAL:
					if (m_currentState.OnWaitLocalReady() != GameStateWaitStatus.GSWS_READY)
					{
						return;
					}
					m_currentState.OnLocalReady();
					m_phase = Phase.WAIT_REMOTE;
					break;
				case Phase.WAIT_REMOTE:
					if (m_currentState.OnWaitRemoteReady() != GameStateWaitStatus.GSWS_READY)
					{
						return;
					}
					m_currentState.OnRemoteReady();
					m_currentState.OnRunEnter();
					m_phase = Phase.RUN;
					return;
				case Phase.RUN:
					m_currentState.OnUpdate();
					return;
				default:
					return;
				}
			}
		}
	}
}
