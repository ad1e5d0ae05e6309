/*
 * Credits section of the shop: builds one CreditCard per store product and shows a badge of 1 when
 * a credits promotion exists. When the store is not available, a popup sends the player back to
 * the packs tab. Cards are built once, and only while the store is available.
 */
using Tapjoy;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class CreditsView : View
{
    [Header("Credits Pack")]
    public GameObject creditsPackPrefab;
    public Transform creditsPackContent;

    [Header("Force back if store unavailable")]
    public SubMenuShop subMenuShop;

    private List<GameObject> _displayedPacks = new List<GameObject>();

    public override void Load()
    {
        base.Load();

        DecreaseElementLoading();

        if (UrbanShopPacks.Instance.HasCreditsPromo())
        {
            ShowNotification(1);
        }
    }

    void OnEnable()
    {
        if (!UrbanShopPacks.Instance.IsStoreAvailable())
        {
            // Both the confirm and the dismiss callbacks lead back to the packs tab.
            PopupMng.Instance.ShowPopup(false, "Sorry, Credits store is not available for now, please try again later.", BackToShop, BackToShop, "Ok");
        }
    }

    /// <summary>
    /// Return to the packs section of the shop.
    /// </summary>
    private void BackToShop()
    {
        subMenuShop.GoPacks(true);
    }

    /// <summary>
    /// Opens Tapjoy's free-credits placement; nothing happens when no Tapjoy manager exists.
    /// </summary>
    public void OnFreeCredits()
    {
        if (TapjoyMng.Instance != null)
        {
            TapjoyMng.Instance.ShowContent(TapjoyMng.FREE_CREDITS_BTN_PLACEMENT);
        }
    }

    public void UpdateCreditsView()
    {
        // Nothing is built while the store is unavailable, so a later call, after the store
        // becomes available, can still fill the list.
        if (_displayedPacks.Count > 0 || !UrbanShopPacks.Instance.IsStoreAvailable())
            return;

        List<UrbanProduct> packs = UrbanShopPacks.Instance.GetUrbanProduct();

        foreach (var pack in packs)
        {
            GameObject goPack = Instantiate(creditsPackPrefab);
            goPack.transform.SetParent(creditsPackContent, false);

            _displayedPacks.Add(goPack);

            // Set card pack UI
            CreditCard creditUi = goPack.GetComponent<CreditCard>();
            if (creditUi != null)
            {
                creditUi.SetUrbanProduct(pack);
            }
        }
    }
}
