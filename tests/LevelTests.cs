/*
 * Plays the Tutorial and later levels through Session and checks level behaviour from end to end:
 * enemy choices, spawner rules, keys, triggers, doors and gates, the boss warning, portals with
 * their saved progress, and the pause menu. Each test starts a scene and steers the player by
 * placing it or holding keys. It then advances the game with Run or RunUntil and asserts on
 * component state, positions, pathfinding map tiles or saved files.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ARoamerFleesANearPlayerThenTurnsAgainOnceThePlayerIsAway() {
        Session.Start("Tutorial");
        SpawnEnemies spawner = Session.Get<SpawnEnemies>("Game");
        // Only entry 0 of spawner.enemy is left here, and only entry 1 in the next test. The
        // component read from the spawned enemy differs to match: AI here and EnemyAIVariant
        // there.
        spawner.enemy = new[] { spawner.enemy[0] };
        AI enemy = spawner.SpawnEnemy(900, new Vector3(0, 1.3f, 0)).GetComponent<AI>();

        Session.Run(3);
        Assert.Equal(State.FLEE, enemy.state);
        // After three runs the roamer must be fleeing and must have moved up from its spawn height
        // of 1.3.
        Assert.True(enemy.transform.position.y > 1.3f);
        Session.Place("Player", 0, -8);
        // With the player moved down to y -8, the roamer is expected to return to ROAM with a
        // fresh, positive travel time.
        Assert.True(Session.RunUntil(() => enemy.state == State.ROAM && enemy.travelTimeLeft > 0, 40));
    }

    [Fact]
    public void AChaserFollowsANearPlayer() {
        Session.Start("Tutorial");
        SpawnEnemies spawner = Session.Get<SpawnEnemies>("Game");
        spawner.enemy = new[] { spawner.enemy[1] };
        EnemyAIVariant enemy = spawner.SpawnEnemy(900, new Vector3(0, 3, 0)).GetComponent<EnemyAIVariant>();

        Session.Run(20);
        // This kind is also expected in FLEE, yet it must have come down from its start at y 3 to
        // below 2.9.
        Assert.Equal(State.FLEE, enemy.state);
        Assert.True(enemy.transform.position.y < 2.9f);
    }

    // In the map's corner tile some of the headings tried lead off the map.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void AnEnemyOnTheMapsCornerTileStillPicksAHeading(int kind) {
        Session.Start("Tutorial");
        SpawnEnemies spawner = Session.Get<SpawnEnemies>("Game");
        spawner.enemy = new[] { spawner.enemy[kind] };
        GameObject enemy = spawner.SpawnEnemy(900, new Vector3(0, 6, 0));
        // Reads travelTimeLeft from AI when the enemy has one, else from EnemyAIVariant, so both
        // InlineData kinds share one check.
        System.Func<int> left = () => enemy.GetComponent<AI>()?.travelTimeLeft ?? enemy.GetComponent<EnemyAIVariant>().travelTimeLeft;

        Session.Run(1);
        enemy.transform.position = new Vector3(-20.5f, -12.5f, 0);
        // Three times over, the travel time must run out, and a single further run must give a
        // positive one again, so each new heading is picked from the corner.
        for (int i = 0; i < 3; i++) {
            Assert.True(Session.RunUntil(() => left() <= 0, 40));
            Session.Run(1);
            Assert.True(left() > 0);
        }
    }

    [Fact]
    public void TheBossPatrolsFollowsAVisiblePlayerAndGoesBackWhenItLosesSight() {
        Session.Start("Tutorial");
        WaypointPatrolAI boss = Session.Get<WaypointPatrolAI>("Boss");

        Session.Run(100);
        // After 100 runs the boss is expected at x -15.5 to three decimals, and below y 6.
        Assert.Equal(-15.5f, boss.transform.position.x, 3);
        Assert.True(boss.transform.position.y < 6);
        Session.Place("Player", -18.5f, 3.5f);
        Session.Run(25);
        // Path's last point is expected at the player's spot once the player is placed in view.
        // After the player moves to the origin, it must become the second waypoint, waypoints[1].
        Assert.Equal(new Vector3(-18.5f, 3.5f, 0), boss.Path.Last());
        Session.Place("Player", 0, 0);
        Session.Run(60);
        Assert.Equal(boss.waypoints[1].position, boss.Path.Last());
    }

    [Fact]
    public void TheSpawnerPlacesEnemiesOutOfViewInsideTheLevel() {
        Session.Start("Tutorial", spawning: true);
        SpawnEnemies spawner = Session.Get<SpawnEnemies>("Game");
        Camera view = Session.Get<Camera>("Main Camera");

        Assert.True(Session.RunUntil(() => spawner.enemies.Count > 0, 200));
        // low and high are the world corners of the camera view, taken from viewport points (0,0)
        // and (1,1). The spawn must lie outside that rectangle, yet within x -20 to 20 and y -12
        // to 12.
        Vector3 at = spawner.enemies[0].transform.position, low = view.ViewportToWorldPoint(Vector3.zero), high = view.ViewportToWorldPoint(Vector3.one);
        Assert.False(low.x <= at.x && at.x <= high.x && low.y <= at.y && at.y <= high.y);
        Assert.InRange(at.x, -20, 20);
        Assert.InRange(at.y, -12, 12);
    }

    [Fact]
    public void TheSpawnerNeverKeepsElevenEnemiesTheFarthestGo() {
        Session.Start("Tutorial");
        SpawnEnemies spawner = Session.Get<SpawnEnemies>("Game");
        // Ten enemies go at x -5 to 4 along y 6, then an eleventh at (8, -10). After one run the
        // count must be back to ten, with the far one removed.
        for (int i = 0; i < 10; i++) spawner.SpawnEnemy(900, new Vector3(i - 5, 6, 0));
        GameObject farthest = spawner.SpawnEnemy(900, new Vector3(8, -10, 0));

        Session.Run(1);
        Assert.Equal(10, spawner.enemies.Count);
        // farthest == null uses UnityEngine.Object's operator, which is true for a destroyed
        // object; Assert.Null compares the plain reference and would not see it.
        Assert.True(farthest == null);
    }

    [Theory]
    [InlineData(0, 6, true)]
    [InlineData(30, 0, false)]
    [InlineData(-20.5, 0, false)]
    [InlineData(-2, 0, false)]
    public void ASpawnPointMustLieInsideTheBoundsAndSeeABoundsWallToItsLeft(float x, float y, bool valid) {
        Session.Start("Tutorial");

        // Only (0, 6) is expected valid. x 30 lies past the -20 to 20 range that the spawner test
        // expects of spawns, and -20.5 just past its left edge.
        Assert.Equal(valid, Session.Get<SpawnEnemies>("Game").validPosition(new Vector3(x, y, 0)));
    }

    [Fact]
    public void AKeyIsPickedUpAndItsTriggerConsumesItAndSlidesTheDoor() {
        Session.Start("Tutorial");
        Inventory inventory = Session.Get<Inventory>("Player");
        RawImage icon = Session.Get<RawImage>("HasGreenKey");
        // Tile [31, 13] is expected blocked before the green door slides and walkable after, so
        // the test also checks the pathfinding map.
        Assert.False(Pathfinder2D.Instance.Map[31, 13].walkable);

        Session.Hold(KeyCode.A);
        Session.Run(40);
        // After 40 runs holding A, the green key must be in the inventory, its icon at alpha 1 and
        // the key object gone.
        Assert.True(inventory.hasKey(KeyColors.GREEEN));
        Assert.Equal(1, icon.color.a);
        Assert.Null(Session.Find("GreenKey"));
        Session.Place("Player", 6.5f, 0);
        Session.Hold(KeyCode.D);
        Session.Run(20);
        Session.Hold();
        // After Hold() with no keys and 130 runs, the trigger must have taken the key: it leaves
        // the inventory, the icon returns to alpha 0 and the door ends at y 4.5.
        Session.Run(130);
        Assert.False(inventory.hasKey(KeyColors.GREEEN));
        Assert.Equal(0, icon.color.a);
        Assert.Equal(4.5f, Session.Find("GreenDoor").transform.position.y, 3);
        Assert.True(Pathfinder2D.Instance.Map[31, 13].walkable);
    }

    [Fact]
    public void ATriggerWithoutItsKeyDoesNothingAndWithItTurnsTheGate() {
        Session.Start("Tutorial");
        RotateAction gate = Session.Get<RotateAction>("RedGate");

        Session.Place("Player", -6.5f, 0);
        Session.Hold(KeyCode.A);
        Session.Run(40);
        // The first visit to the trigger comes before the trip north with W, and the gate must
        // still be at angle 0.
        Assert.Equal(0, gate.angle);
        Session.Place("Player", 0, 2.5f);
        Session.Hold(KeyCode.W);
        Session.Run(20);
        Session.Place("Player", -6.5f, 0);
        Session.Hold(KeyCode.A);
        Session.Run(150);
        // On the second visit the gate must reach 90 degrees, the red key must be used up and tile
        // [10, 13] must open.
        Assert.Equal(90, gate.angle, 3);
        Assert.False(Session.Get<Inventory>("Player").hasKey(KeyColors.RED));
        Assert.True(Pathfinder2D.Instance.Map[10, 13].walkable);
    }

    [Fact]
    public void TheSwitchTurnsItsBarOnContact() {
        Session.Start("Tutorial");

        Session.Hold(KeyCode.S);
        Session.Run(40);
        Session.Hold();
        Session.Run(120);
        // The Switch's angle must reach 80 after the player is sent down with S and the keys are
        // released.
        Assert.Equal(80, Session.Get<RotatingObject>("Switch").angle, 3);
    }

    [Fact]
    public void TheWarningRisesAsABossThatCanEatThePlayerComesNear() {
        Session.Start("Tutorial");
        RawImage warning = Session.Get<RawImage>("Warning");
        Assert.Equal(0, warning.color.a);

        Session.Place("Player", -9, 3);
        Session.Run(1);
        float distance = ((Vector2)(Session.Find("Boss").transform.position - Session.Find("Player").transform.position)).magnitude;
        // The alpha is expected at 1 - distance / 10; for example a distance of 4 units gives 0.6.
        Assert.Equal(1 - distance / 10, warning.color.a, 2);
        // A Size of 10000 is meant to leave the boss unable to eat the player, and the warning
        // must go back to 0.
        Session.Get<Sized>("Player").Size = 10000;
        Session.Run(1);
        Assert.Equal(0, warning.color.a);
    }

    [Fact]
    public void ThePortalSavesTheSizeAsScoreUnlocksAndLoadsTheNextLevelByName() {
        Session.Start("Tutorial");
        Sized player = Session.Get<Sized>("Player");

        Session.Place("Player", 14, 0);
        Session.Hold(KeyCode.D);
        Assert.True(Session.RunUntil(() => Session.Scene == "Level 1", 50));
        Progress progress = Session.Get<StaticGameObject>("StaticGameObject").progress;
        // The score for level index 0 must equal the player's Size as a float, to one decimal. One
        // level must be unlocked, and progress.dat must hold the same count as JSON.
        Assert.Equal((float)player.Size, progress.highScore[0], 1);
        Assert.Equal(1, progress.unlockedLevels);
        Assert.Contains("\"unlockedLevels\":1", Session.Saved("progress.dat"));
    }

    [Fact]
    public void TheLastLevelsPortalLoadsTheMainMenuByBuildIndexKeepingTheBetterScore() {
        // Starts Level 2 with progress JSON whose highScore[2] is already 9000 and whose
        // unlockedLevels is 2.
        Session.Start("Level 2", "{\"highScore\":[0,0,9000],\"level\":1,\"unlockedLevels\":2}");

        Session.Place("Player", 14, 0);
        Session.Hold(KeyCode.D);
        Assert.True(Session.RunUntil(() => Session.Scene == "MainMenu", 50));
        Progress progress = Session.Get<StaticGameObject>("StaticGameObject").progress;
        // The stored 9000 is kept and newHighScore stays false, while unlockedLevels still rises
        // from 2 to 3.
        Assert.Equal(9000, progress.highScore[2]);
        Assert.False(progress.newHighScore);
        Assert.Equal(3, progress.unlockedLevels);
    }

    [Fact]
    public void ThePauseMenuTogglesResumesRestartsAndGoesToTheMainMenu() {
        Session.Start("Level 1");

        Session.Hold(KeyCode.Escape);
        Session.Run(1);
        Session.Hold();
        Session.Click("PauseOverlay", "ToggleMusic");
        Session.Click("PauseOverlay", "ToggleSound");
        // Both toggles must be written together to settings.dat as JSON, and the Music label must
        // grey to 0.5.
        Assert.Equal("{\"music\":false,\"sound\":false}", Session.Saved("settings.dat"));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Session.Get<Text>("Music").color);
        Session.Click("PauseOverlay", "OnResume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Session.Find("PauseOverlay"));

        // The player is moved to (2, 2) so that Restart can be seen putting it back at the origin.
        Session.Place("Player", 2, 2);
        Session.Hold(KeyCode.Escape);
        Session.Run(1);
        Session.Hold();
        Session.Click("PauseOverlay", "Restart");
        Session.Run(3);
        Assert.Equal("Level 1", Session.Scene);
        Assert.Equal(Vector3.zero, Session.Find("Player").transform.position);
        Assert.Null(Session.Find("RestartScene"));

        Session.Hold(KeyCode.Escape);
        Session.Run(1);
        Session.Click("PauseOverlay", "OnMainMenu");
        Session.Run(1);
        Assert.Equal("MainMenu", Session.Scene);
    }
}
