using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine and game state, and an in-process server stand-in whose
/// replies each test sets. Frames advance only through the engine stand-in.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly WorldServer Server = new WorldServer();

    protected GameTest()
    {
        Frames.Reset();
        ResetStatics();
        GameConfig.API_URL = "http://127.0.0.1:" + Server.Start() + "/api/";
    }

    public void Dispose()
    {
        Server.Stop();
        Frames.Reset();
    }

    /// <summary>
    /// Drops the game's lazy singletons and static listeners, as a new run of the game starts with none.
    /// </summary>
    private static void ResetStatics()
    {
        foreach (Type type in typeof(Player).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly && (field.FieldType == type || typeof(Delegate).IsAssignableFrom(field.FieldType)))
                {
                    field.SetValue(null, null);
                }
            }
        }
    }

    /// <summary>
    /// Sets the reply of a call key ("name" or "name?param=value") from a JSON context and items.
    /// </summary>
    protected void Reply(string key, string context, string items = "[]")
    {
        Server.Set(key, "{\"context\":" + context + ",\"items\":" + items + "}");
    }

    /// <summary>
    /// Runs frames in real time until the condition holds (server replies arrive on other threads).
    /// </summary>
    protected static void Until(Func<bool> condition, double seconds = 10)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            Thread.Sleep(2);
            Frames.Step(0.02f);
        }
    }

    /// <summary>
    /// Runs frames for the given game time.
    /// </summary>
    protected static void Run(float seconds, float step = 0.05f)
    {
        for (float t = 0; t < seconds; t += step)
        {
            Frames.Step(step);
        }
    }

    protected static T Make<T>(string name = null, Transform parent = null, Action<T> setup = null, bool active = true) where T : Component
    {
        return SceneBuilder.Make(name ?? typeof(T).Name, parent, setup, active);
    }

    /// <summary>
    /// A local player read from a server record (JSON object), as general.getPlayer gives it.
    /// </summary>
    protected static Player LocalPlayer(string record)
    {
        UrbanGame game = UrbanGame.Instance != null ? UrbanGame.Instance : Make<UrbanGame>();
        game.ReceivedPlayerData(Json(record), new Items(null));
        return UrbanPlayers.Instance.Player;
    }

    /// <summary>
    /// A Properties decoded from JSON the way the API client decodes replies.
    /// </summary>
    protected static Properties Json(string json)
    {
        return new Properties(Decode(json));
    }

    protected static object Decode(string json)
    {
        return typeof(UrbanAPIClient).GetMethod("Decode", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Invoke(null, new object[] { System.Text.Json.JsonDocument.Parse(json).RootElement });
    }
}
