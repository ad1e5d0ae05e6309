using System;
using System.Linq;
using Selravex.Vendetta;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionTests : GameTest
{
    private static readonly Sprite On = Sprite.Create(null, new Rect(), Vector2.zero);

    /// <summary>
    /// Built by hand: SceneBuilder cannot fill Sprite fields.
    /// </summary>
    private static SpriteOnOff Switch(string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        SpriteOnOff sprite = go.AddComponent<SpriteOnOff>();
        sprite.image = go.AddComponent<Image>();
        sprite.onSprite = On;
        go.SetActive(active);
        return sprite;
    }

    private static FiltersMng MakeFilters()
    {
        return Make<FiltersMng>(setup: f =>
        {
            f.clansCtgBtnSprite = Switch("clans");
            f.othersCtfBtnSprite = Switch("others");
            f.gamemodeBtnSprite = Switch("modes");
            f.clansTogglesGroup.allowSwitchOff = true;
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

    private void Refresh(string decksContext = "{}")
    {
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
        Reply("collections.getCollection", "{}", "[{\"id\":1,\"name\":\"Bangers\",\"totalOwnedDistinct\":2,\"totalCharacters\":5},"
            + "{\"id\":2,\"name\":\"Ghosts\",\"totalOwnedDistinct\":1,\"totalCharacters\":4},{\"id\":3,\"name\":\"Leader\",\"totalOwnedDistinct\":3,\"totalCharacters\":6}]");
        Refresh();
        FiltersMng filters = MakeFilters();
        filters.LoadClansFilter();
        ClanFilterBtn[] buttons = filters.clansFilterContainer.GetComponentsInChildren<ClanFilterBtn>();
        Assert.Equal(new[] { "Leader", "Bangers", "Ghosts" }, buttons.Select(b => b.nameTxt.text));
        Assert.Equal((6, 15), (UrbanCollections.Instance.OwnedCardCount, UrbanCollections.Instance.TotalCardCount));

        int changes = 0;
        filters.OnFiltersChange += () => changes++;
        buttons[1].toggle.isOn = true;
        Until(() => changes == 1);
        Assert.Equal(1, filters.GetSelectedClan());
        Assert.Equal(1, (int)Server.Calls.Last(c => c.name == "collections.getCollection").parameters["clanID"]);

        Server.Stop();
        buttons[2].toggle.isOn = true;
        Until(() => error.gameObject.activeSelf);
        Assert.StartsWith("Network error", error.errorText.text);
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
        Reply("collections.getCollection", "{}");
        Refresh(formats.Replace("VALID", "true"));
        FiltersMng filters = MakeFilters();
        DeckFormatItem[] items = filters.deckformatItemsContainer.GetComponentsInChildren<DeckFormatItem>();
        Assert.Equal(new[] { "Street", "Pro" }, items.Select(i => i.nameTxt.text));
        Assert.True(items[0].validIcon.activeSelf);
        Refresh(formats.Replace("VALID", "false"));
        Assert.Equal(items, filters.deckformatItemsContainer.GetComponentsInChildren<DeckFormatItem>());
        Assert.False(items[0].validIcon.activeSelf);

        items[0].OnClick();
        DeckFormatsPopup popup = filters.deckFormatPopup;
        Assert.True(popup.gameObject.activeSelf && CameraEffectMng.Instance.IsBlurred);
        CriteriaUI[] rows = popup.criteriaContent.GetComponentsInChildren<CriteriaUI>();
        Assert.Equal(new[] { true, false }, rows.Select(r => r.toggle.isOn));
        Assert.Equal(new[] { "8 cards", "" }, rows.Select(r => r.deckFormatDescriptionTxt.text));

        popup.OpenOrClose();
        Run(0.5f);
        Assert.False(popup.gameObject.activeSelf || CameraEffectMng.Instance.IsBlurred);
        items[1].OnClick();
        Frames.Step(0.02f);
        Assert.False(Assert.Single(popup.criteriaContent.GetComponentsInChildren<CriteriaUI>()).toggle.isOn);
    }

    [Fact]
    public void CardFiltersFollowTheirTogglesAndCategoryButtons()
    {
        FiltersMng filters = MakeFilters();
        int changes = 0;
        filters.OnFiltersChange += () => changes++;
        Action<bool>[] toggles = { filters.OnCommonToggle, filters.OnUncommonToggle, filters.OnRareToggle, filters.OnRebirthToggle,
            filters.OnCollectorToggle, filters.OnLegendaryToggle, filters.OnStar1Toggle, filters.OnStar2Toggle, filters.OnStar3Toggle,
            filters.OnStar4Toggle, filters.OnStar5Toggle };
        Assert.Equal(7, filters.GetRarityFilters().Length);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, filters.GetStarsFilters());
        foreach (Action<bool> toggle in toggles)
        {
            toggle(false);
        }
        Assert.Equal(11, changes);
        Assert.Equal(new[] { "leader" }, filters.GetRarityFilters());
        Assert.Empty(filters.GetStarsFilters());
        filters.OnRebirthToggle(true);
        filters.OnStar4Toggle(true);
        Assert.Equal(new[] { "leader", "rebirth" }, filters.GetRarityFilters());
        Assert.Equal(new[] { 4 }, filters.GetStarsFilters());

        changes = 0;
        filters.OnOwnedToggle(false);
        filters.OnMissingToggle(true);
        Assert.Equal((false, true, 1), (filters.GetOwnedFilter(), filters.GetMissingFilter(), changes));
        filters.OnMissingToggle(false);
        filters.OnOwnedToggle(true);
        Assert.Equal((true, false, 2), (filters.GetOwnedFilter(), filters.GetMissingFilter(), changes));

        foreach ((Action click, GameObject list, SpriteOnOff sprite) in new (Action, GameObject, SpriteOnOff)[] {
            (filters.OnClansCtgBtnClicked, filters.clansFilters, filters.clansCtgBtnSprite),
            (filters.OnOthersCtgBtnClicked, filters.othersFilters, filters.othersCtfBtnSprite),
            (filters.OnGameModeCtgBtnClicked, filters.gamemodeFilters, filters.gamemodeBtnSprite) })
        {
            click();
            Assert.False(list.activeSelf);
            Assert.Same(On, sprite.image.sprite);
            click();
            Assert.True(list.activeSelf);
            Assert.Null(sprite.image.sprite);
        }
    }

    private static string Copy(int pc, string rarity, int level, bool inDeck)
    {
        return "{\"id\":42,\"id_player_character\":" + pc + ",\"name\":\"Rex\",\"rarity\":\"" + rarity + "\",\"level\":" + level
            + ",\"levelMax\":" + (level + 1) + ",\"in_deck\":" + (inDeck ? "true" : "false") + "}";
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
                i.backgroundsSprite = new[] { On, rare };
                i.starPrefab = Switch("star", false).gameObject;
                i.deckBtnSpriteOO = Switch("deck");
                i.deckBtnSpriteOO.transform.SetParent(i.transform, false);
            }).gameObject;
            l.marketPopup = Make<MarketPopup>(active: false, setup: m => m.openingTween = Make<EasyTween>(parent: m.transform));
        });
        list.SetInCollectionCard(new InCollectionCard(Json(Copy(100, "rare", 2, false))));
        Reply("collections.getCharacterVariations", "{}", "[" + Copy(101, "common", 1, true) + "," + Copy(102, "rare", 2, false) + "," + Copy(103, "rare", 3, false) + "]");
        Func<OwnedItem[]> items = () => list.ownedContentTransform.GetComponentsInChildren<OwnedItem>();
        Action send = () =>
        {
            bool done = false;
            APIRequest request = new APIRequest(() => done = true);
            list.AppendAdditionalRequest(request);
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
            Until(() => done);
        };
        send();
        Assert.Equal("{\"characterID\":42,\"imageSize\":\"medium\"}", Server.Calls.Last().parameters.ToJsonString());
        OwnedItem item = items()[1];
        Assert.Equal(("Rex", rare), (item.nameTxt.text, item.backgroundImg.sprite));
        SpriteOnOff[] stars = item.starPanelTransform.GetComponentsInChildren<SpriteOnOff>();
        Assert.Equal(new[] { true, true, false }, stars.Select(s => s.image.sprite == On));
        Assert.Equal(new[] { true, false, false }, items().Select(i => i.deckBtnSpriteOO.image.sprite == On));

        InCollectionCard card = null;
        item.OnSellEvent += c => card = c;
        Reply("market.getCharactersPricesCurrent", "{}", "[{\"min\":30}]");
        item.OnSell();
        Until(() => list.marketPopup.titleTxt.text == "Sell Rex");
        Assert.Equal(42L, (long)Server.Calls.Last().parameters["charactersIDs"]);
        Assert.Equal(102, card.GetInCollectionID());
        item.OnDeckButton();
        Assert.True(card.IsInSelection && item.deckBtnSpriteOO.image.sprite == On);
        item.OnDeckButton();
        Assert.False(card.IsInSelection || item.deckBtnSpriteOO.image.sprite == On);

        Reply("collections.getCharacterVariations", "{\"error\":true}");
        send();
        Assert.Equal(3, items().Length);
        Reply("collections.getCharacterVariations", "{}", "[" + Copy(101, "common", 1, true) + "," + Copy(102, "rare", 2, false) + "]");
        send();
        Assert.Equal(2, items().Length);
        Assert.False(list.ownedContentTransform.GetChild(2).gameObject.activeSelf);
    }
}
