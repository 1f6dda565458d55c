using System.IO;
using GamePlayer;
using Xunit;

// Every game shares the engine's static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game started through the player, as the start command starts it, with its own saved-value file.</summary>
public sealed class TestGame
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Player Player;
    public readonly string SaveFile;

    TestGame(string saveFile)
    {
        SaveFile = saveFile;
        Player = new Player(Output);
        Player.Start(saveFile);
    }

    /// <summary>A new player: an empty saved-value file.</summary>
    public static TestGame Start(int seed = 1)
    {
        string file = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
        UnityEngine.Random.InitState(seed);
        return new TestGame(file);
    }

    /// <summary>The same player started again, with what was saved.</summary>
    public TestGame Restart() => new TestGame(SaveFile);

    /// <summary>Runs typed lines, as the start command reads them.</summary>
    public TestGame Do(params string[] lines)
    {
        foreach (string line in lines) Player.Execute(line);
        return this;
    }

    /// <summary>What `screen` prints now.</summary>
    public string Screen()
    {
        int from = Output.GetStringBuilder().Length;
        Player.PrintScreen();
        return Output.ToString().Substring(from);
    }
}
