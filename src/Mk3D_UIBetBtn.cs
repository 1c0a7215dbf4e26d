/*
 * A UIButton variant that records state without calling the base SetState and runs onClick on
 * press.
 */
using UnityEngine;

public class Mk3D_UIBetBtn : UIButton {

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

    public virtual void OnPress()
    {
        // Runs onClick only when the button is enabled and no other button handler is in progress.
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
