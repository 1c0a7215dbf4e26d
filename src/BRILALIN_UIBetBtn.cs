/*
 * A button that records its state without the base color transition, and runs its onClick handlers
 * on press, setting current to itself during the call.
 */
using UnityEngine;

public class BRILALIN_UIBetBtn : UIButton {

    public override void SetState(UIButtonColor.State state, bool instant) {
        if (!mInitDone) {
            mInitDone = true;
            OnInit();
        }

        if (mState != state) {
            mState = state;
        }
    }

    public virtual void OnPress() {
        if (current == null && isEnabled) {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
