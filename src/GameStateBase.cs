namespace CGZ
{
	/// <summary>
	/// One app state. GameStateManager calls OnInit, polls OnWaitLocalReady until ready, calls
	/// OnLocalReady, polls OnWaitRemoteReady, calls OnRemoteReady and OnRunEnter, then OnUpdate every
	/// frame. Leaving runs OnPreShutdown, polls OnWaitShutdown, then OnShutdown.
	/// </summary>
	public abstract class GameStateBase
	{
		public virtual void OnInit()
		{
		}

		public virtual GameStateWaitStatus OnWaitLocalReady()
		{
			return GameStateWaitStatus.GSWS_READY;
		}

		public virtual void OnLocalReady()
		{
		}

		public virtual GameStateWaitStatus OnWaitRemoteReady()
		{
			return GameStateWaitStatus.GSWS_READY;
		}

		public virtual void OnRemoteReady()
		{
		}

		public virtual void OnRunEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnPreShutdown()
		{
		}

		public virtual GameStateWaitStatus OnWaitShutdown()
		{
			return GameStateWaitStatus.GSWS_READY;
		}

		public virtual void OnShutdown()
		{
		}
	}
}
