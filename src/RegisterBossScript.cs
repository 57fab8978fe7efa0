/*
 * Adds this object to the spawner's NonControlledEnemies list, which SpawnEnemies creates in
 * Awake.
 */
using UnityEngine;

public class RegisterBossScript : MonoBehaviour {

	void Start () {
        GameObject.Find ("Game").GetComponent<SpawnEnemies> ().NonControlledEnemies.Add (gameObject);
    }
}
