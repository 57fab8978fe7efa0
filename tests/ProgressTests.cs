/*
 * Checks saved progress, settings and the main menu. It covers the scoring rules on a bare
 * StaticGameObject, boot from saved, missing or unreadable files, and the menu buttons.
 * Session.Start takes the scene, then optional progress JSON and settings JSON. The tests read
 * back components, the current scene and the saved files.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void AddScoreKeepsTheBestScorePerLevelAndOnlyRaisesTheUnlockedCount() {
        // Only Engine.Reset is called here, with no Session.Start, and the StaticGameObject is
        // built by hand.
        Engine.Reset();
        StaticGameObject game = new GameObject("StaticGameObject").AddComponent<StaticGameObject>();

        game.AddScore(1, 2000);
        game.AddScore(1, 1500);
        game.AddScore(0, 1200);

        // Level 1 keeps 2000 after the lower 1500, and level 0 gets 1200. unlockedLevels reaches 2
        // after the level-1 score and stays there. score sums every call: 2000 + 1500 + 1200 =
        // 4700.
        Assert.Equal(new float[] { 1200, 2000, 0 }, game.progress.highScore);
        Assert.Equal(2, game.progress.unlockedLevels);
        Assert.Equal(4700, game.progress.score);
    }

    [Fact]
    public void BootLoadsTheSavedFilesSetsTheMusicAndOpensTheMainMenu() {
        Session.Start("MainMenu", "{\"highScore\":[7,0,0],\"level\":1,\"unlockedLevels\":1}", "{\"music\":false,\"sound\":true}");
        StaticGameObject game = Session.Get<StaticGameObject>("StaticGameObject");

        Assert.Equal("MainMenu", Session.Scene);
        Assert.Equal(7, game.progress.highScore[0]);
        // The given settings turn music off, so the audio source must be silent.
        Assert.False(game.GetComponent<AudioSource>().isPlaying);
        Session.Click("MenuController", "StartOnClick");
        Session.Run(1);
        Assert.Equal("Tutorial", Session.Scene);
        // Assert.Same expects the very same StaticGameObject instance after Tutorial loads.
        Assert.Same(game, Session.Get<StaticGameObject>("StaticGameObject"));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("not json")]
    public void AMissingOrUnreadableProgressFileGivesAFreshProgress(string progress) {
        Session.Start("MainMenu", progress);
        StaticGameObject game = Session.Get<StaticGameObject>("StaticGameObject");

        Assert.Equal("MainMenu", Session.Scene);
        // A null or unparsable file must give three zero scores and no unlocked levels, with both
        // settings on and the music playing.
        Assert.Equal(new float[3], game.progress.highScore);
        Assert.Equal(0, game.progress.unlockedLevels);
        Assert.True(game.settings.music && game.settings.sound);
        Assert.True(game.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void MainMenuShowsScoresAndLocksSavesTogglesAndContinues() {
        Session.Start("MainMenu", "{\"highScore\":[5000,0,0],\"level\":1,\"unlockedLevels\":1}");

        Assert.Equal("5000", Session.Get<MainMenuController>("MenuController").scores[0].text);
        Session.Click("MenuController", "ToggleMusic");
        Session.Click("MenuController", "ToggleSound");
        Assert.Equal("{\"music\":false,\"sound\":false}", Session.Saved("settings.dat"));
        Assert.False(Session.Get<AudioSource>("StaticGameObject").isPlaying);
        Session.Click("MenuController", "EnableSelectLevel");
        Assert.Equal(new Color(1, 1, 1), Session.Get<Image>("Level 1").color);
        // With one level unlocked, Level 1 must show white and Level 2 grey at 0.5.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Session.Get<Image>("Level 2").color);
        Session.Click("MenuController", "EnableCredits");
        Assert.Null(Session.Find("SelectLevelCanvas"));
        Session.Click("MenuController", "EnableMainMenu");
        Assert.NotNull(Session.Find("MenuCanvas"));
        Session.Click("MenuController", "ExitOnClick");
        Assert.True(Application.quitRequested);
        Session.Click("MenuController", "ContinueOnClick");
        Session.Run(1);
        // With the saved level at 1, ContinueOnClick must load Level 1.
        Assert.Equal("Level 1", Session.Scene);
    }

    [Fact]
    public void ALockedLevelOnlyClicksAndAnUnlockedOneLoads() {
        Session.Start("MainMenu", "{\"highScore\":[0,0,0],\"level\":0,\"unlockedLevels\":1}");

        // With unlockedLevels at 1, clicking level 2 must leave the menu open, while level 1
        // loads.
        Session.Click("MenuController", "SelectLevel", "2");
        Session.Run(1);
        Assert.Equal("MainMenu", Session.Scene);
        Session.Click("MenuController", "SelectLevel", "1");
        Session.Run(1);
        Assert.Equal("Level 1", Session.Scene);
    }
}
