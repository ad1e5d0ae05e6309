using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BackOnTheLoginScreenLoadsTheLocalPlayerFromTheServer()
    {
        Server.Set("general.getPlayer", File.ReadAllText("../../../../stubs/GameServer/world.json").Split("\"general.getPlayer\":")[1].TrimEnd().TrimEnd('}'));
        Selravex.Vendetta.LoginScreen screen = SceneBuilder.MakeFirstScene();
        Frames.Step(0.02f);
        screen.OnBack();
        Until(() => UrbanPlayers.Instance.Player.Id == 1);
        Assert.Equal("Rex", UrbanPlayers.Instance.Player.Name);
        Assert.Equal(1200, UrbanPlayers.Instance.Player.Clintz);
    }
}
