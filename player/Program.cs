using System;

namespace GamePlayer
{
    /// <summary>
    /// dotnet run --project player: starts the game and reads one action a line from standard input. Saved values go
    /// to the file that GAME_SAVE_FILE names (game-save.txt in the working folder by default); GAME_LOG=1 shows the
    /// game's Debug.Log lines on standard error.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            if (Environment.GetEnvironmentVariable("GAME_LOG") == "1") UnityEngine.Debug.Output = Console.Error;
            var player = new Player(Console.Out);
            player.Start(Environment.GetEnvironmentVariable("GAME_SAVE_FILE") ?? "game-save.txt");
            string line;
            while (!player.Ended && (line = Console.ReadLine()) != null) player.Execute(line);
            UnityEngine.PlayerPrefs.FlushIfDirty();
            return 0;
        }
    }
}
