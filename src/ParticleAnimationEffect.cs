/*
 * Restarts an animation together with its listed particle systems as one effect. Play does nothing
 * while the animation is still running, and Stop rewinds the animation and hides the object.
 */
using UnityEngine;

public class ParticleAnimationEffect : MonoBehaviour
{
	public Animation EffectAnimation;

	public ParticleSystem[] EffectParticleSystemList;

	// Use this for initialization
	void Start ()
	{
		this.enabled = false;
	}

	public void Play()
	{
		if( !EffectAnimation.isPlaying)
		{
			EffectAnimation.Rewind();

			
			if( !gameObject.activeSelf)
				gameObject.SetActive( true);

			ResetParticle();

			EffectAnimation.Play();
		}
	}

	void ResetParticle()
	{
		// Each system is stopped, cleared and replayed from time 0, so leftover particles do not
		// show.
		if( EffectParticleSystemList == null || EffectParticleSystemList.Length == 0) return;
		for( int i = 0; i < EffectParticleSystemList.Length; ++i)
		{
			ParticleSystem ps = EffectParticleSystemList[i];
			ps.Stop(true);
			ps.Clear(true);
			ps.time = 0;
			ps.Play(true);
		}
	}
	
	public void Stop()
	{
		EffectAnimation.Stop();
		EffectAnimation.Rewind();
		
		gameObject.SetActive( false);
	}
}
