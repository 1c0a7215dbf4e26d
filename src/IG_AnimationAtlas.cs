/*
 * Sets up a UISpriteAnimation on a target object from inspector values and, for non-looping
 * animations, replays it on a timer: first after delayTimeAfterStart seconds, then every
 * playOnceAfterTime seconds. Start copies the settings and pauses one-shot animations. FixedUpdate
 * advances a timer and raises m_bNeedPlayOnce, and playback starts once the animation is idle.
 */
using UnityEngine;

public class IG_AnimationAtlas : MonoBehaviour {

	public GameObject m_gameObject;
	
	public int framesPerSecond = 30;
    public string namePrefix = string.Empty;
	
	private UISpriteAnimation m_AnimationScript;
	public bool m_bCreateAnimation = true;
	
	/// <summary>
	/// Both are whole seconds compared against the accumulated Time.deltaTime. A playOnceAfterTime
	/// of 0 turns replay off entirely, including the delayed first play.
	/// </summary>
	public int playOnceAfterTime = 0;
	public int delayTimeAfterStart = 0;
	public bool loop = true;
	private bool m_bFirstPlay = true;
	private bool m_bNeedPlayOnce = false;
	private double m_dPassTime = 0;
	
//	Use this for initialization
	void Start ()
	{
		if( m_gameObject != null)
		{
		  	if(m_bCreateAnimation)
			{				
				m_gameObject.AddComponent<UISpriteAnimation>();
			}
			
			m_AnimationScript = m_gameObject.GetComponent<UISpriteAnimation>();
			
			m_AnimationScript.namePrefix = namePrefix;
			m_AnimationScript.loop = loop;
			m_AnimationScript.framesPerSecond = framesPerSecond;
			// The initial delay only matters for one-shot animations with a nonzero
			// delayTimeAfterStart.
			if(m_AnimationScript.loop || delayTimeAfterStart == 0)
			    m_bFirstPlay = false;
			
			if(m_AnimationScript.loop == false)
		 		m_AnimationScript.Pause();	
			
			// With no initial delay, the first play is requested at once.
			if(m_AnimationScript.loop == false && playOnceAfterTime > 0 && delayTimeAfterStart == 0)
				 m_bNeedPlayOnce = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	void FixedUpdate () 
	{
		if( m_gameObject != null)
		{
		    if(m_AnimationScript.loop == false && playOnceAfterTime > 0)
		    {
				if(m_bNeedPlayOnce)
				{
					// A pending play waits here until the animation has stopped, so a running play
					// is never restarted.
					if(m_AnimationScript.isPlaying == false)
					{
				        m_AnimationScript.Play();
					    m_bNeedPlayOnce = false;	
					}	
				}
				else
				{
					    // The timer only runs while no play is pending. With playOnceAfterTime 3,
					    // the next play is requested 3 seconds after the previous Play call, not
					    // after the animation ends.
					    m_dPassTime = m_dPassTime + Time.deltaTime;
						if(m_bFirstPlay)
						{
			                if(m_dPassTime >= delayTimeAfterStart)
			                {
				                m_dPassTime = 0;
				                m_bNeedPlayOnce = true;	
								m_bFirstPlay = false;
			                }
						}
						else
						{
			                if(m_dPassTime >= playOnceAfterTime)
			                {
				                m_dPassTime = 0;
				                m_bNeedPlayOnce = true;	
			                }
						}
				}
		    }
		}
	}	
}
