/*
 * Drill barrel: on shoot it hides its own object and runs the callback at once, with no animation.
 */
using UnityEngine;

public class OK2_Barrel_Drill : OK2_Barrel_Nor {

    public override void init(int FortID) {
        base.init(FortID);
    }

    public override void showShoot(cbFunc callback, cbFunc1 cbFinish = null, int value = 0) {

        gameObject.SetActive(false);

        if(callback!=null)
            callback();
    }
}
