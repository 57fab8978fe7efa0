/*
 * Main menu driver. Start loads saved progress and settings from the StaticGameObject singleton,
 * looks up the three canvases, toggle labels and level buttons by name, and colours them from the
 * settings and unlocked progress. Button handlers play a click when sound is enabled, then switch
 * the active canvas, flip and save a setting, or load a scene by name from levels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {

	private static Color colorDisabled = new Color (0.5f, 0.5f, 0.5f), colorEnabled = new Color (1f, 1f, 1f);

	/// <summary>
	/// White for enabled, half grey for disabled; the pause menu reuses it for its toggles.
	/// </summary>
	public static Color Bool2Color (bool b) {
		return b ? colorEnabled : colorDisabled;
	}

	/// <summary>
	/// Order matters: index i matches levelButtons, scores, progress.highScore, SelectLevel and the
	/// Continue lookup.
	/// </summary>
	public static string[] levels = new string[] {
		"Tutorial",
		"Level 1",
		"Level 2"
	};

	public StaticGameObject staticObject;
	public Text music;
	public Text sound;

	private GameObject mainMenu;
	private GameObject selectLevel;
	private GameObject credits;

	/// <summary>
	/// Sized from levels but filled in Start from three hard-coded object names, so both must
	/// change together.
	/// </summary>
	private Image[] levelButtons = new Image[levels.Length];
	public AudioSource buttonSounds;
	public Text[] scores;
	// Use this for initialization
	void Start()
	{

		staticObject = StaticGameObject.Instance;
		staticObject.LoadGame ();
		staticObject.LoadSettings ();
		
		mainMenu = GameObject.Find ("MenuCanvas");
		selectLevel = GameObject.Find ("SelectLevelCanvas");
		credits = GameObject.Find ("CreditsCanvas");
		
		music = GameObject.Find ("Music").GetComponentInChildren<Text> ();
		sound = GameObject.Find ("Sound").GetComponentInChildren<Text> ();
		levelButtons [0] = GameObject.Find ("Tutorial").GetComponentInChildren<Image> ();
		levelButtons [1] = GameObject.Find ("Level 1").GetComponentInChildren<Image> ();
		levelButtons [2] = GameObject.Find ("Level 2").GetComponentInChildren<Image> ();

		EnableMainMenu (false);
		music.color = Bool2Color (staticObject.settings.music);
		sound.color = Bool2Color (staticObject.settings.sound);
		// Music playback is paused or resumed only here; ToggleMusic saves and recolours without
		// touching the AudioSource.
		if (staticObject.settings.music) {
			staticObject.GetComponent<AudioSource> ().UnPause ();
		} else {
			staticObject.GetComponent<AudioSource> ().Pause ();
		}

		// scores needs at least as many entries as levels.
		for (int i = 0; i < levelButtons.Length; i++) {
			scores [i].text = "" + staticObject.progress.highScore [i];
			// Level i is unlocked when unlockedLevels is at least i, e.g. unlockedLevels 1 unlocks
			// Tutorial and Level 1.
			levelButtons [i].color = Bool2Color (staticObject.progress.unlockedLevels >= i);
		}
	}

	void PlaySound () {
		if (staticObject.settings.sound) {
			buttonSounds.Play ();
		}
	}
	public void StartOnClick (){
		PlaySound ();
		SceneManager.LoadScene (levels [0]);
	}

	public void ContinueOnClick () {
		PlaySound ();
		// Wraps the saved level index, e.g. level 4 with three levels loads index 1, "Level 1".
		SceneManager.LoadScene (levels [staticObject.progress.level % levels.Length]);
	}

	public void EnableSelectLevel () {
		PlaySound ();
		mainMenu.SetActive (false);
		credits.SetActive (false);
		selectLevel.SetActive (true);
	}

	public void EnableMainMenu (bool loud = true) {
		if (!loud) {
			PlaySound ();
		}
		selectLevel.SetActive (false);
		credits.SetActive (false);
		mainMenu.SetActive (true);
	}

	public void EnableCredits () {
		PlaySound ();
		mainMenu.gameObject.SetActive (false);
		selectLevel.gameObject.SetActive (false);
		credits.gameObject.SetActive (true);
	}

	public void ExitOnClick () {
		PlaySound ();
		Application.Quit ();
	}

	public void ToggleMusic () {
		PlaySound ();
		staticObject.settings.music = !staticObject.settings.music;
		staticObject.SaveSettings ();
		music.color = Bool2Color (staticObject.settings.music);
	}

	public void ToggleSound () {
		// The flag is flipped before PlaySound, so the click is heard only when sound is being
		// turned on.
		staticObject.settings.sound = !staticObject.settings.sound;
		staticObject.SaveSettings ();
		PlaySound ();
		sound.color = Bool2Color (staticObject.settings.sound);
	}
	public void PrevPage ()
	{
		PlaySound ();
	}
	
	public void NextPage ()
	{
		PlaySound ();
	}

	/// <summary>
	/// A locked level still plays the click but loads nothing.
	/// </summary>
	public void SelectLevel (int i) {
		PlaySound ();
		if (staticObject.progress.unlockedLevels >= i) {
			SceneManager.LoadScene (levels [i]);
		}
		
	}
}
