using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    private SubMenuShop _menu;

    private Shop LoadShop(string crContext = "{}")
    {
        SceneBuilder.MakePopups();
        Make<SoundManager>();
        Make<CameraEffectMng>();
        Make<RewardMng>();
        LocalPlayer("{\"id\":1,\"name\":\"Rex\",\"bronzeTokenz\":1,\"silverTokenz\":2,\"goldTokenz\":3}");
        Reply("shop.getClintzPacks", "{}", "[{\"nbClintz\":5000,\"price\":1},{\"nbClintz\":10000,\"price\":2},{\"nbClintz\":20000,\"price\":3}]");
        Reply("collections.getAvailablesPacks", "{}", "[{\"codename\":\"starter\",\"name\":\"Starter\"},{\"codename\":\"a\",\"name\":\"Alpha\",\"price\":300,\"promotion\":{\"promo\":10}},"
            + "{\"codename\":\"b\",\"name\":\"Beta\",\"price\":400,\"isThemePack\":true}]");
        Reply("shop.getCrPacks", crContext, "[{\"tokenzType\":\"gold\",\"nbTokenz\":1},{\"tokenzType\":\"silver\",\"nbTokenz\":2},{\"tokenzType\":\"bronze\",\"nbTokenz\":3}]");
        Transform shelf = new GameObject("Prefabs").transform;
        shelf.gameObject.SetActive(false);
        Shop shop = Make<Shop>("Shop", null, s =>
        {
            s.notificationIcon = Make<NotificationIcon>("Badge");
            _menu = Make<SubMenuShop>("SubMenuShop", s.transform, m =>
            {
                foreach (Toggle toggle in new[] { m.packsBtnToggle, m.clintzBtnToggle, m.creditsBtnToggle, m.tokenzBtnToggle })
                {
                    toggle.group = m.toggleGroup;
                }
                m.subViews = new List<View>
                {
                    (s.cardPacksView = Make<PacksView>(null, m.transform, v =>
                    {
                        v.prefabCardPack = Make<CardPackUI>("Pack", shelf).gameObject;
                        v.buyCardsPackPopup = Make<BuyCardsPackPopup>(null, m.transform, null, false);
                    }, false)),
                    (s.clintzView = Make<ClintzView>(null, m.transform, v =>
                    {
                        v.prefabSmallClintzPack = Make<ClintzPackUI>("Small", shelf).gameObject;
                        v.prefabMediumClintzPack = Make<ClintzPackUI>("Medium", shelf).gameObject;
                        v.prefabBigClintzPack = Make<ClintzPackUI>("Big", shelf).gameObject;
                    }, false)),
                    (s.creditsPacksView = Make<CreditsView>(null, m.transform, v =>
                    {
                        v.creditsPackPrefab = Make<CreditCard>("Card", shelf).gameObject;
                        v.subMenuShop = m;
                    }, false)),
                    (s.tokenzView = Make<TokenzView>(null, m.transform, v =>
                    {
                        v.prefabBronzePack = Make<TokenzPackUI>("Bronze", shelf).gameObject;
                        v.prefabSilverPack = Make<TokenzPackUI>("Silver", shelf).gameObject;
                        v.prefabGoldPack = Make<TokenzPackUI>("Gold", shelf).gameObject;
                    }, false)),
                };
            });
        }, false);
        Make<SceneMng>(null, null, m => m.views = new View[] { shop });
        Frames.Step(0.02f);
        return shop;
    }

    private static string Names(RectTransform content)
    {
        return string.Join(",", content.Cast<Transform>().Select(t => t.name));
    }

    [Fact]
    public void OpeningTheShopLoadsTheCatalogsOnce()
    {
        IAPStore.SetUpForTest(true, false, new Product("cr100", "0.99 $"));
        Shop shop = LoadShop("{\"creditsPacks\":[{\"productID\":\"cr100\",\"creditsAmount\":100,\"promotion\":{\"dateEnd\":1}}]}");
        shop.gameObject.SetActive(true);
        Assert.False(shop.notificationIcon.gameObject.activeSelf);
        Until(() => shop.cardPacksView.contentPanel.childCount == 2);
        Assert.Equal(new[] { "shop.getClintzPacks", "collections.getAvailablesPacks", "shop.getCrPacks" }, Server.Calls.Select(c => c.name));
        Assert.All(Server.Calls, c => Assert.Equal("png medium", (string)c.parameters["imageFormat"] + " " + (string)c.parameters["imageSize"]));
        Assert.Equal("Big(Clone),Medium(Clone),Small(Clone)", Names(shop.clintzView.contentPanel));
        Assert.Equal("Alpha,Beta", string.Join(",", shop.cardPacksView.contentPanel.GetComponentsInChildren<CardPackUI>().Select(p => p.nameTxt.text)));
        Assert.Equal(("3", true), (shop.notificationIcon.countTxt.text, shop.notificationIcon.gameObject.activeSelf));
        _menu.GoTokenz(true);
        Assert.Equal("Gold(Clone),Silver(Clone),Bronze(Clone)", Names(shop.tokenzView.contentPanel));
        Assert.Equal("1 2 3", shop.tokenzView.bronzeTokenzLeft.text + " " + shop.tokenzView.silverTokenzLeft.text + " " + shop.tokenzView.goldTokenzLeft.text);
        UrbanPlayers.Instance.Player.SetProperties(Json("{\"goldTokenz\":9}"));
        Assert.Equal("9", shop.tokenzView.goldTokenzLeft.text);

        shop.gameObject.SetActive(false);
        shop.gameObject.SetActive(true);
        Run(0.5f);
        Assert.Equal(3, Server.Calls.Count);
        Assert.False(shop.notificationIcon.gameObject.activeSelf);
    }
}
