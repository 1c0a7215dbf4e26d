/*
 * Runs two chains of sprite animations each frame: a five-step show over entries 0 to 4 and a
 * two-step walk over entries 5 and 6, advancing whenever an animation has switched itself off.
 */
using UnityEngine;

public class Obvodex_Dinosaur : MonoBehaviour
{
    public iG_UISpriteAnimation[] DinosaurAnimation;
    public GameObject[] Dinosaur;

    public delegate void delegateDef();
    public delegateDef DinosaurFinish;

    public bool DinosaurShow = false;
    public bool DinosaurWalkShow = false;
    void Start ()
    {
	
	}
	
	void Update ()
    {
        if (DinosaurShow == true)
        {
            for (int i = 0; i < 5; ++i)
            {
                // An animation that has disabled itself counts as done: its object is hidden, the
                // next object is shown, and the animation is rewound and re-enabled.
                if (DinosaurAnimation[i].enabled == false)
                {
                    Dinosaur[i].SetActive(false);
                    if(i != 4)
                     Dinosaur[i + 1].SetActive(true);
                    else
                    {
                        // Invoked without a null check, so DinosaurFinish must be set before
                        // either flag is raised.
                        DinosaurFinish();
                    }
                    DinosaurAnimation[i].enabled = true;
                    DinosaurAnimation[i].ResetToBeginning(false);
                }
            }
        }
        if (DinosaurWalkShow == true)
        {
            for (int i = 5; i < 7; ++i)
            {
                if (DinosaurAnimation[i].enabled == false)
                {
                    Dinosaur[i].SetActive(false);
                    if (i != 6)
                     Dinosaur[i + 1].SetActive(true);
                    else
                    {
                       DinosaurFinish();
                    }
                    DinosaurAnimation[i].enabled = true;
                    DinosaurAnimation[i].ResetToBeginning(false);
                }
            }
        }
	}
}
