/*
 * Plays the sprite animations of a statue symbol in the third bonus stage, taking its atlas from
 * the game manager reached through m_bouns03_GameControl. PlaySymbolAnime hides the base method
 * with new, so it runs only when called through this type. A call through an
 * AmazonStar_Bouns_SymbolControlTemplate reference reaches the base version instead.
 */
using UnityEngine;

public class AmazonStar_Bouns03_StatueControl : AmazonStar_Bouns_SymbolControlTemplate {

	public AmazonStar_Bouns03_GameControl m_bouns03_GameControl;
	public UIButton m_Button;

	// Use this for initialization
	void Start () {
		// Begins with the first entry of the shared bonus animation table and stores the animation
		// component.
		m_animeOfPlaying = AmazonStar_Define.BounsGame_SymbolAnime[0];
		m_spriteAnimeTool = GetComponent<AmazonStar_UISpriteAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public new void PlaySymbolAnime (bool isLoop, 
	                                      AmazonStar_AnimeInfo animeInfo ,
	                                      bool needCallBackWhenEnd = false , 
	                                      bool needPlay = true , 
	                                      int startFrame = 0 , 
	                                      int loopTime = 0)
	{
		// Pauses the current animation, records the new one and moves the statue to that
		// animation's stored position before the frames are reconfigured.
		m_spriteAnimeTool.Pause();
		m_animeOfPlaying = animeInfo;
		m_spriteAnimeTool.enabled = true;
		transform.localPosition = animeInfo.m_position;

		// The two branches differ only in whether CallBackWhenAnimeEnd is passed as the end
		// callback; that method raises bounsSCAnimeDone. The atlas is picked by the animation's
		// atlas index.
		if (needCallBackWhenEnd)
		{
			m_spriteAnimeTool.ChangePlayInfo(isLoop,
			                                 loopTime,
			                                 m_bouns03_GameControl.m_bounsManager.m_GameManager.GlobalResource.m_atlasOfBounsGame[animeInfo.m_indexOfAtlasOfAnime],
			                                 animeInfo.m_strOfAnimePrefix,
			                                 animeInfo.m_intOfMinOfAnimeFrame,
			                                 animeInfo.m_intOfMaxOfAnimeFrame,
			                                 animeInfo.m_spFrame,
			                                 startFrame,
			                                 0,
			                                 null,
			                                 CallBackWhenAnimeEnd);
		}
		else
		{
			m_spriteAnimeTool.ChangePlayInfo(isLoop,
			                                 loopTime,
			                                 m_bouns03_GameControl.m_bounsManager.m_GameManager.GlobalResource.m_atlasOfBounsGame[animeInfo.m_indexOfAtlasOfAnime],
			                                 animeInfo.m_strOfAnimePrefix,
			                                 animeInfo.m_intOfMinOfAnimeFrame,
			                                 animeInfo.m_intOfMaxOfAnimeFrame,
			                                 animeInfo.m_spFrame,
			                                 startFrame,
			                                 0,
			                                 null);
		}

		// With needPlay false, the new animation is loaded but left paused.
		if (!needPlay)
		{
			m_spriteAnimeTool.Pause();
			return;
		}
		// A start frame of 0 rewinds with ResetToBeginning and plays. Any other start frame keeps
		// the frame just set and resumes with JustPlay.
		if (startFrame == 0)
		{
			m_spriteAnimeTool.ResetToBeginning(false,true);
		}
		else
		{
			m_spriteAnimeTool.JustPlay();
		}	
	}
}
