using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does Unity's part for the first scene: builds it, runs frames, clicks the login screen's Back
/// button and waits for the hub data (the local player), then prints the player.
/// Usage: dotnet run --project Host -- http://127.0.0.1:PORT/api/
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0)
        {
            GameConfig.API_URL = args[0];
        }
        Selravex.Vendetta.LoginScreen loginScreen = SceneBuilder.MakeFirstScene();
        Frames.Step(0.02f);
        loginScreen.OnBack();

        Stopwatch clock = Stopwatch.StartNew();
        while (UrbanPlayers.Instance.Player.Id < 0)
        {
            if (clock.Elapsed.TotalSeconds > 20)
            {
                Console.Error.WriteLine("No player data from " + GameConfig.API_URL);
                return 1;
            }
            Thread.Sleep(10);
            Frames.Step(0.02f);
        }
        Player player = UrbanPlayers.Instance.Player;
        Console.WriteLine("Player: " + player.Name + ", level " + player.Level + ", " + player.Clintz + " Clintz");
        return 0;
    }
}
