/*
 * Exercises the deck list screen, the new-deck popup, deck rows used as toggles, the multiplayer
 * deck chooser and the Deck model itself. LoadDecks feeds collections.getDecks through
 * UrbanCollections and waits, so the screens built afterwards read the loaded decks. A second
 * LoadDecks replaces those decks, and the screens are expected to follow after a frame. DeckJson
 * gives every deck the same known sums, which the asserted texts and Deck properties reuse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeckTests : GameTest
{
    private static string Card(int pc, int level)
    {
        // Power is twice the level and damage equals it, so levels 1 to 3 sum to the 12 power and
        // 6 damage checked below.
        return "{\"id_player_character\":" + pc + ",\"name\":\"C" + pc + "\",\"level\":" + level + ",\"power\":" + 2 * level + ",\"damage\":" + level + "}";
    }

    // Cards id*10+1..3 at levels 1..3: 6 stars, 12 power, 6 damage.
    private static string DeckJson(int id, string name, bool current = false)
    {
        int[] levels = { 1, 2, 3 };
        // For id 2, deckValue is 21#22#23 and the cards are C21 to C23.
        return "{\"id\":" + id + ",\"name\":\"" + name + "\",\"deckValue\":\"" + string.Join("#", levels.Select(l => id * 10 + l)) + "\",\"nbCards\":3,\"isCurrentDeck\":"
            + (current ? "true" : "false") + ",\"characters\":[" + string.Join(",", levels.Select(l => Card(id * 10 + l, l))) + "]}";
    }

    private void LoadDecks(string decks)
    {
        Reply("collections.getCollection", "{}");
        Reply("collections.getDecks", "{}", "[" + decks + "]");
        bool done = false;
        UrbanCollections.Instance.RefreshCollectionsAndPlayersDeck(-1, () => done = true);
        Until(() => done);
    }

    private static Decks MakeDecks(GameObject newDeckPopup = null)
    {
        // The screen is built inactive, and InitDecks runs before it is switched on.
        Decks screen = Make<Decks>(active: false, setup: d =>
        {
            d.deckPrefab = Make<DeckUI>(active: false).gameObject;
            d.cardDetailsPanel = Make<CardDetails>(active: false);
            d.newDeckPopup = newDeckPopup;
        });
        screen.InitDecks();
        screen.gameObject.SetActive(true);
        return screen;
    }

    private static string[] Texts(params TMPro.TMP_Text[] labels)
    {
        return labels.Select(l => l.text).ToArray();
    }

    [Fact]
    public void TheDeckListShowsTheDecksAndFollowsTheirChanges()
    {
        LoadDecks(DeckJson(1, "Alpha") + "," + DeckJson(2, "Beta", true));
        Decks screen = MakeDecks();
        DeckUI[] rows = screen.decksContent.GetComponentsInChildren<DeckUI>();
        Assert.Equal(new[] { "Alpha", "3", "6", "12", "6" }, Texts(rows[0].nameTxt, rows[0].cardCountTxt, rows[0].starsTxt, rows[0].powerTxt, rows[0].damageTxt));
        // Each row's switch state follows isCurrentDeck, and Beta is current.
        Assert.Equal(new[] { false, true }, rows.Select(r => r.isOn));

        rows[1].OnLongPressCard(2);
        CardDetails details = screen.cardDetailsPanel;
        Assert.True(details.gameObject.activeSelf);
        // Long-pressing index 2 of Beta opens the third card, C23 at level 3.
        Assert.Equal(new[] { "C23", "3" }, Texts(details.nameTxt, details.levelTxt));

        LoadDecks(DeckJson(2, "Beta", true) + "," + DeckJson(3, "Gamma"));
        Frames.Step(0.02f);
        DeckUI[] after = screen.decksContent.GetComponentsInChildren<DeckUI>();
        Assert.Equal(new[] { "Beta", "Gamma" }, after.Select(r => r.nameTxt.text));
        // After the reload Alpha's row is gone, and Beta keeps the same DeckUI object, now listed
        // first.
        Assert.Same(rows[1], after[0]);
    }

    [Fact]
    public void ANewDeckIsSavedFromTheSelectionAndListed()
    {
        Make<CameraEffectMng>();
        LoadDecks(DeckJson(2, "Beta", true));
        UrbanCollections.Instance.AddCardToSelection(new InCollectionCard(Json("{\"id_player_character\":31}")));
        // Card 31 is added to the selection, and the decks are reloaded before the popup is made.
        LoadDecks(DeckJson(2, "Beta", true));
        NewDeckPopup popup = Make<NewDeckPopup>(active: false, setup: p =>
        {
            p.tween = Make<EasyTween>(parent: p.transform);
            p.tween.onExitEnd.AddListener(p.OnEndOfExit);
        });
        Decks screen = MakeDecks(popup.gameObject);
        screen.OnNewDeck();
        Assert.True(CameraEffectMng.Instance.IsBlurred);
        popup.UpdateBtn();
        Assert.False(popup.createBtn.interactable);
        popup.nameInputField.text = "Aggro";
        popup.UpdateBtn();
        // Create stays disabled until a name is entered.
        Assert.True(popup.createBtn.interactable);

        Reply("collections.savePreset", "{\"presetID\":9}");
        popup.OnCreate();
        Until(() => UrbanCollections.Instance.GetDecks().Count == 2);
        // Until waits for the save to add the second deck; the extra half second lets the popup
        // close.
        Run(0.5f);
        Deck deck = UrbanCollections.Instance.GetDecks()[1];
        Assert.Equal((9L, "Aggro", 4), (deck.Id, deck.Name, deck.NbCards));
        // The new deck holds Beta's cards 21 to 23 plus the selected 31, four in all, and takes id
        // 9 from the savePreset reply.
        Assert.Equal("[21,22,23,31]", Server.Calls.Last().parameters["characters"].ToJsonString());
        Assert.Equal("Aggro", screen.decksContent.GetComponentsInChildren<DeckUI>()[1].nameTxt.text);
        Assert.False(popup.gameObject.activeSelf || CameraEffectMng.Instance.IsBlurred);
    }

    [Fact]
    public void ADeckRowInAChooserReportsItsDeckWhenSwitchedOn()
    {
        ToggleGroup group = Make<ToggleGroup>();
        DeckItemList item = Make<DeckItemList>(parent: group.transform, setup: i => i.toggleButton = Make<ToggleButton>(parent: i.transform));
        Deck deck = new Deck(Json(DeckJson(1, "Alpha")));
        item.SetDeckItem(deck);
        // SetDeckItem fills the labels and gives the toggle the ToggleGroup of the row's parent.
        Assert.Equal(("Alpha", "3", group), (item.deckNameTxt.text, item.deckCountTxt.text, item.toggleButton.group));

        List<Deck> chosen = new List<Deck>();
        item.OnChooseDeck += chosen.Add;
        item.OnValueChanged(false);
        item.OnValueChanged(true);
        // OnValueChanged(false) reports nothing; true reports the row's deck once.
        Assert.Same(deck, Assert.Single(chosen));
    }

    [Fact]
    public void ChoosingADeckForAMultiplayerRoomSwitchesItOnTheServer()
    {
        Player player = LocalPlayer("{\"id\":1,\"name\":\"Rex\",\"room\":{\"id\":4}}");
        Room room = player.GetRoom();
        LoadDecks(DeckJson(1, "Alpha") + "," + DeckJson(2, "Beta", true));
        MultiPlayersListView view = Make<MultiPlayersListView>(setup: v => v.deckLinePrefab = Make<DeckLine>(active: false));
        // The fight button is disabled here so that Until below can see it re-enabled after the
        // server answers.
        view.fightButton.interactable = false;
        DeckLine[] lines = view.decksContent.GetComponentsInChildren<DeckLine>();
        Assert.Equal(new[] { "Alpha", "6", "12", "6", "3" }, Texts(lines[0].name, lines[0].stars, lines[0].power, lines[0].damage, lines[0].charCount));
        Color green = new Color(0.8f, 1, 0.8f);
        // The green tint marks the current deck, which is Beta at first.
        Assert.Equal(new[] { Color.white, green }, lines.Select(l => l.background.color));

        Reply("collections.loadSavedPreset", "{}");
        lines[0].OnChoseDeck();
        // Choosing Alpha moves the current flag in the room's decks at once, before the server
        // reply.
        Assert.Equal(new[] { true, false }, room.Decks.Select(d => d.IsCurrentDeck));
        Until(() => view.fightButton.interactable);
        Frames.Step(0.02f);
        Assert.Equal(1L, (long)Server.Calls.Last().parameters["presetID"]);
        lines = view.decksContent.GetComponentsInChildren<DeckLine>();
        // After a frame the rows are rebuilt, with Alpha now green.
        Assert.Equal(new[] { green, Color.white }, lines.Select(l => l.background.color));
        Assert.Equal("Rex", view.playersTxt.text);
    }

    [Fact]
    public void DeckRules()
    {
        Deck server = new Deck(Json(DeckJson(1, "Alpha", true)));
        Assert.Equal((6, 12, 6), (server.Stars, server.Power, server.Damage));
        Assert.Equal(new long[] { 11, 12, 13 }, server.GetCardsID());
        // Equality holds when only id, name and deckValue are given, and fails on another name.
        Assert.Equal(server, new Deck(Json("{\"id\":1,\"name\":\"Alpha\",\"deckValue\":\"11#12#13\"}")));
        Assert.NotEqual(server, new Deck(Json("{\"id\":1,\"name\":\"Other\",\"deckValue\":\"11#12#13\"}")));

        Deck copy = new Deck("Copy", server);
        // A named copy gets id 0, counts as new, keeps three cards and shows 0 stars.
        Assert.Equal((0L, 3, true, false, 0), (copy.Id, copy.NbCards, copy.IsNew, copy.IsWaitingForAnID, copy.Stars));
        // The copy shares the card objects with its source.
        Assert.Same(server.GetCards()[0], copy.GetCards()[0]);
        copy.AddCard(new InCollectionCard(Json(Card(14, 1))));
        copy.AddCard(new InCollectionCard(Json(Card(14, 1))));
        // Adding card 14 twice keeps one.
        Assert.Equal(new long[] { 11, 12, 13, 14 }, copy.GetCardsID());
        Assert.Equal(new Deck(Json("{\"id\":0,\"name\":\"Copy\",\"deckValue\":\"11#12#13#14\"}")), copy);
        copy.RemoveCard(server.GetCards()[1]);
        Assert.Equal(new long[] { 11, 13, 14 }, copy.GetCardsID());
        // After card 12 is removed, the copy no longer equals a deck built from 11#13#14.
        Assert.NotEqual(new Deck(Json("{\"id\":0,\"name\":\"Copy\",\"deckValue\":\"11#13#14\"}")), copy);

        copy.IsNew = false;
        Deck waiting = new Deck(copy);
        // A copy of a deck that is neither new nor given an id waits for an id.
        Assert.Equal((0L, false, true), (waiting.Id, waiting.IsNew, waiting.IsWaitingForAnID));
        copy.Id = 0;
        // Once Id is assigned, even to 0, neither the deck nor a copy of it waits for an id.
        Assert.False(copy.IsWaitingForAnID || new Deck(copy).IsWaitingForAnID);
        Deck kept = new Deck(server);
        Assert.Equal((true, false, false), (kept.IsCurrentDeck, kept.IsNew, kept.IsWaitingForAnID));
        // Copying the server deck keeps it current and equal to the source, neither new nor
        // waiting.
        Assert.Equal(server, kept);
    }
}
