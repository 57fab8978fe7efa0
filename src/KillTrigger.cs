/*
 * OnEaten hook that runs an IAction when Sized.eat finds it in an eaten object's events.
 */
using UnityEngine;

public class KillTrigger : OnEaten {
	public IAction action;
	public override void Action () {
		action.PerformAction ();
	}
}
