// Plain stand-in for the Unity engine (AudioSource, AudioClip, AudioListener: silent, state only), written for this project.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	// Clips are blank: a clip played is over once the frame it started in has passed, unless it loops.
	public sealed class AudioSource : Behaviour
	{
		bool m_playing;
		int m_playFrame = -1;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float time { get; set; }
		public bool isPlaying { get { return m_playing && clip != null && (loop || Time.frameCount == m_playFrame); } }
		public void Play() { time = 0f; m_playing = true; m_playFrame = Time.frameCount; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { time = 0f; m_playing = false; }
		public void Pause() { m_playing = false; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
