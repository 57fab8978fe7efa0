/*
 * Tracks collected keys as bits in keys and shows green and red ones through HUD icons found at
 * Start. Key pickups call addKey, and KeyTrigger checks hasKey and may call consumeKey.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour {

	public uint keys;
	private GameObject greenKey;
	private GameObject redKey;
	/// <summary>
	/// Visible and hidden differ only in alpha.
	/// </summary>
	private Color visible = new Color (1, 1, 1, 1);
	private Color hidden = new Color (1, 1, 1, 0);
	private AudioSource pickUpSound;

	// Use this for initialization
	private void Start () {
		keys = 0;
		greenKey = GameObject.Find ("HasGreenKey"); 
		redKey = GameObject.Find ("HasRedKey");
		pickUpSound = Utils.CreateAudioSource (gameObject, "keys");
	}
	
	// Update is called once per frame
	private void Update () {
	}

	public void addKey (KeyColors key) {

		if (StaticGameObject.Instance.settings.sound) {
			pickUpSound.Play ();
		}
		
		if (key == KeyColors.GREEEN) {
			greenKey.GetComponent<RawImage> ().color = visible; 
		} else if (key == KeyColors.RED) {
			redKey.GetComponent<RawImage> ().color = visible;
		}
		
		// The bit index is the enum value masked to 0–31, e.g. value 2 sets bit value 4; adding a
		// key already held leaves keys unchanged.
		keys |= (uint)1 << ((int)key & 31); //key offset 5 bit
	}

	public bool hasKey (KeyColors key) {
		return (keys & (1 << ((int)key))) != 0;
	}

	public void consumeKey (KeyColors key) {
		
		if (key == KeyColors.GREEEN) {
			greenKey.GetComponent<RawImage> ().color = hidden;
		} else if (key == KeyColors.RED) {
			redKey.GetComponent<RawImage> ().color = hidden; 
		} 
		
		// Clears the same bit, so one consume removes a key however many times it was picked up.
		keys &= ~((uint)1 << ((int)key & 31)); 
	}
}
