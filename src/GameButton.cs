/*
 * Plays a one-shot pulse on the child CommingSoonPanel when OnClick is called. FixedUpdate grows
 * the panel's scale from 1.0 toward 1.5 and then shrinks it back, and the bScaling flag both
 * drives the animation and blocks a restart while it runs.
 */
using UnityEngine;

public class GameButton : MonoBehaviour
{
    private const float STEP = 0.05f;
    private const float MAX = 1.5f;

    GameObject goCommingSoon;
    bool bScaling;
    bool bIsScaleingUp;
    float fDesiredScale;

    // Use this for initialization
    void Start()
    {
        goCommingSoon = gameObject.transform.Find("CommingSoonPanel").gameObject;
        bScaling = false;
        bIsScaleingUp = true;
    }

    void FixedUpdate()
    {
        if (bScaling)
        {
            if (bIsScaleingUp)
            {
                if (goCommingSoon.transform.localScale.x < MAX) // 膨脹
                {
                    // Each fixed step adds 0.05, so from 1.0 the scale reaches 1.5 in about ten
                    // steps. The check reads the scale applied on the previous step, not
                    // fDesiredScale.
                    fDesiredScale += STEP;
                }
                else // 膨脹起點
                {
                    bIsScaleingUp = false;
                }
            }
            else
            {
                if (goCommingSoon.transform.localScale.x > 1.0f) // 縮小
                    fDesiredScale -= STEP;
                else
                    bScaling = false; // 動畫結束
            }

            // The two-argument Vector3 leaves z at 0. x and y are written on every scaling step,
            // including the step that only flips direction.
            goCommingSoon.transform.localScale = new Vector3(fDesiredScale, fDesiredScale);
        }
    }

    void Update()
    {
    }

    void OnClick()
    {
        if (goCommingSoon == null)
        {
            return;
        }

        // A click during a running pulse is ignored, so a new pulse starts from 1.0 only after the
        // last one has finished.
        if (!bScaling)
        {
            fDesiredScale = 1.0f;
            bScaling = true;
            bIsScaleingUp = true;
        }
    }
}
