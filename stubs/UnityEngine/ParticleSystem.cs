// Plain stand-in for the Unity engine (ParticleSystem: play state only, no particles), written for this project.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_playing;
		int m_playFrame = -1;
		public bool loop { get; set; } = true;
		public float time { get; set; }
		public float emissionRate { get; set; } = 10f;
		// Emits nothing: a system that does not loop is over once the frame it started in has passed.
		public bool isPlaying { get { return m_playing && (loop || Time.frameCount == m_playFrame); } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, p => { p.m_playing = true; p.m_playFrame = Time.frameCount; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, p => p.m_playing = false); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { Each(withChildren, p => p.time = 0f); }

		void Each(bool withChildren, System.Action<ParticleSystem> act)
		{
			if (!withChildren || gameObject == null) { act(this); return; }
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) act(p);
		}
	}
}
