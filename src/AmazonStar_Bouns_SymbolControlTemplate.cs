/*
 * Base class for bonus symbols whose sprite animations run through an AmazonStar_UISpriteAnimation
 * component. The playback helpers forward to that component, so it must be assigned before they
 * are used. The two optional callbacks are raised by CallBackWhenForSpLoop and
 * CallBackWhenAnimeEnd, and only when set.
 */
using UnityEngine;

/**
 * Cause Bouns6這次的Sysmbol中 有一格是Info , 另一格是Spites
 * 所以這裡就當作 父類別 , 但沒有callSpritesEvnet方法, ex. InfoTemplateBySpites
 * 其他所有和Sprites有關的東西都收斂在此
 */
public class AmazonStar_Bouns_SymbolControlTemplate : MonoBehaviour {

    public delegate void bounsSCcallBack();

    public int m_ID;
    public AmazonStar_UISpriteAnimation m_spriteAnimeTool;
    public AmazonStar_AnimeInfo m_animeOfPlaying;
    public bounsSCcallBack bounsSCAnimeForSpLoop;                   // ShakeWithEvent call Back
    public bounsSCcallBack bounsSCAnimeDone;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//播撥個形態 : Loop
	//播放個形態 : Once
	public virtual void PlaySymbolAnime(
        bool isLoop, 
        AmazonStar_AnimeInfo animeInfo ,
        bool needCallBackWhenEndForSpLoop = false , 
        bool needPlay = true , 
        int startFrame = 0 ,  
        int loopTime = 0)           //单位是frame
	{
        // Derived symbols override this; the base only logs.
        Debug.Log("Need Implement PlaySymbolAnime!!");
	}

    public virtual void JustPlaySymbolAnime()
    {
        m_spriteAnimeTool.JustPlay();
    }

    public virtual void PauseAnime()
    {
        m_spriteAnimeTool.Pause();
    }

	public virtual void AnimeResetToBeginning(bool play)
	{
        // Logs the name of m_animeOfPlaying, so an animation must have been recorded first.
        Debug.Log("AnimeResetToBeginning : " + m_animeOfPlaying.m_animeName);
		// Rewinds the animation; play decides whether it starts again at once.
		m_spriteAnimeTool.ResetToBeginning(false , play);
	}

	public virtual void ChangeFrame(int index)
	{
		m_spriteAnimeTool.ChangeSprite(index);
	}
    public virtual void CallBackWhenForSpLoop()
    {
        if (bounsSCAnimeForSpLoop != null)
        {
            bounsSCAnimeForSpLoop();
        }
    }

    public virtual void CallBackWhenAnimeEnd()
    {
        if (bounsSCAnimeDone != null)
        {
            bounsSCAnimeDone();
        }
    }
}
