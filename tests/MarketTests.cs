/*
 * Holds the shared scene base and the market tests: selling in public, private and to-Kate modes,
 * sale errors and transport failures, choosing a buyer from friends, and buying an offer.
 * SceneTest builds the game root, sound, camera blur and popups in its constructor. xUnit makes a
 * new test-class instance per test, so each test starts with a fresh scene. Shown<T>() finds only
 * active popups, so polling it for null or non-null waits for a popup to open or close. Sent()
 * reads the parameters of the latest call with a given name.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Selravex.Vendetta;
using UnityEngine;
using Xunit;

/// <summary>
/// Game root, popups, sound and blur; helpers shared by the Market, Profile and Friends tests.
/// </summary>
public abstract class SceneTest : GameTest
{
    protected readonly PopupMng Popups;

    protected SceneTest()
    {
        Make<UrbanGame>();
        Make<SoundManager>();
        Make<CameraEffectMng>();
        Popups = SceneBuilder.MakePopups();
    }

    protected T Shown<T>() where T : AbstractPopup
    {
        // GetComponentInChildren skips inactive objects, so this returns null while the popup of
        // that type is closed.
        return Popups.GetComponentInChildren<T>();
    }

    protected JsonObject Sent(string name)
    {
        // Takes the last matching call, so a repeated request is checked by its newest parameters.
        // Last throws if the request was never sent.
        return Server.Calls.Last(c => c.name == name).parameters;
    }

    protected static EasyTween Tween(Component owner, UnityEngine.Events.UnityAction onExitEnd = null)
    {
        EasyTween tween = owner.gameObject.AddComponent<EasyTween>();
        if (onExitEnd != null)
        {
            // The exit-end listener lets a popup finish closing when its closing animation ends.
            tween.onExitEnd.AddListener(onExitEnd);
        }
        return tween;
    }
}

/// <summary>
/// Keeps the effect played last when the info popup appears (the popup then plays its own).
/// </summary>
public class FxProbe : MonoBehaviour
{
    public string fx;

    private void OnEnable()
    {
        // Reads the effect as soon as the probed popup is enabled, before the popup's own sound
        // replaces it.
        fx = SoundManager.Instance.lastFx;
    }
}

public class MarketTests : SceneTest
{
    private readonly Player _player;

    public MarketTests()
    {
        Make<AchievementsMng>();
        // The player starts with 500 Clintz. Sale and purchase assertions compare against that
        // balance.
        _player = LocalPlayer("{\"id\":1,\"name\":\"Rex\",\"clintz\":500}");
    }

    private MarketPopup Market()
    {
        MarketPopup market = Make<MarketPopup>(setup: p =>
        {
            p.openingTween = Tween(p, p.OnEndClose);
            // The chooser is built inactive and shares the popup's private-sale name field, so
            // picking a friend writes the buyer's name straight into the sale form.
            p.friendChooser = Make<FriendListChooser>("Chooser", p.transform, c =>
            {
                c.oppeningTween = Tween(c, c.OnEndClose);
                c.playerNameInputField = p.privateSellPlayerTxtField;
                c.prefabPlayerItem = Make<FriendListItem>().gameObject;
            }, false);
        });
        // The card's id is used in the price query. id_player_character is what the sale request
        // sends, and bank_price is the to-Kate offer.
        market.SetMarketPopup(new InCollectionCard(Json("{\"id\":7,\"id_player_character\":70,\"name\":\"Zed\",\"bank_price\":40}")));
        return market;
    }

    [Fact]
    public void SellingPutsTheCardOnSaleOrSellsItToKate()
    {
        Reply("market.getCharactersPricesCurrent", "{}", "[{\"min\":30}]");
        Reply("market.sellCharacter", "{}");
        Reply("market.sellCharacterToBank", "{\"totalClintz\":540}");
        MarketPopup market = Market();
        market.InitPopup();
        Until(() => market.titleTxt.text == "Sell Zed");
        Assert.Equal(7, (long)Sent("market.getCharactersPricesCurrent")["charactersIDs"]);
        Assert.StartsWith("A minimum of 50 Clintz", market.infoTxt.text);
        Assert.Equal("Sell to Kate for 40 Clintz", market.kateBtnTxt.text);
        // Sell stays disabled until a mode is chosen and its input is valid. A private sale also
        // needs a buyer name, confirmed through OnValidateInputText.
        Assert.False(market.sellBtn.interactable);
        market.clintzAmountTxtField.text = "120";
        market.OnChangePrivateSell(true);
        Assert.False(market.sellBtn.interactable);
        market.privateSellPlayerTxtField.text = "Bob";
        market.OnValidateInputText();
        Assert.True(market.sellBtn.interactable);
        market.OnChangePrivateSell(false);
        market.OnChangePublicSell(true);
        FxProbe probe = Popups.popups[0].gameObject.AddComponent<FxProbe>();
        bool sold = false;
        market.OnCardSold += () => sold = true;
        market.OnSell();
        Until(() => Shown<InfoPopup>() != null);
        // The price goes out as the typed string, not as a number.
        Assert.Equal("{\"characterInCollectionID\":70,\"priceInClintz\":\"120\"}", Sent("market.sellCharacter").ToJsonString());
        Assert.Equal("MarketSell", probe.fx);
        Assert.Equal("Your character has been put on sale!", Shown<InfoPopup>().infoText.text);
        Shown<InfoPopup>().OnClose();
        // OnCardSold is only raised once the success popup is closed.
        Assert.True(sold);

        market.OnChangePublicSell(false);
        market.clintzAmountTxtField.text = "";
        // The to-Kate sale ignores the price field, so an empty price still enables Sell.
        market.OnChangeKateSell(true);
        Assert.True(market.sellBtn.interactable);
        market.OnSell();
        // The new balance is totalClintz from the reply, not 500 plus the 40 offer.
        Until(() => _player.Clintz == 540);
        Assert.EndsWith("You now have 540 Clintz!", Shown<InfoPopup>().infoText.text);
    }

    [Fact]
    public void ASaleErrorShowsItsMessageAndATransportFailureTheNetworkError()
    {
        // A server error with a message shows that message in the info popup.
        Reply("market.sellCharacterToBank", "{\"error\":true,\"errorMsg\":\"Not yours\"}");
        MarketPopup market = Market();
        market.OnChangeKateSell(true);
        market.OnSell();
        Until(() => Shown<InfoPopup>() != null);
        Assert.Equal("Not yours", Shown<InfoPopup>().infoText.text);
        // A second error without a message still opens the info popup. Closing it does not raise
        // OnCardSold.
        Reply("market.sellCharacterToBank", "{\"error\":true}");
        bool sold = false;
        market.OnCardSold += () => sold = true;
        Shown<InfoPopup>().OnClose();
        Until(() => Shown<InfoPopup>() == null);
        market.OnSell();
        Until(() => Shown<InfoPopup>() != null);
        Shown<InfoPopup>().OnClose();
        Assert.False(sold);
        // With the server stopped, the request fails in transport. That shows the error popup with
        // a network message, not the info popup.
        Server.Stop();
        market.OnSell();
        Until(() => Shown<ErrorPopup>() != null);
        Assert.StartsWith("Network error", Shown<ErrorPopup>().errorText.text);
    }

    [Fact]
    public void TheFriendChooserFillsTheBuyerOfAPrivateSale()
    {
        // The chooser fills its list from the shared friends data, so a friend added there appears
        // as a row.
        FriendsViewProperties.instance.AddFriendToList(new Player(Json("{\"id\":2,\"name\":\"Bob\"}")));
        MarketPopup market = Market();
        market.OnFriendBtn();
        FriendListItem bob = market.friendChooser.contentList.GetComponentInChildren<FriendListItem>();
        Assert.Equal("Bob", bob.nameTxt.text);
        bob.OnClick();
        Assert.Equal("Bob", market.privateSellPlayerTxtField.text);
        // After a pick, the chooser closes through its tween within half a second.
        Run(0.5f);
        Assert.False(market.friendChooser.gameObject.activeSelf);
    }

    [Fact]
    public void BuyingAnOfferPaysItAndRefreshesTheCollection()
    {
        Reply("market.purchaseOfferWithoutVerificationCode", "{\"remainingClintz\":380}");
        Sprite rare = Sprite.Create(null, default, default);
        rare.name = "rare";
        MarketItem item = Make<MarketItem>(setup: m =>
        {
            // The background is picked by rarity. A "rare" card uses the second sprite.
            m.backgroundsSprite = new[] { Sprite.Create(null, default, default), rare };
            m.starPrefab = Make<SpriteOnOff>(setup: s => s.onSprite = rare).gameObject;
        });
        CharacterInMarket offer = new CharacterInMarket(Json("{\"id\":9,\"name\":\"Zed\",\"priceInClintz\":120,\"level\":2,\"levelMax\":3,\"owner\":{\"id\":2,\"name\":\"Bob\"}}"));
        item.SetMarketItem(offer, new InCollectionCard(Json("{\"rarity\":\"rare\"}")));
        Assert.Same(rare, item.backgroundImg.sprite);
        Assert.Equal("Zed Bob 120", item.cardNameTxt.text + " " + item.pseudoSellerTxt.text + " " + item.costTxt.text);
        // levelMax 3 makes three stars, and level 2 turns on the first two.
        Assert.Equal(new[] { true, true, false }, item.starsPanelTransform.GetComponentsInChildren<SpriteOnOff>().Select(s => s.image.sprite == rare));
        FxProbe probe = Popups.popups[0].gameObject.AddComponent<FxProbe>();
        bool updated = false;
        // OnUpdate fires with the bought offer once the purchase succeeds.
        item.OnUpdate += o => updated = o == offer;
        item.OnBuy();
        Assert.StartsWith("Buy Zed ? \n Do you want to buy Zed for 120 Clintz ?", Shown<AskPopup>().askText.text);
        Assert.Equal("Cancel Buy", Shown<AskPopup>().cancelButtonText.text + " " + Shown<AskPopup>().validateButtonText.text);
        Shown<AskPopup>().OnValidation();
        Until(() => updated);
        Assert.Equal(9, (long)Sent("market.purchaseOfferWithoutVerificationCode")["characterInMarketID"]);
        // The balance is set to remainingClintz, which matches 500 minus the 120 price.
        Assert.Equal(380, _player.Clintz);
        Assert.Equal("MarketBuy", probe.fx);
        Shown<InfoPopup>().OnClose();
        // Closing the success popup triggers a decks refresh. The calls list is locked while read
        // because requests are recorded off the test thread.
        Until(() => { lock (Server.Calls) return Server.Calls.Any(c => c.name == "collections.getDecks"); });
    }

    [Fact]
    public void APurchaseErrorShowsItsMessageAndTheOwnOfferAsksNothing()
    {
        Reply("market.purchaseOfferWithoutVerificationCode", "{\"error\":true,\"errorMsg\":\"Sold out\"}");
        MarketItem item = Make<MarketItem>(setup: m => m.backgroundsSprite = new Sprite[0]);
        // The owner id equals the local player's id, so buying one's own offer opens no
        // confirmation.
        item.SetMarketItem(new CharacterInMarket(Json("{\"id\":9,\"owner\":{\"id\":1}}")), new InCollectionCard());
        item.OnBuy();
        Assert.Null(Shown<AskPopup>());
        item.SetMarketItem(new CharacterInMarket(Json("{\"id\":9,\"owner\":{\"id\":2}}")), new InCollectionCard());
        item.OnBuy();
        Shown<AskPopup>().OnValidation();
        Until(() => Shown<ErrorPopup>() != null);
        Assert.Equal("Sold out", Shown<ErrorPopup>().errorText.text);
        // A failed purchase shows the server message and leaves the balance at 500.
        Assert.Equal(500, _player.Clintz);
    }
}
