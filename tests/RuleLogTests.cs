/*
 * Tests for RuleLogView that register canned replies for the rule infos and battle history
 * requests, build a view through Request and read the log once it is written. The first test
 * checks the whole log, the order and parameters of the two calls, that the history fills the
 * player and room registries, and that asking again for the same room id sends nothing new. The
 * theory checks that a history error leaves only the infos block, for three rule formats.
 */
using UnityEngine;
using Xunit;

public class RuleLogTests : GameTest
{
    /// <summary>
    /// Logs in local player 1, builds the view and requests infos for room 3, whose battle rule has
    /// the given name; it returns only once the log text is non-empty.
    /// </summary>
    private RuleLogView Request(string rule, bool moreInfoButton = true)
    {
        LocalPlayer("""{"id":1,"name":"Rex"}""");
        // When moreInfoButton is false the field is set to null, so the view runs without that
        // button; otherwise the field is reassigned to itself.
        RuleLogView view = Make<RuleLogView>(setup: v => v.moreInfoButton = moreInfoButton ? v.moreInfoButton : null);
        view.RequestInfos(UrbanRooms.Instance.AddRoom(Json("{\"id\":3,\"battleRule\":{\"id\":3,\"name\":\"" + rule + "\"}}"), false));
        Until(() => view.logTxt.text != "");
        return view;
    }

    /// <summary>
    /// Builds one history entry against opponent 5 in room 9; a winner of 1 is the local player.
    /// </summary>
    private static string Battle(int winner, int life, int opponentLife, int score)
    {
        // The triple-dollar raw string interpolates only with triple braces, so single braces stay
        // literal JSON.
        return $$$"""{"id_player_winner":{{{winner}}},"opponent":{"id":5,"name":"Zed"},"room":{"id":9,"name":"Arena","battleRule":{"id":3,"name":"elo"}},"date":"2026-12-01 18:05:00","life_player":{{{life}}},"life_opponent":{{{opponentLife}}},"rule_score":{{{score}}},"points":5}""";
    }

    [Fact]
    public void BattleLogShowsTheRuleInfosAndTheLastBattles()
    {
        Reply("players.getBattleRuleInfos", """{"infos":{"elo":1234,"halloffame":{"elo":1300,"date":"2026-11-30"}}}""");
        Reply("players.getBattleHistoryPage", "{}", "[" + Battle(1, 7, 0, 12) + "," + Battle(5, 0, 4, -10) + "]");
        RuleLogView view = Request("elo");
        // Each battle line is the time, the opponent name, the life score in green when the winner
        // is player 1 and red otherwise, then the rule's score; Battle(5, 0, 4, -10) gives a red
        // 0-4 and ELO -10.
        string log = "<b>Infos elo :</b>\nCurrent : 1234 ELO\nBest : 1300 ELO 2026-11-30\n\n<b>Battles history :</b>\n"
            + "18:05 Zed <color=#33FF33>7-0</color> <b>ELO 12</b>\n18:05 Zed <color=#FF3333>0-4</color> <b>ELO -10</b>\n";
        Assert.Equal(log, view.logTxt.text);
        Assert.Equal(new[] { "players.getBattleHistoryPage", "players.getBattleRuleInfos" }, Server.Calls.ConvertAll(c => c.name));
        Assert.Equal("""{"page":0,"nbPerPage":25,"battleRuleID":3}""", Server.Calls[0].parameters.ToJsonString());
        Assert.Equal("""{"battleRuleID":3}""", Server.Calls[1].parameters.ToJsonString());
        // The history reply also registers the opponent and room 9 with their names.
        Assert.Equal("Zed", UrbanPlayers.Instance.GetPlayerByID(5).Name);
        Assert.Equal("Arena", UrbanRooms.Instance.AddRoom(Json("""{"id":9}"""), false).GetName());
        Assert.True(view.moreInfoButton.interactable);

        // Same room id 3 without a battle rule; after a short run the call count and log are
        // unchanged, so the view does not fetch again.
        view.RequestInfos(UrbanRooms.Instance.AddRoom(Json("""{"id":3}"""), false));
        Run(0.2f);
        Assert.Equal(2, Server.Calls.Count);
        Assert.Equal(log, view.logTxt.text);
    }

    [Theory]
    [InlineData("survivor", """{"score":3}""", "3 victories in the current serie\n")]
    [InlineData("normal", """{"day":{"battle_points":50,"national_rank_position":7,"national_progress":"+2"},"week":{"battle_points":300,"national_rank_position":9,"national_progress":"-1"}}""",
        "<b>day</b> : 50 Pts 7e (+2)\n<b>week</b> : 300 Pts 9e (-1)\n")]
    [InlineData("tourney", """[{"date_start":"2026-12-01 18:00:00","date_end":"2026-12-01 19:00:00","is_current":true,"score":{"score":40,"position":3}}]""",
        "<b>18:00-19:00 40Pts (3e)</b>\n")]
    public void AHistoryErrorLeavesTheRuleInfosOnly(string rule, string infos, string lines)
    {
        Reply("players.getBattleRuleInfos", "{\"infos\":" + infos + "}");
        Reply("players.getBattleHistoryPage", """{"error":true,"errorMsg":"No history"}""", "[" + Battle(1, 7, 0, 12) + "]");
        // The history error drops the history header and lines; survivor prints its score, normal
        // one line per period with points, rank and progress, tourney the current slot's times,
        // score and position.
        Assert.Equal("<b>Infos " + rule + " :</b>\n" + lines + "\n", Request(rule, false).logTxt.text);
    }
}
