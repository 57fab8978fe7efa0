/*
 * Keeps one persistent object that holds the player's progress and settings, stores both as JSON
 * files under the persistent data path, and pauses or resumes the attached music to match the
 * settings. Start must run first: it publishes the instance, grabs the AudioSource that
 * UpdateMusicState needs, loads both files and then opens the main menu scene. Scores come in
 * through AddScore, which only changes memory, so SaveGame has to be called to keep them.
 */
using UnityEngine;
using System.IO;

public class StaticGameObject : MonoBehaviour {
    private AudioSource music;

    public static StaticGameObject Instance;

    public Progress progress = new Progress();
    public Settings settings = new Settings();

    /// <summary>
    /// Captured once when the object is created; GetScore compares progress.level with numOfLevels
    /// - 1.
    /// </summary>
    private int numOfLevels = MainMenuController.levels.Length;

    public static string PROGRESS_PATH = Application.persistentDataPath + "/progress.dat";
    public static string SETTINGS_PATH = Application.persistentDataPath + "/settings.dat";

	void Start() {
		Instance = this;
        music = GetComponent<AudioSource>();
        // Keeps this object, its music and its data alive when MainMenu replaces the current
        // scene.
        DontDestroyOnLoad(gameObject);
        LoadGame();
        LoadSettings();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        UpdateMusicState();
    }

    public void LoadSettings() {
        if (File.Exists(SETTINGS_PATH)) {
            settings = JsonUtility.FromJson<Settings>(File.ReadAllText(SETTINGS_PATH));
        }
        else {
            settings.music = true;
            settings.sound = true;
        }

        UpdateMusicState();
    }

    public void SaveSettings() {
        File.WriteAllText(SETTINGS_PATH, JsonUtility.ToJson(settings));
        UpdateMusicState();
    }

    public void SaveGame () {
        File.WriteAllText(PROGRESS_PATH, JsonUtility.ToJson(progress));
    }

    public void LoadGame () {
        bool loaded = false;
        if(File.Exists(PROGRESS_PATH)) {
            try {
                // A read or parse error is swallowed here, so a broken file falls through to the
                // reset below.
                progress = JsonUtility.FromJson<Progress>(File.ReadAllText(PROGRESS_PATH));
                loaded = progress != null;
            }
            catch (System.Exception) {
            }
            if (progress == null) {
                progress = new Progress();
            }
        }

        // Missing, unreadable or null progress all end with zero scores and no unlocked levels.
        if (!loaded) {
            progress.score = 0;

            for (int i = 0; i < progress.highScore.Length; i++) {
                progress.highScore[i] = 0;
            }
            progress.level = 0;
            progress.unlockedLevels = 0;
            progress.newHighScore = false;
        }

        UpdateMusicState();
    }

    public void ResetScore() {
        progress.score = 0;
        progress.level = 0;
        progress.newHighScore = false;
    }

    public void AddScore(int level, float score) {
        // The running total adds every recorded level score, until ResetScore sets it back to 0.
        progress.score += score;
        if (score > progress.highScore[level]) {
            progress.highScore[level] = score;
            progress.newHighScore = true;
        }

        progress.level = level;
        // Only raises the unlock count: finishing level 2 with 1 unlocked gives 3, while replaying
        // level 0 with 3 unlocked keeps 3.
        if (level + 1 >= progress.unlockedLevels) {
            progress.unlockedLevels = level + 1;
        }
    }

    /// <summary>
    /// This returns the total only once the last level has been recorded, that is when level is
    /// the last level's index, and 0 before that.
    /// </summary>
    public float GetScore () {
        if(progress.level == numOfLevels - 1) {
            return progress.score;
        }
        return 0;

    }

    public float GetCurrentScore () {
        return progress.score;
    }

    public void UpdateMusicState() {
        if(settings.music) {
            music.UnPause();
        }
        else {
            music.Pause();
        }
    }
}


[System.Serializable]
public class Progress {
    public float score;
    public float[] highScore = new float[MainMenuController.levels.Length];
    public int level;
    public int unlockedLevels;
    public bool newHighScore;


    public float HighScoreSum {
        get {
            float sum = 0;
            for (int i = 0; i < highScore.Length; i++) {
                sum += highScore[i];
            }
            return sum;
        }
    }
}

[System.Serializable]
public class Settings {
    public bool music;
    public bool sound;
}
