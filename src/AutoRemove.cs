using UnityEngine;

public class AutoRemove : MonoBehaviour {

	public int TimeToLive;

	public AutoRemove() {
	}
	
	// Update is called once per frame
	void Update () {
		// Checked before decrementing, so TimeToLive N removes the object after N+1 frames.
		if (TimeToLive == 0) {
			Destroy(gameObject);
		}
		TimeToLive--;
	}
}
