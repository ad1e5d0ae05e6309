/*
 * Checks the room info panel's rules, deck-list and rankings tabs against canned replies to
 * battles.getBattleRuleDescription. Replies are queued under the call name plus a content query,
 * so each tab's content kind gets its own answer. Open builds the panel with its tab UIs, closes
 * it, picks the rule through the local player's room, reopens it and waits for the description
 * request. Settle waits for a call count and for the network flag to drop, and later counts
 * include that first request.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RoomsInfoTests : GameTest
{
    private const string Call = "battles.getBattleRuleDescription";

    /// <summary>
    /// The $$$ raw string keeps single and double braces as literal JSON and interpolates only
    /// triple braces; presets decides whether the deck-lists tab is offered, and rankings true
    /// shows the rankings button.
    /// </summary>
    private static string Description(string presets)
    {
        return $$$"""{"rulesData":{"dates":{"startingDate":1767225600,"endingDate":1767830400},"scoringRules":["Win: 3","Loss: 1"],"rulesCustom":"Custom","pillzLifeSettings":"12 Pillz","restrictions":"No bans","prizesList":["1st: 500","2nd: 200"],"prizesCustom":"Bonus"},"contents":{"rankings":true,"presets":{{{presets}}}}}""";
    }

    /// <summary>
    /// The info panel as the hub holds it, closed, then opened on a room of the given rule.
    /// </summary>
    private RoomsInfo Open(long rule, string description)
    {
        Make<UrbanGame>();
        Reply(Call + "?content=description", description);
        // The template parent is inactive, so the row and more-line templates stay hidden.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        RoomsInfo info = Wired<RoomsInfo>("RoomsInfo", null, r =>
        {
            r.roomSelection = Make<RoomSelection>();
            r.rulesUI = Make<RulesUI>("RulesUI", r.rulesPanel.transform);
            r.ladderUI = Make<LadderUI>("LadderUI", r.laddersPanel.transform);
            r.presetsUI = Make<PresetsUI>("PresetsUI", r.presetsPanel.transform, p => p.PresetLine = Wired<PresetLineUI>("PresetLine", prefabs.transform, l =>
            {
                l.clanFieldUI = Make<ClanFieldUI>("Clans", l.transform);
                l.MoreLine = Make<MorePresetLine>("MoreLine", prefabs.transform).gameObject;
            }).gameObject);
            // Every button gets an Image and a label so the tests can read its sprite and text.
            foreach (Button b in r.GetComponentsInChildren<Button>(true))
            {
                b.gameObject.AddComponent<Image>();
                Make<TextMeshProUGUI>("Label", b.transform);
            }
        });
        // Closed first, the panel is then opened on the picked rule, which brings the one
        // description request Settle(1) waits for.
        info.ClosePanel();
        Pick(rule);
        info.OpenPanel();
        Settle(1);
        return info;
    }

    private static T Wired<T>(string name, Transform parent, Action<T> setup) where T : Component
    {
        return Make<T>(name, parent, c =>
        {
            // Each public Sprite field gets a sprite named after the field, so sprite swaps can be
            // checked by identity.
            foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Sprite)))
            {
                f.SetValue(c, new Sprite { name = f.Name });
            }
            setup(c);
        });
    }

    private static void Pick(long rule)
    {
        // The room and its battle rule share the given id.
        LocalPlayer("{\"room\":{\"id\":" + rule + ",\"battleRule\":{\"id\":" + rule + "}}}");
    }

    private void Settle(int calls)
    {
        // The count is read under a lock on the call list, and waiting on the loading flag lets
        // the reply's handling finish.
        Until(() => { lock (Server.Calls) return Server.Calls.Count == calls; });
        Until(() => !UrbanGame.Instance.IsNetworkLoading);
    }

    private string Sent(int index)
    {
        // For example, the first call gives the call name followed by
        // {"battleRuleID":12,"content":"description"}.
        return Server.Calls[index].name + Server.Calls[index].parameters.ToJsonString();
    }

    private static string Label(Component c)
    {
        return c.GetComponentInChildren<TextMeshProUGUI>(true).text;
    }

    private static string Date(long unix)
    {
        // Formats the way the panel does: local time, "f" pattern, culture of the current locale
        // code.
        return DateTimeOffset.FromUnixTimeSeconds(unix).LocalDateTime.ToString("f", CultureInfo.GetCultureInfo(Loc.I.GetCurrentLocaleCode()));
    }

    [Fact]
    public void RulesTabShowsTheModesRulesAndAsksAgainAfterClosing()
    {
        RoomsInfo info = Open(12, Description("false"));
        RulesUI ui = info.rulesUI;
        Assert.Equal(Call + """{"battleRuleID":12,"content":"description"}""", Sent(0));
        Assert.True(info.gameObject.activeSelf && info.rulesPanel.activeSelf);
        Assert.Equal("Coliseum :", ui.rulesTitle.text);
        Assert.Equal("Starting Date : " + Date(1767225600) + "\nEnding Date : " + Date(1767830400), ui.otherRulesTitle.text);
        // Each section is preceded by two line breaks, and list items are joined by one.
        Assert.Equal("\n\nWin: 3\nLoss: 1\n\nCustom\n\n12 Pillz\n\nNo bans", ui.staffBanText.text);
        Assert.Equal("\n\n1st: 500\n2nd: 200\n\nBonus", ui.prizesText.text);
        Assert.True(info.laddersButton.gameObject.activeSelf);
        Assert.Equal("Rankings", Label(info.laddersButton));
        Assert.False(info.presetsButton.gameObject.activeSelf);
        // The button of the active tab shows the enabledButton sprite.
        Assert.Same(info.enabledButton, info.rulesButton.GetComponent<Image>().sprite);

        // Closing clears the stored rules and texts, so loading rule 12 again without a request
        // leaves the dates empty.
        info.ClosePanel();
        Assert.False(info.gameObject.activeSelf || info.rulesPanel.activeSelf || info.laddersButton.gameObject.activeSelf);
        Assert.Empty(RoomsInfoProperties.instance.GetRules().scoringRules);
        Assert.Equal("", ui.staffBanText.text);
        ui.LoadRules(12);
        Assert.Equal("Starting Date : \nEnding Date : ", ui.otherRulesTitle.text);

        // Rule 4 replies in another shape: introduction and description, then rules, floorData and
        // prizes per day, week and month.
        Reply(Call + "?content=description", """{"rulesData":{"introduction":"Intro","description":"Desc","rules":["R1"],"floorData":["F1"],"prizes":{"day":["D"],"week":["W"],"month":["M"]}}}""");
        Pick(4);
        info.OpenPanel();
        Settle(2);
        Assert.Equal("Survivor :", ui.rulesTitle.text);
        Assert.Equal("Intro\n\nDesc", ui.staffBanText.text);
        Assert.Equal("\nR1", ui.prizesText.text);
        Assert.Equal("\nF1", ui.jackpotText.text);
        Assert.Equal("\nDay :\nD\n\nWeek :\nW\n\nMonth :\nM", ui.notesText.text);

        // The Training rule 2 shows built-in text and sends no request, so the count stays 2.
        info.ClosePanel();
        Pick(2);
        info.OpenPanel();
        Assert.Equal("Training :", ui.rulesTitle.text);
        Assert.StartsWith("The Training mode", ui.mainRulesText.text);
        Assert.Equal(2, Server.Calls.Count);
    }

    [Fact]
    public void AnErrorReplyLeavesTheRulesEmpty()
    {
        // Console.Error is captured to show that the error reply logs no exception, and restored
        // in finally for the tests that follow.
        TextWriter console = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            RoomsInfo info = Open(12, """{"error":true,"errorMsg":"No rules"}""");
            Assert.Equal("", info.rulesUI.rulesTitle.text + info.rulesUI.otherRulesTitle.text + info.rulesUI.staffBanText.text + info.rulesUI.prizesText.text);
        }
        finally
        {
            Console.SetError(console);
        }
        Assert.DoesNotContain("Exception", log.ToString());
    }

    private static string Deck(int id, string name, bool canCopy)
    {
        return $$$"""{"id":{{{id}}},"name":"{{{name}}}","player":{"name":"Ann"},"starSum":20,"powerSum":30,"damageSum":25,"totalCharacters":8,"score":90,"clans":[{"id":1,"name":"Bangers"}],"characters":[{"id":11,"name":"Ace"},{"id":12,"name":"Bo"}],"canCopy":{{{(canCopy ? "true" : "false")}}},"missingCharacters":[12]}""";
    }

    /// <summary>
    /// An open panel with its deck-lists tab shown from a reply holding two lists.
    /// </summary>
    private RoomsInfo OpenPresets(bool keyed = false)
    {
        RoomsInfo info = Open(12, Description("true"));
        string top = """{"name":"Top","list":[""" + Deck(7, "Rush", true) + "," + Deck(8, "Wall", false) + "]}";
        string week = """{"name":"Week","list":[""" + Deck(9, "Burn", true) + "," + Deck(10, "Mill", true) + "]}";
        // keyed sends the two lists as an object keyed by name instead of an array; both shapes
        // must show the same rows.
        Reply(Call + "?content=presets", keyed ? """{"presets":{"Top":""" + top + ""","Week":""" + week + "}}" : """{"presets":[""" + top + "," + week + "]}");
        info.OnPresetsClick();
        // Settle(2) counts the description request from Open plus this presets request.
        Settle(2);
        return info;
    }

    private static PresetLineUI[] Rows(RoomsInfo info)
    {
        return info.presetsUI.GetComponentsInChildren<PresetLineUI>();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DeckListsTabShowsEachListsDecks(bool keyed)
    {
        RoomsInfo info = OpenPresets(keyed);
        Assert.Equal(Call + """{"battleRuleID":12,"content":"presets"}""", Sent(1));
        Assert.Equal(new[] { false, true, false }, new[] { info.rulesPanel, info.presetsPanel, info.laddersPanel }.Select(p => p.activeSelf));
        PresetLineUI[] rows = Rows(info);
        Assert.Equal(2, rows.Length);
        PresetLineUI row = rows[0];
        Assert.Equal(new[] { "Rush", "by", "Ann", "20", "30", "25", "90", "8" },
            new[] { row.nameText, row.separator, row.creator, row.starCount, row.powerCount, row.damagesCount, row.scoreCount, row.charsCount }.Select(t => t.text));
        Assert.Contains("Bangers", row.clanFieldUI.clansContent.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));
        // A copyable deck shows CanCopyImg at 1.5 scale; the other row shows CantCopyImg.
        Assert.Same(row.CanCopyImg, row.CanCopy.sprite);
        Assert.Equal(1.5f, row.CanCopy.transform.localScale.x);
        Assert.Same(rows[1].CantCopyImg, rows[1].CanCopy.sprite);
        Assert.Equal(new[] { "Top", "Week" }, new[] { Label(info.firstPresetsBtn), Label(info.secondPresetsBtn) });
        info.DisplaySecondPreset();
        Frames.Step(0.02f);
        Assert.Equal(new[] { "Burn", "Mill" }, Rows(info).Select(r => r.nameText.text));

        // After reopening, which fetches the description again, an empty presets reply leaves no
        // rows and shows the empty label.
        Reply(Call + "?content=presets", "{}");
        info.ClosePanel();
        info.OpenPanel();
        Settle(3);
        info.OnPresetsClick();
        Settle(4);
        Assert.Empty(Rows(info));
        Assert.True(info.presetsUI.empty.gameObject.activeSelf);
        Assert.Equal("No item to display", info.presetsUI.empty.text);
    }

    [Fact]
    public void ATapOnADeckListsItsCardsAndCopiesIt()
    {
        SceneBuilder.MakePopups();
        RoomsInfo info = OpenPresets();
        PresetLineUI row = Rows(info)[0];
        Transform list = row.transform.parent;
        // A press and release 2 pixels apart still count as a tap, which inserts a MorePresetLine
        // right after the row.
        row.OnPointerDown(new PointerEventData { pressPosition = new Vector2(10, 10) });
        row.OnPointerUp(new PointerEventData { position = new Vector2(12, 10) });
        MorePresetLine more = list.GetChild(row.transform.GetSiblingIndex() + 1).GetComponent<MorePresetLine>();
        TextMeshProUGUI[] cards = more.cardsContent.GetComponentsInChildren<TextMeshProUGUI>();
        Assert.Equal(new[] { "Ace", "Bo" }, cards.Select(c => c.text));
        // Card 12 is listed in missingCharacters, and its colour is expected to differ from card
        // 11's.
        Assert.NotEqual(cards[0].color, cards[1].color);

        Reply("collections.copyPublicPreset", """{"successMsg":"Deck copied"}""");
        more.OnCopy();
        Settle(3);
        // The copy request names the deck by its id 7, as Copied deck 7, with setAsDeck false.
        Assert.Equal("""{"publicPresetID":7,"presetName":"Copied deck 7","setAsDeck":false}""", Server.Calls[2].parameters.ToJsonString());
        Assert.Equal("Deck copied", PopupMng.Instance.GetComponentInChildren<InfoPopup>().infoText.text);
        Reply("collections.copyPublicPreset", """{"error":true,"errorMsg":"Deck list full"}""");
        more.OnCopy();
        Settle(4);
        // A refused copy shows the server's errorMsg in an ErrorPopup.
        Assert.Equal("Deck list full", PopupMng.Instance.GetComponentInChildren<ErrorPopup>().errorText.text);

        row.OnPointerDown(new PointerEventData { pressPosition = new Vector2(10, 10) });
        // A second tap on the same row removes the expanded line.
        row.OnPointerUp(new PointerEventData { position = new Vector2(10, 10) });
        Frames.Step(0.02f);
        Assert.True(more == null);
    }

    [Fact]
    public void RankingsTabShowsEachLadder()
    {
        RoomsInfo info = Open(12, Description("false"));
        Reply(Call + "?content=rankings", """{"rankings":[{"name":"Day","ranking":[{"name":"Ann","score":30},{"name":"Bo","score":20},{"name":"Cy","score":10}]},{"name":"Week","ranking":[{"name":"Di","score":90},{"name":"Ed","score":80},{"name":"Fa","score":70}]}]}""");
        info.OnLaddersClick();
        Settle(2);
        Assert.Equal(Call + """{"battleRuleID":12,"content":"rankings"}""", Sent(1));
        Assert.True(info.laddersPanel.activeSelf && !info.rulesPanel.activeSelf);
        Func<string[]> lines = () => info.ladderUI.ranksContent.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();
        // Each rank line reads position, name and score.
        Assert.Equal(new[] { "1. Ann 30", "2. Bo 20", "3. Cy 10" }, lines());
        // The ladder buttons take the list names; showing the second ladder swaps the lines after
        // a frame.
        Assert.Equal(new[] { "Day", "Week" }, new[] { Label(info.firstLadderBtn), Label(info.secondLadderBtn) });
        info.DisplaySecondLadder();
        Frames.Step(0.02f);
        Assert.Equal(new[] { "1. Di 90", "2. Ed 80", "3. Fa 70" }, lines());

        // An empty rankings reply after reopening leaves no lines and shows the empty label.
        Reply(Call + "?content=rankings", "{}");
        info.ClosePanel();
        info.OpenPanel();
        Settle(3);
        info.OnLaddersClick();
        Settle(4);
        Frames.Step(0.02f);
        Assert.Empty(lines());
        Assert.True(info.ladderUI.empty.gameObject.activeSelf);
    }
}
