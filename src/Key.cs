/*
 * Pickup that adds its color to the touching player's Inventory and then destroys itself.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
	public KeyColors color;

	private void OnTriggerEnter2D (Collider2D col)
	{
		if (col.gameObject.CompareTag ("Player")) {
			col.gameObject.GetComponent<Inventory> ().addKey (color);
			Destroy (gameObject);
		}
	}
}
