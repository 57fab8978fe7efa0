using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The stand-in's world is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestData
{
    // Points the persistent data folder at a temporary one before any script reads it.
    [ModuleInitializer]
    internal static void UseTemporaryFolder() =>
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests").FullName);
}

public class ProgressTests
{
    [Fact]
    public void AddScoreKeepsTheBestScorePerLevelAndOnlyRaisesTheUnlockedCount()
    {
        Engine.Reset();
        StaticGameObject game = new GameObject("StaticGameObject").AddComponent<StaticGameObject>();

        game.AddScore(1, 2000);
        game.AddScore(1, 1500);
        game.AddScore(0, 1200);

        Assert.Equal(new float[] { 1200, 2000, 0 }, game.progress.highScore);
        Assert.Equal(2, game.progress.unlockedLevels);
        Assert.Equal(4700, game.progress.score);
    }
}
