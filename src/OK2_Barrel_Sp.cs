/*
 * Barrel variant whose init defers to the base and whose clear does nothing.
 */
using UnityEngine;

public class OK2_Barrel_Sp : OK2_Barrel_Nor {

	// Use this for initialization
	new void Start () {
		base.Start();
	}

    public override void init(int FortID) {
        base.init(FortID);
    }

    public override void clear() {

    }

}
