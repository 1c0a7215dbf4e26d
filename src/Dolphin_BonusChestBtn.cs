/*
 * SetState only runs the one-time OnInit and records the new state, without calling the base or
 * tweening colour. UpdateColor tweens the tween target to the default or disabled colour, and with
 * instant it snaps there.
 */
using UnityEngine;

public class Dolphin_BonusChestBtn : UIButton
{
    public override void SetState(UIButtonColor.State state, bool instant)
    {
        if (!mInitDone)
        {
            mInitDone = true;
            OnInit();
        }

        if (mState != state)
        {
            mState = state;
        }
    }

    public void UpdateColor(bool value, bool instant)
    {
        if (tweenTarget != null)
        {
            TweenColor tc = TweenColor.Begin(tweenTarget, duration, value ? mDefaultColor : disabledColor);

            if (instant && tc != null)
            {
                tc.value = tc.to;
                tc.enabled = false;
            }
        }
    }
}
