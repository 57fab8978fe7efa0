/*
 * Base for hooks whose Action runs when Sized.eat finds them in an eaten object's events.
 */
using UnityEngine;

public abstract class OnEaten : MonoBehaviour {
	public abstract void Action ();
}
