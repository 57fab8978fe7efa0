/*
 * Drives the player through the Tutorial to check input, dashing, eating, fights, its skin, scale
 * and decay, and an enemy's death; the last test checks Traits on its own. Most tests fetch the
 * player's Sized component, then hold keys or set values, run a set number of steps and assert on
 * Size, traits, position, sprite or found objects. The Traits test builds one directly, with no
 * scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void KeysPushThePlayerSpaceDashesOnceTheCameraLeadsAndEscapePauses() {
        Session.Start("Tutorial");
        Sized player = Session.Get<Sized>("Player");
        double size = player.Size;

        Session.Hold(KeyCode.S, KeyCode.Space);
        Session.Run(20);
        Assert.True(player.transform.position.y < -0.5f);
        // Holding S and Space must move the player below y -0.5 and cost exactly 100 Size, with
        // the camera more than 0.1 below the player.
        Assert.Equal(size - 100, player.Size, 2);
        Assert.True(Session.Find("Main Camera").transform.position.y < player.transform.position.y - 0.1f);
        Session.Hold(KeyCode.Escape);
        Session.Run(1);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Session.Find("PauseOverlay"));
    }

    [Fact]
    public void ThePlayerEatsFoodAndABossItOutgrewWhoseEventsRun() {
        Session.Start("Tutorial");
        Sized player = Session.Get<Sized>("Player");

        Session.Hold(KeyCode.D);
        Session.Run(40);
        Assert.Null(Session.Find("Food"));
        // After the player eats, Size must be 2500 and each trait 2.
        Assert.Equal(2500, player.Size, 2);
        Assert.Equal(new Vector3(2, 2, 2), player.traits);

        Session.Hold();
        player.Size = 4000;
        Session.Place("Boss", player.transform.position.x, 1);
        Session.Run(100);
        Assert.Null(Session.Find("Boss"));
        // At Size 4000 the player is to eat the boss. Size must then be 7000, 3000 more, with no
        // uncontrolled enemies left and the green door above y 1.
        Assert.Equal(7000, player.Size, 1);
        Assert.Empty(Session.Get<SpawnEnemies>("Game").NonControlledEnemies);
        Assert.True(Session.Find("GreenDoor").transform.position.y > 1);
    }

    [Theory]
    [InlineData(0, "none")]
    [InlineData(3, "eaten")]
    [InlineData(-0.5, "killed")]
    public void AFightIsWonByTheLargerAggressionWeightedSize(float aggression, string outcome) {
        Session.Start("Tutorial");
        Sized player = Session.Get<Sized>("Player");
        GameObject enemy = Session.Get<SpawnEnemies>("Game").SpawnEnemy(900, new Vector3(0, 6, 0));
        // Both sides are at 900, the number also passed to SpawnEnemy, so aggression alone
        // decides. 0 gives no result, 3 lets the player eat the enemy, and -0.5 gets the player
        // killed, with a death message shown and no Resume.
        player.Size = 900;
        player.addAggression(aggression);
        Session.Run(2);

        enemy.transform.position = player.transform.position + new Vector3(0.8f, 0);
        Session.Run(1);
        Assert.Equal(outcome == "eaten", enemy == null);
        Assert.Equal(outcome == "killed", Session.Find("Player") == null);
        Assert.Equal(outcome == "killed", Session.Find("DeathMessage") != null && Session.Find("Resume") == null);
    }

    [Fact]
    public void ThePlayersSkinFollowsItsDominantTrait() {
        Session.Start("Tutorial");
        Sized player = Session.Get<Sized>("Player");
        SpriteRenderer skin = Session.Get<SpriteRenderer>("Player");

        Assert.Equal("white", skin.sprite.name);
        // Each trait added is larger than the one before (2, then 4, then 9), and the expected
        // sprite changes with every call.
        player.addAggression(2);
        Assert.Equal("red", skin.sprite.name);
        player.addSpeed(4);
        Assert.Equal("yellow", skin.sprite.name);
        player.addNoDecay(9);
        Assert.Equal("green", skin.sprite.name);
    }

    [Fact]
    public void ScaleFollowsTheCubeRootSizeDecaysAndAFallenEnemyFadesCracksAndIsRemoved() {
        Session.Start("Tutorial");
        Sized player = Session.Get<Sized>("Player");
        double size = player.Size;
        Session.Run(10);
        Assert.True(player.Size < size);
        // localScale.x must be the cube root of Size divided by 300; for example a Size of
        // 27,000,000 gives a scale of 1.
        Assert.Equal((float)(Math.Cbrt(player.Size) / 300), player.transform.localScale.x, 5);

        SpawnEnemies spawner = Session.Get<SpawnEnemies>("Game");
        GameObject enemy = spawner.SpawnEnemy(900, new Vector3(5, 6, 0));
        Session.Run(2);
        enemy.GetComponent<Sized>().SpendEnergy(100);
        Session.Run(20);
        Assert.Equal(SizedStates.DEAD, enemy.GetComponent<Sized>().state);
        Assert.True(enemy.GetComponent<SpriteRenderer>().color.r < 0.9f);
        // enemy == null becomes true through UnityEngine.Object's operator once the object is
        // destroyed. The particles are then expected to appear and be removed in turn.
        Assert.True(Session.RunUntil(() => enemy == null, 100));
        Assert.DoesNotContain(enemy, spawner.enemies);
        Assert.NotNull(Session.Find("Particles(Clone)"));
        Assert.True(Session.RunUntil(() => Session.Find("Particles(Clone)") == null, 60));
    }

    [Fact]
    public void TraitsAddUpAndGiveTheirShares() {
        Traits traits = new Traits();
        traits.AddSpeed(1);
        traits.AddAggression(2);
        traits.AddNoDecay(1);

        Assert.Equal(new[] { 1f, 2, 1 }, new[] { traits.GetSpeed(), traits.GetAggression(), traits.GetNoDecay() });
        // Each ratio is the trait over their sum of 4: 1/4, 2/4 and 1/4.
        Assert.Equal(new[] { 0.25f, 0.5f, 0.25f }, new[] { traits.GetSpeedRatio(), traits.GetAggressionRatio(), traits.GetNoDecayRatio() });
    }
}
