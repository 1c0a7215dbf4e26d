/*
 * Plays a UISpriteAnimation once and deactivates its own object when playback ends. bEnablePlay
 * marks a run started by PlayAnimation, so Update knows to watch for the end.
 */
using UnityEngine;


public class SymbolEffectlVersion00 : MonoBehaviour
{
    private UISpriteAnimation m_AnimationScript;
    private bool bEnablePlay;

	private void Awake()
	{
        bEnablePlay = false;
        m_AnimationScript = (UISpriteAnimation)gameObject.GetComponent("UISpriteAnimation");
	}
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (bEnablePlay)
        {
            if (IsPlaying() == false)
            {
                bEnablePlay = false;
                gameObject.SetActive(false);
            }
        }
	}
    public bool IsPlaying()
    {
        return m_AnimationScript.isPlaying;
    }
    public void setPause()
    {
        m_AnimationScript.Pause();
    }
    public bool PlayAnimation()
    {
        if (IsPlaying())
        {
            Debug.LogError("PlayAnimation , IsPlaying = true !!! " + gameObject.name);
            // A run already in progress is left untouched, and the method returns false.
            return false;
        }
        // Rewinding and pausing before Play makes each run start from the first frame.
        m_AnimationScript.ResetToBeginning();
        m_AnimationScript.Pause();
        m_AnimationScript.Play();
        bEnablePlay = true;
        return true;
    }
}
