/*
 * Shows winning-symbol boxes after a spin and reports back through BoxFinish, which
 * Obvodex_FreeGame assigns to move its round on. ContinueShow(true) lights a box for each flagged
 * entry, waits for a time chosen by game mode, then calls BoxFinish; ContinueShow(false) hides and
 * resets all 15 boxes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Obvodex_HitBoxShow : MonoBehaviour
{
    public iG_UISpriteAnimation[] boxAnimation;
    public UISprite[] boxSprite;
    public delegateDef BoxFinish;

    public delegate void delegateDef();

    private Obvodex_SoundMgr SoundMgr;
    private Obvodex_MainGame MainMgr;

	// Use this for initialization
    void Start()
    {
        SoundMgr = Obvodex_GlobalResource.Instance.SndMgr;
        MainMgr = Obvodex_GlobalResource.Instance.MainGameMgr;
    }          // Update is called once per frame

    void Update()
    {
        
    }

    public IEnumerator ContinueShow(bool m_bContinue)
    {
        if (m_bContinue)
        {
            // Entry i drives child i, boxSprite[i] and boxAnimation[i], so each needs at least 15
            // entries.
            for (int i = 0; i < 15; i++)
            {
                if (Obvodex_GameData.m_sMWinInfo.m_cSymWinIs[i] != 0)
                {
                    boxSprite[i].spriteName = "JP_HitWin_01";
                    boxAnimation[i].ResetToBeginning(false);
                    boxAnimation[i].enabled = true;  
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }

            // Main game with auto spin and a total win under 10 times the bet plays the sound and
            // waits 3 s (e.g. 50 on a bet of 10 gives 5); any free game waits 2 s silently;
            // everything else plays the sound and waits 0.5 s.
            if (!MainMgr.isFreeGameStart() && Obvodex_GameData.m_totalWin / Obvodex_GameData.m_iTotalBet < 10 && MainMgr.m_bAutoSpin)
            {
                SoundMgr.Play(SoundMgr.VOICE_SHOW_HITBOX);
                yield return new WaitForSeconds(3f);
            }
            else if (MainMgr.isFreeGameStart())
            {
                yield return new WaitForSeconds(2f);
            }
            else
            {
                SoundMgr.Play(SoundMgr.VOICE_SHOW_HITBOX);
                yield return new WaitForSeconds(0.5f);
            }

            // The bell plays when either the main game or the free game counts more than 2 scatter
            // symbols, and BoxFinish then follows in every shown case.
            if (MainMgr.FreeGameSymbolCount() > 2 || MainMgr.FreeGame.FreeGameSymbolCount() > 2)
            {
                SoundMgr.Play(SoundMgr.VOICE_FREEGAME_BELL, false, -1f, 2);
            }
            BoxFinish();
        }
        else
        {
            for (int i = 0; i < 15; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
                boxAnimation[i].ResetToBeginning(true);
            }
        }
    }
}
