/*
 * Checks how model objects take their fields from server JSON, and how an APIRequest runs its
 * APICalls against scripted replies. DoAPIRequestWithDelay sends the request after its delay. Each
 * call's callback then runs in the order the calls were added, followed by the request's own
 * success or failure callback.
 */
using System.Collections.Generic;
using Selravex.Vendetta;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void ServerDataIsConvertedIntoFieldsAndNeverOverwritesWithWhatDoesNotConvert()
    {
        Faction faction = new Faction(Json("{\"id\":3,\"name\":\"Red\"}"));
        // The unknown key is ignored, and construction still succeeds.
        Guild guild = new Guild(Json("{\"level\":4,\"currentXP\":300,\"unknown\":1}"));
        PlayerInBattle fighter = new PlayerInBattle(Json("{\"receiveGuildMessages\":true,\"level\":2}"));
        Assert.Equal((3, "Red"), (faction.Id, faction.Name));
        Assert.Equal((4, 300u), (guild.GetLevel(), guild.CurrentXP));
        Assert.True(fighter.ReceiveGuildMessages);
        Assert.Equal(2, fighter.Level);

        int updates = 0;
        fighter.OnUpdateModel += () => updates++;
        fighter.SetProperties(Json("{\"level\":3,\"clintz\":9}"));
        fighter.SetProperties(Json("{\"level\":3}"));
        fighter.SetProperties(null);
        // Only the first SetProperties changes a value (level 2 to 3), so OnUpdateModel fires
        // once; the repeat and the null give none.
        Assert.Equal(1, updates);

        Preset preset = new Preset(Json("{\"id\":7,\"player\":{\"name\":\"Bo\"}}"));
        Assert.Equal((7, "Bo"), (preset.id, preset.player.Name));
        Rules rules = new Rules(Json("{\"rules\":[\"a\"]}"));
        rules.SetProperties(Json("{\"rules\":[\"b\"]}"));
        // A second rules list is appended to the first, not put in its place.
        Assert.Equal(new[] { "a", "b" }, rules.rules);

        Make<LevelUpMng>();
        Player player = new Player(Json("{\"level\":5}"));
        List<(long, long)> ups = new List<(long, long)>();
        player.LevelUpEvent += (from, to) => ups.Add((from, to));
        // A LevelUpMng exists before the level is raised, and raising 5 to 7 gives one event
        // carrying both levels.
        player.Level = 7;
        Assert.Equal(new[] { (5L, 7L) }, ups);
    }

    [Fact]
    public void ARequestRunsEachCallbackInOrderThenItsOwn()
    {
        Reply("guilds.getGuild", "{\"name\":\"Owls\",\"level\":3}");
        Reply("players.getFriends", "{\"error\":true,\"errorMsg\":\"no\"}", "[{\"id\":4,\"ratio\":0.5}]");
        List<string> log = new List<string>();
        APIRequest request = new APIRequest(() => log.Add("request"), () => log.Add("failed"));
        request.AddApiCall(new APICall("guilds.getGuild", new Dictionary<string, object> { { "id", 8 } },
            (context, items) => log.Add(context.Get<string>("name") + context["level"].GetType().Name + items.allProperties.Length)));
        request.AddApiCall(new APICall("players.getFriends", null,
            (context, items) => log.Add(context.Get<string>("errorMsg") + items[0]["ratio"] + items[0]["id"].GetType().Name)));
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0.5f);
        Run(0.3f);
        // With a 0.5 s delay, nothing has been sent after 0.3 s.
        Assert.Empty(Server.Calls);
        Until(() => log.Count == 3);
        // An error context still reaches the call's success callback, with errorMsg and items, and
        // the request's success callback runs last.
        Assert.Equal(new[] { "OwlsInt640", "no0.5Int64", "request" }, log);
        Assert.Equal(new[] { "guilds.getGuild", "players.getFriends" }, Server.Calls.ConvertAll(c => c.name));
        Assert.Equal(8, (int)Server.Calls[0].parameters["id"]);
    }

    [Fact]
    public void WithNoServerEveryFailureCallbackRuns()
    {
        Server.Stop();
        List<string> log = new List<string>();
        APIRequest request = new APIRequest(() => log.Add("request"), () => log.Add("request failed"));
        request.AddApiCall(new APICall("a.b", null, (c, i) => log.Add("a"), () => log.Add("a failed")));
        request.AddApiCall(new APICall("c.d", null, (c, i) => log.Add("c"), () => log.Add("c failed")));
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);
        Until(() => log.Count == 3);
        // Every call's failure callback runs in order, then the request's.
        Assert.Equal(new[] { "a failed", "c failed", "request failed" }, log);
    }
}
