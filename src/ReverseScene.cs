/*
 * Holds the scene name that Restart carries across the DummyScene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReverseScene : MonoBehaviour {
	
	public string BackScene;
}
