/*
 * Runs an IAction when the player enters holding the needed key, up to maxActivationCount times,
 * where -1 means unlimited.
 */
using UnityEngine;

public class KeyTrigger : MonoBehaviour {
    public IAction action;
    public KeyColors key;
    public bool consumesKey = true;
    private int activationCount;
    public int maxActivationCount = 1;

    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.CompareTag("Player") && col.GetComponent<Inventory>().hasKey(key)) {
            if (maxActivationCount == -1 || activationCount < maxActivationCount) {
            // The key is taken only when the action actually runs, not once the limit is reached.
            if (consumesKey) {
                    col.GetComponent<Inventory>().consumeKey(key);
            }
            activationCount++;
            action.PerformAction();
        }
        }
    }
}
