/*
 * Passes Action on to the OnEaten held in trigger.
 */
using UnityEngine;

public class Eaten : OnEaten {

	public OnEaten trigger;

    public override void Action()
    {
        trigger.Action();
    }

}
