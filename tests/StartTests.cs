/*
 * Starts a stub world server from a JSON file, points the API URL at the port it returns and
 * builds the first scene. After the social login fails with an error popup, going back must load
 * local player 1 from that server with its name and clintz.
 */
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BackOnTheLoginScreenLoadsTheLocalPlayerFromTheServer()
    {
        WorldServer world = new WorldServer(File.ReadAllText("../../../../stubs/GameServer/world.json"));
        GameConfig.API_URL = "http://127.0.0.1:" + world.Start() + "/api/";
        Selravex.Vendetta.LoginScreen screen = SceneBuilder.MakeFirstScene();
        Frames.Step(0.02f);
        screen.OnFBLogin();
        ErrorPopup error = (ErrorPopup)PopupMng.Instance.popups[1];
        Until(() => error.gameObject.activeSelf);
        Assert.Equal(Facebook.Unity.FB.NotAvailable, error.errorText.text);
        screen.OnBack();
        Until(() => UrbanPlayers.Instance.Player.Id == 1);
        Assert.Equal("Rex", UrbanPlayers.Instance.Player.Name);
        Assert.Equal(1200, UrbanPlayers.Instance.Player.Clintz);
        world.Stop();
    }
}
