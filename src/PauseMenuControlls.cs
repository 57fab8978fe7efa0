/*
 * Pause-menu buttons: resume through the player's Controls, return to MainMenu, toggle and save
 * music or sound with recoloured labels, or restart the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuControlls : MonoBehaviour {

	private StaticGameObject staticObject;
	private Text music;
	private Text sound;

	// Use this for initialization
	void Start () {		
		staticObject = GameObject.Find ("StaticGameObject").GetComponent<StaticGameObject> ();
		// The labels are Text components on the Music and Sound objects themselves, unlike the
		// main menu's child lookup.
		music = GameObject.Find ("Music").GetComponent<Text> ();
		sound = GameObject.Find ("Sound").GetComponent<Text> ();
	}
	
	public void OnResume () {
		GameObject.Find ("Player").GetComponent<Controls> ().UnPauseGame ();
	}
	
	public void OnMainMenu () {
		SceneManager.LoadScene ("MainMenu");
	}

	public void ToggleMusic () {
		staticObject.settings.music = !staticObject.settings.music;
		staticObject.SaveSettings ();
		music.color = MainMenuController.Bool2Color (staticObject.settings.music);
	}

	public void ToggleSound () {
		staticObject.settings.sound = !staticObject.settings.sound;
		staticObject.SaveSettings ();
		sound.color = MainMenuController.Bool2Color (staticObject.settings.sound);
	}

	public void Restart () {
		// Restart goes through DummyScene: the surviving RestartScene object carries the active
		// scene's name, and ReverseSceneActivate finds it by that name, destroys it and loads the
		// stored scene.
		GameObject reverseScene = new GameObject ("RestartScene");
		reverseScene.AddComponent<ReverseScene> ();
		reverseScene.GetComponent<ReverseScene> ().BackScene = SceneManager.GetActiveScene ().name;
		DontDestroyOnLoad (reverseScene);
		SceneManager.LoadScene ("DummyScene");
	}

	public void ExitGame () {
		SceneManager.LoadScene ("MainMenu");
	}
}
