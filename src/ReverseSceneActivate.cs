/*
 * On start, reads the scene name from the RestartScene object that survived the load, destroys
 * that object and loads the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ReverseSceneActivate : MonoBehaviour {

	void Start () {
		
		GameObject reverseSceneObject = GameObject.Find ("RestartScene");
		
		string backScene = reverseSceneObject.GetComponent<ReverseScene> ().BackScene;
		Destroy (reverseSceneObject);
		
		SceneManager.LoadScene (backScene);
	}
}
