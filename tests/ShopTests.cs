/*
 * Builds a shop scene by hand in OpenShop: popups, sound, camera and reward managers, a local
 * player with credits and tokenz, canned catalog replies, and a SubMenuShop whose four sub-views
 * take their prefabs from an inactive shelf. The tests then activate the shop and check which
 * catalog calls go out and with what image parameters, how packs are listed and ordered, the
 * notification badge, a retry after a failed request, the card pack purchase popup, and the
 * credits store with its promotion timer and the error shown when the store is unavailable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Both fields are set only by OpenShop, so it must run before a test touches them.
    /// </summary>
    private SubMenuShop _menu;
    private Transform _shelf;

    /// <summary>
    /// Templates are made under the shelf, which is inactive, so they stay out of the active scene.
    /// </summary>
    private GameObject Prefab<T>(string name = null) where T : Component
    {
        return Make<T>(name, _shelf).gameObject;
    }

    private Shop OpenShop(System.Func<string> creditsPacks = null)
    {
        SceneBuilder.MakePopups();
        Make<SoundManager>();
        Make<CameraEffectMng>();
        Make<RewardMng>();
        LocalPlayer("{\"id\":1,\"credits\":5,\"bronzeTokenz\":1,\"silverTokenz\":2,\"goldTokenz\":3}");
        Reply("shop.getClintzPacks", "{}", "[{\"nbClintz\":5000},{\"nbClintz\":10000},{\"nbClintz\":20000}]");
        Reply("collections.getAvailablesPacks", "{}", "[{\"codename\":\"starter\"},{\"name\":\"A\",\"promotion\":{}},{\"name\":\"B\",\"price\":400,\"isThemePack\":true}]");
        _shelf = new GameObject().transform;
        // Deactivated before any template is added, so Unity never calls Awake on the templates.
        _shelf.gameObject.SetActive(false);
        // The shop and its sub-views are made inactive so all references are wired before they
        // wake.
        Shop shop = Make<Shop>(null, null, s =>
        {
            s.notificationIcon = Make<NotificationIcon>();
            _menu = Make<SubMenuShop>(null, s.transform, m =>
            {
                // Sharing one group makes turning on a tab turn the others off.
                foreach (Toggle toggle in new[] { m.packsBtnToggle, m.clintzBtnToggle, m.creditsBtnToggle, m.tokenzBtnToggle })
                {
                    toggle.group = m.toggleGroup;
                }
                m.subViews = new List<View>
                {
                    (s.cardPacksView = Make<PacksView>(null, m.transform, v =>
                        (v.prefabCardPack, v.buyCardsPackPopup) = (Prefab<CardPackUI>(), Make<BuyCardsPackPopup>(null, null, null, false)), false)),
                    (s.clintzView = Make<ClintzView>(null, m.transform, v => (v.prefabSmallClintzPack, v.prefabMediumClintzPack, v.prefabBigClintzPack)
                        = (Prefab<ClintzPackUI>("Small"), Prefab<ClintzPackUI>("Medium"), Prefab<ClintzPackUI>("Big")), false)),
                    (s.creditsPacksView = Make<CreditsView>(null, m.transform, v => (v.creditsPackPrefab, v.subMenuShop) = (Prefab<CreditCard>(), m), false)),
                    (s.tokenzView = Make<TokenzView>(null, m.transform, v => (v.prefabBronzePack, v.prefabSilverPack, v.prefabGoldPack)
                        = (Prefab<TokenzPackUI>("Bronze"), Prefab<TokenzPackUI>("Silver"), Prefab<TokenzPackUI>("Gold")), false)),
                };
            });
        }, false);
        Make<SceneMng>(null, null, m => m.views = new View[] { shop });
        Frames.Step(0.02f);
        // Registered after the first frame but before the shop is activated; credit packs default
        // to an empty list.
        Reply("shop.getCrPacks", "{\"creditsPacks\":" + (creditsPacks != null ? creditsPacks() : "[]") + "}",
            "[{\"tokenzType\":\"gold\"},{\"tokenzType\":\"silver\"},{\"tokenzType\":\"bronze\"}]");
        shop.gameObject.SetActive(true);
        return shop;
    }

    /// <summary>
    /// Child names in sibling order with the clone suffix removed, for example Big,Medium,Small.
    /// </summary>
    private static string Names(RectTransform content)
    {
        return string.Join(",", content.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")));
    }

    [Fact]
    public void OpeningTheShopLoadsTheCatalogsOnce()
    {
        IAPStore.SetUpForTest(true, false, new Product("cr", "1 $"));
        Shop shop = OpenShop(() => "[{\"productID\":\"cr\",\"promotion\":{}}]");
        Assert.False(shop.notificationIcon.gameObject.activeSelf);
        // The reply lists three card packs but two cards are expected.
        Until(() => shop.cardPacksView.contentPanel.childCount == 2);
        Assert.Equal("shop.getClintzPacks,collections.getAvailablesPacks,shop.getCrPacks", string.Join(",", Server.Calls.Select(c => c.name)));
        Assert.All(Server.Calls, c => Assert.Equal("png medium", c.parameters["imageFormat"] + " " + c.parameters["imageSize"]));
        // The reply lists 5000, 10000 and 20000 clintz, yet the view orders them largest first.
        Assert.Equal("Big,Medium,Small", Names(shop.clintzView.contentPanel));
        Assert.Equal(("3", true), (shop.notificationIcon.countTxt.text, shop.notificationIcon.gameObject.activeSelf));
        _menu.GoTokenz(true);
        TokenzView tokenz = shop.tokenzView;
        Assert.Equal("Gold,Silver,Bronze 1 2 3", Names(tokenz.contentPanel) + " " + tokenz.bronzeTokenzLeft.text + " " + tokenz.silverTokenzLeft.text + " " + tokenz.goldTokenzLeft.text);
        // Changing the player's gold tokenz updates the label without reloading the view.
        UrbanPlayers.Instance.Player.SetProperties(Json("{\"goldTokenz\":9}"));
        Assert.Equal("9", tokenz.goldTokenzLeft.text);
        // Reopening the shop sends no new catalog calls and hides the badge.
        shop.gameObject.SetActive(false);
        shop.gameObject.SetActive(true);
        Run(0.5f);
        Assert.Equal((3, false), (Server.Calls.Count, shop.notificationIcon.gameObject.activeSelf));
    }

    [Fact]
    public void AFailedCatalogRequestOffersRetry()
    {
        // With the server stopped the first catalog request fails; after restarting on the API
        // port, OnValidation retries and the three clintz packs arrive.
        Server.Stop();
        Shop shop = OpenShop();
        ErrorPopup error = PopupMng.Instance.popups.OfType<ErrorPopup>().Single();
        Until(() => error.gameObject.activeSelf);
        Assert.Equal("Retry", error.buttonText.text);
        Server.Start(new System.Uri(GameConfig.API_URL).Port);
        error.OnValidation();
        Until(() => shop.clintzView.contentPanel.childCount == 3);
    }

    [Fact]
    public void ClickingACardPackOpensItsPurchasePopup()
    {
        PacksView packs = OpenShop().cardPacksView;
        Until(() => packs.contentPanel.childCount == 2);
        packs.contentPanel.GetComponentsInChildren<CardPackUI>()[1].OnClickPack();
        Assert.Equal((true, "B", "400"), (packs.buyCardsPackPopup.gameObject.activeSelf, packs.buyCardsPackPopup.nameTxt.text, packs.buyCardsPackPopup.priceTxt.text));
    }

    [Fact]
    public void TheCreditsStoreListsProductsAndSellsNothingUnpaid()
    {
        Make<Tapjoy.TapjoyMng>();
        IAPStore.SetUpForTest(true, false, new Product("cr1", "1 $"), new Product("cr5", "4 $"));
        long start = 0;
        // start is taken when the reply is built, so the promotion ends 90064 s after that moment.
        Shop shop = OpenShop(() => "[{\"productID\":\"cr1\",\"creditsAmount\":100,\"promotion\":{\"dateEnd\":" + ((start = TimeTool.UnixTimeNow()) + 90064)
            + "}},{\"productID\":\"cr5\",\"creditsAmount\":500}]");
        Until(() => UrbanShopPacks.Instance.GetTokenzPacks().Count == 3);
        // The promotion ends 90061 s after the card shows, in the open credits view.
        while (TimeTool.UnixTimeNow() < start + 3)
        {
            System.Threading.Thread.Sleep(1);
        }
        _menu.GoCredits(true);
        shop.creditsPacksView.UpdateCreditsView();
        CreditCard[] cards = shop.creditsPacksView.creditsPackContent.GetComponentsInChildren<CreditCard>();
        Assert.Equal("100 Credits 1 $,500 Credits 4 $", string.Join(",", cards.Select(c => c.creditsAmount1Txt.text + " " + c.priceTxt.text)));
        Assert.Equal((true, false), (cards[0].timerGO.activeSelf, cards[1].timerGO.activeSelf));
        Frames.Step(1f);
        Assert.Equal("1:01:01:00", cards[0].timerTxt.text);
        // Clicking a card and asking for free credits change nothing on the server or the balance;
        // only the placement name is recorded.
        cards[0].OnClick();
        shop.creditsPacksView.OnFreeCredits();
        Run(0.5f);
        Assert.Equal((3, 5L, "free_credits_btn"), (Server.Calls.Count, UrbanPlayers.Instance.Player.Credits, Tapjoy.TapjoyMng.Instance.noContentPlacement));

        // The store now reports no setup, so opening the credits tab shows the error.
        IAPStore.SetUpForTest(false, false);
        ErrorPopup error = PopupMng.Instance.popups.OfType<ErrorPopup>().Single();
        _menu.GoPacks(true);
        // Both the validation and close actions are tried, and each must send the menu back to the
        // packs tab.
        foreach (System.Action button in new System.Action[] { error.OnValidation, error.OnClose })
        {
            _menu.GoCredits(true);
            Assert.Equal("Sorry, Credits store is not available for now, please try again later.", error.errorText.text);
            button();
            Assert.True(_menu.packsBtnToggle.isOn && shop.cardPacksView.gameObject.activeSelf && !shop.creditsPacksView.gameObject.activeSelf);
        }
    }
}
