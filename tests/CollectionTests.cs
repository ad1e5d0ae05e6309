/*
 * Drives the collection screen's clan filter, deck-format list, criteria popup, card filters and
 * owned-copies list against scripted server replies. Each test builds its objects with Make and
 * queues replies with Reply or Server.Set. It then triggers a refresh or a UI handler and waits
 * with Until, Run or Frames.Step. Finally it asserts on visible text, sprites, active flags and
 * the recorded Server.Calls. UrbanCollections.Instance carries the loaded collection and deck data
 * from Refresh into the objects built after it.
 */
using System;
using System.Linq;
using Selravex.Vendetta;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionTests : GameTest
{
    /// <summary>
    /// Comparing an Image's sprite against this shared instance is how the tests read whether a
    /// SpriteOnOff is in its on state.
    /// </summary>
    private static readonly Sprite On = Sprite.Create(null, new Rect(), Vector2.zero);

    // SceneBuilder cannot fill Sprite fields.
    private static SpriteOnOff Switch(Transform parent = null, bool active = true)
    {
        // The object stays inactive until image and onSprite are set, so SpriteOnOff's activation
        // runs with its fields already filled. Passing active as false keeps it inactive, as for
        // the star prefab.
        GameObject go = new GameObject("switch");
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        SpriteOnOff sprite = go.AddComponent<SpriteOnOff>();
        sprite.image = go.AddComponent<Image>();
        sprite.onSprite = On;
        go.SetActive(active);
        return sprite;
    }

    private static FiltersMng MakeFilters()
    {
        // The deck-format popup starts inactive, and its tween's exit end is hooked to OnEndOfExit
        // here. The format test expects the popup to be inactive half a second after it is closed.
        return Make<FiltersMng>(setup: f =>
        {
            f.clansCtgBtnSprite = Switch();
            f.othersCtfBtnSprite = Switch();
            f.gamemodeBtnSprite = Switch();
            f.prefabClanFilterBtn = Make<ClanFilterBtn>().gameObject;
            f.deckFormatItemPrefab = Make<DeckFormatItem>().gameObject;
            f.deckFormatPopup = Make<DeckFormatsPopup>(active: false, setup: p =>
            {
                p.criteriasItem = Make<CriteriaUI>().gameObject;
                p.oppeningTween = Make<EasyTween>(parent: p.transform);
                p.oppeningTween.onExitEnd.AddListener(p.OnEndOfExit);
            });
        });
    }

    private void Refresh(string clans, string decksContext = "{}")
    {
        // getCollection answers with an empty context and the given items, and getDecks with the
        // given context. The refresh callback sets done, and Until waits for it.
        Reply("collections.getCollection", "{}", clans);
        Reply("collections.getDecks", decksContext);
        bool done = false;
        UrbanCollections.Instance.RefreshCollectionsAndPlayersDeck(-1, () => done = true);
        Until(() => done);
    }

    [Fact]
    public void TheClanFilterRefreshesTheCollectionForTheChosenClan()
    {
        Make<UrbanGame>();
        ErrorPopup error = (ErrorPopup)SceneBuilder.MakePopups().popups[1];
        Make<SoundManager>();
        Make<CameraEffectMng>();
        // Three clans get ids 1 to 3, with 1, 2 and 3 cards owned out of 5 each. That makes the
        // totals checked below 1+2+3 = 6 owned and 3 times 5 = 15.
        Refresh("[" + string.Join(",", new[] { "Bangers", "Ghosts", "Leader" }.Select((name, i) =>
            "{\"id\":" + (i + 1) + ",\"name\":\"" + name + "\",\"totalOwnedDistinct\":" + (i + 1) + ",\"totalCharacters\":5}")) + "]");
        FiltersMng filters = MakeFilters();
        filters.LoadClansFilter();
        ClanFilterBtn[] buttons = filters.clansFilterContainer.GetComponentsInChildren<ClanFilterBtn>();
        // Leader is listed first although the reply sends it last; Bangers and Ghosts keep their
        // reply order.
        Assert.Equal(new[] { "Leader", "Bangers", "Ghosts" }, buttons.Select(b => b.nameTxt.text));
        Assert.Equal((6, 15), (UrbanCollections.Instance.OwnedCardCount, UrbanCollections.Instance.TotalCardCount));

        int changes = 0;
        filters.OnFiltersChange += () => changes++;
        // buttons[1] is Bangers, id 1. Switching it on raises OnFiltersChange once and requests
        // the collection with clanID 1.
        buttons[1].toggle.isOn = true;
        Until(() => changes == 1);
        Assert.Equal(1, filters.GetSelectedClan());
        Assert.Equal(1, (int)Server.Calls.Last(c => c.name == "collections.getCollection").parameters["clanID"]);

        // With the server stopped, choosing Ghosts ends in the error popup. The selected clan
        // stays 1 and no further change is raised.
        Server.Stop();
        buttons[2].toggle.isOn = true;
        Until(() => error.gameObject.activeSelf);
        Assert.Equal((1, 1), (filters.GetSelectedClan(), changes));
        filters.Reset();
        Assert.Equal(-1, filters.GetSelectedClan());
    }

    [Fact]
    public void GameModesListTheDeckFormatsAndShowTheirCriteria()
    {
        Make<CameraEffectMng>();
        string formats = "{\"deckFormats\":[{\"name\":\"Street\",\"valid\":VALID,\"criterias\":{\"size\":{\"description\":\"8 cards\"}},"
            + "\"errors\":{\"size\":false,\"clan\":true}},{\"name\":\"Pro\",\"errors\":{\"stars\":true}}]}";
        // The same two formats are loaded twice, with Street valid the first time and not valid
        // the second.
        Refresh("[]", formats.Replace("VALID", "true"));
        FiltersMng filters = MakeFilters();
        DeckFormatItem[] items = filters.deckformatItemsContainer.GetComponentsInChildren<DeckFormatItem>();
        Assert.Equal(new[] { "Street", "Pro" }, items.Select(i => i.nameTxt.text));
        Assert.True(items[0].validIcon.activeSelf);
        Refresh("[]", formats.Replace("VALID", "false"));
        // The second load keeps the same DeckFormatItem objects and only updates them, here hiding
        // Street's valid icon.
        Assert.Equal(items, filters.deckformatItemsContainer.GetComponentsInChildren<DeckFormatItem>());
        Assert.False(items[0].validIcon.activeSelf);

        items[0].OnClick();
        DeckFormatsPopup popup = filters.deckFormatPopup;
        Assert.True(popup.gameObject.activeSelf && CameraEffectMng.Instance.IsBlurred);
        CriteriaUI[] rows = popup.criteriaContent.GetComponentsInChildren<CriteriaUI>();
        // Street has size not in error and clan in error, giving one row switched on and one off,
        // in that order. Only size carries a description.
        Assert.Equal(new[] { true, false }, rows.Select(r => r.toggle.isOn));
        Assert.Equal("8 cards", rows[0].deckFormatDescriptionTxt.text);

        popup.OpenOrClose();
        // Closing takes time: half a second of play runs before the popup is inactive and the blur
        // is gone.
        Run(0.5f);
        Assert.False(popup.gameObject.activeSelf || CameraEffectMng.Instance.IsBlurred);
        items[1].OnClick();
        Frames.Step(0.02f);
        // Pro has a single error, stars, so after one frame the popup holds one row, switched off.
        Assert.False(Assert.Single(popup.criteriaContent.GetComponentsInChildren<CriteriaUI>()).toggle.isOn);
    }

    [Fact]
    public void CardFiltersFollowTheirTogglesAndCategoryButtons()
    {
        FiltersMng f = MakeFilters();
        int changes = 0;
        f.OnFiltersChange += () => changes++;
        foreach (Action<bool> toggle in new Action<bool>[] { f.OnCommonToggle, f.OnUncommonToggle, f.OnRareToggle, f.OnRebirthToggle, f.OnCollectorToggle,
            f.OnLegendaryToggle, f.OnStar1Toggle, f.OnStar2Toggle, f.OnStar3Toggle, f.OnStar4Toggle, f.OnStar5Toggle })
        {
            // Switching all eleven off raises eleven changes. With Rebirth and 4 stars switched on
            // below, the count reaches 13.
            toggle(false);
        }
        f.OnRebirthToggle(true);
        f.OnStar4Toggle(true);
        // Only Rebirth is on, yet the rarity filters also hold leader.
        Assert.Equal(new[] { "leader", "rebirth" }, f.GetRarityFilters());
        Assert.Equal((4, 13), (f.GetStarsFilters().Single(), changes));

        f.OnOwnedToggle(false);
        f.OnMissingToggle(true);
        // Each pair of owned and missing calls adds one change: 13 to 14 here, then 15 below.
        Assert.Equal((false, true, 14), (f.GetOwnedFilter(), f.GetMissingFilter(), changes));
        f.OnMissingToggle(false);
        f.OnOwnedToggle(true);
        Assert.Equal((true, false, 15), (f.GetOwnedFilter(), f.GetMissingFilter(), changes));

        f.OnClansCtgBtnClicked();
        f.OnOthersCtgBtnClicked();
        f.OnOthersCtgBtnClicked();
        f.OnGameModeCtgBtnClicked();
        // Clans once, Others twice and Game Mode once leave only the Others list shown. Its button
        // is the only one off the On sprite, so the On sprite goes with a hidden list.
        Assert.Equal(new[] { false, true, false }, new[] { f.clansFilters, f.othersFilters, f.gamemodeFilters }.Select(list => list.activeSelf));
        Assert.Equal(new[] { true, false, true }, new[] { f.clansCtgBtnSprite, f.othersCtfBtnSprite, f.gamemodeBtnSprite }.Select(b => b.image.sprite == On));
    }

    private static string Copies(params int[] levels)
    {
        // Builds one copy per level, with id_player_character 101, 102 and onward. Level 2 is rare
        // and any other level common, levelMax is one above the level, and only the first copy is
        // in a deck. Copies(1, 2, 3) thus gives levels 1 to 3, with copy 102 rare.
        return "[" + string.Join(",", levels.Select((level, i) => "{\"id\":42,\"id_player_character\":" + (101 + i) + ",\"name\":\"Rex\",\"rarity\":\""
            + (level == 2 ? "rare" : "common") + "\",\"level\":" + level + ",\"levelMax\":" + (level + 1) + ",\"in_deck\":" + (i == 0 ? "true" : "false") + "}")) + "]";
    }

    [Fact]
    public void TheOwnedListShowsTheCopiesOfACard()
    {
        Make<CameraEffectMng>();
        Sprite rare = Sprite.Create(null, new Rect(), Vector2.zero);
        rare.name = "rare";
        OwnedList list = Make<OwnedList>(setup: l =>
        {
            l.ownedItemPrefab = Make<OwnedItem>(active: false, setup: i =>
            {
                // Index 1 of the backgrounds is the rare sprite that the level-2 copy is expected
                // to show.
                i.backgroundsSprite = new[] { On, rare };
                i.starPrefab = Switch(null, false).gameObject;
                i.deckBtnSpriteOO = Switch(i.transform);
            }).gameObject;
            l.marketPopup = Make<MarketPopup>(active: false, setup: m => m.openingTween = Make<EasyTween>(parent: m.transform));
        });
        list.SetInCollectionCard(new InCollectionCard(Json("{\"id\":42}")));
        Func<OwnedItem[]> items = () => list.ownedContentTransform.GetComponentsInChildren<OwnedItem>();
        Action<string> send = reply =>
        {
            Server.Set("collections.getCharacterVariations", reply);
            bool done = false;
            APIRequest request = new APIRequest(() => done = true);
            list.AppendAdditionalRequest(request);
            // send replaces the getCharacterVariations reply and appends the list's own calls to a
            // new request. It then runs the request with no delay and waits for its callback.
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
            Until(() => done);
        };
        send("{\"context\":{},\"items\":" + Copies(1, 2, 3) + "}");
        // The list asks for card 42 with medium images.
        Assert.Equal("{\"characterID\":42,\"imageSize\":\"medium\"}", Server.Calls.Last().parameters.ToJsonString());
        OwnedItem item = items()[1];
        Assert.Equal(("Rex", rare), (item.nameTxt.text, item.backgroundImg.sprite));
        SpriteOnOff[] stars = item.starPanelTransform.GetComponentsInChildren<SpriteOnOff>();
        // The second copy is level 2 of levelMax 3, hence three stars with the first two on.
        Assert.Equal(new[] { true, true, false }, stars.Select(s => s.image.sprite == On));
        // Only the first copy is marked in_deck, so only its deck button shows the On sprite.
        Assert.Equal(new[] { true, false, false }, items().Select(i => i.deckBtnSpriteOO.image.sprite == On));

        InCollectionCard card = null;
        item.OnSellEvent += c => card = c;
        Reply("market.getCharactersPricesCurrent", "{}", "[{\"min\":30}]");
        item.OnSell();
        // OnSell fetches the market price and titles the market popup with the card name. The card
        // handed out through OnSellEvent is used below.
        Until(() => list.marketPopup.titleTxt.text == "Sell Rex");
        item.OnDeckButton();
        // The first deck-button press puts the card in the selection and shows On, with the camera
        // not blurred. The second press undoes both.
        Assert.True(card.IsInSelection && item.deckBtnSpriteOO.image.sprite == On && !CameraEffectMng.Instance.IsBlurred);
        item.OnDeckButton();
        Assert.False(card.IsInSelection || item.deckBtnSpriteOO.image.sprite == On);

        send("{\"context\":{\"error\":true},\"items\":[]}");
        // A reply with an error context leaves the three shown items in place.
        Assert.Equal(3, items().Length);
        send("{\"context\":{},\"items\":" + Copies(1, 2) + "}");
        Assert.Equal(2, items().Length);
        // With two copies, the third item object stays under the content but inactive.
        // GetComponentsInChildren skips inactive objects by default, so it finds two.
        Assert.False(list.ownedContentTransform.GetChild(2).gameObject.activeSelf);
    }
}
