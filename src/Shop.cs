/*
 * Top-level shop view that keeps the pack catalogs and the section views in step. On each enable
 * it asks the API, in one batched request, for every catalog still empty in UrbanShopPacks. Each
 * Clintz or card-pack response stores its packs and refreshes all sections, and sections that are
 * already built ignore the refresh. The shop badge counts promotions, theme packs and credits
 * promotions, and it is recomputed whenever UrbanShopPacks raises ChangeEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop : View
{
    [Header("Shop sections")]
    public ClintzView clintzView;
    public PacksView cardPacksView;
    public CreditsView creditsPacksView;
    public TokenzView tokenzView;

    public override void Load(SceneMng scene)
    {
        base.Load(scene);

        DecreaseElementLoading();

        // The handler is removed in OnDestroy so the static event stops calling a destroyed view.
        UrbanShopPacks.ChangeEvent += UpdateNotification;
        UpdateNotification();
    }

    void OnDestroy()
    {
        UrbanShopPacks.ChangeEvent -= UpdateNotification;
    }

    private void UpdateNotification()
    {
        // Example: a promo and a credits promo but no theme pack give a badge of 2.
        int nbNotif = 0;

        if (UrbanShopPacks.Instance.HasPromo())
            nbNotif++;

        if (UrbanShopPacks.Instance.HasThemePack())
            nbNotif++;

        if (UrbanShopPacks.Instance.HasCreditsPromo())
            nbNotif++;

        // The icon is shown only when there is something to count.
        if (nbNotif > 0)
            notificationIcon.Show(nbNotif);
        else
            notificationIcon.Hide();
    }

    void OnEnable()
    {
        // The display update runs at once with whatever is cached; sections that lack data are
        // filled when the responses arrive.
        RetrieveShopPacksInfos();
        UpdatePacksDisplay();

        creditsPacksView.UpdateCreditsView();

        UrbanClans.Instance.LoadClansImages();

        notificationIcon.Hide();
    }

    void OnDisable()
    {
        Resources.UnloadUnusedAssets();
    }

    private void RetrieveShopPacksInfos()
    {
        APIRequest request = new APIRequest(null, ShopPacksInfosRetrievingFailed);

        // Each catalog is requested only while its cached list is empty, so a reopened shop with
        // full caches sends no request.
        if (UrbanShopPacks.Instance.GetClintzPacks().Count == 0)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("imageFormat", "png");
            parameters.Add("imageSize", "medium");

            request.AddApiCall(new APICall("shop.getClintzPacks", parameters, ReceiveClintzSuccess));
        }

        if (UrbanShopPacks.Instance.GetStandardPacks().Count == 0)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("imageFormat", "png");
            parameters.Add("imageSize", "medium");

            request.AddApiCall(new APICall("collections.getAvailablesPacks", parameters, ReceivePacksSuccess));
            request.SetMuted(false);
        }

        if (UrbanShopPacks.Instance.GetTokenzPacks().Count == 0)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("imageFormat", "png");
            parameters.Add("imageSize", "medium");

            // This response goes straight to UrbanShopPacks without a display refresh; TokenzView
            // builds its cards on its own enable.
            request.AddApiCall(new APICall("shop.getCrPacks", parameters, UrbanShopPacks.Instance.ReceiveTokenzSuccess));
        }

        if (request.GetAPICallCount() > 0)
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);
    }

    public void ShopPacksInfosRetrievingFailed()
    {
        // The retry prompt appears only when both the Clintz and card-pack catalogs are still
        // empty. Retrying requests only what is still missing.
        if (UrbanShopPacks.Instance.GetClintzPacks().Count == 0 && UrbanShopPacks.Instance.GetStandardPacks().Count == 0)
            UrbanGame.Instance.ShowNetworkError(RetrieveShopPacksInfos);
    }

    public void ReceiveClintzSuccess(Properties context, Items items)
    {
        UrbanShopPacks.Instance.AddPacks(items);

        UpdatePacksDisplay();
    }

    public void ReceivePacksSuccess(Properties context, Items items)
    {
        UrbanShopPacks.Instance.AddPacks(items);

        UpdatePacksDisplay();
    }

    private void UpdatePacksDisplay()
    {
        clintzView.UpdateClintzView();
        cardPacksView.UpdatePacksView();
        tokenzView.UpdateTokenzView();

        // The first-purchase reward is checked after each refresh.
        RewardMng.Instance.CheckForSpecialRewards(RewardMng.SpecialRewardType.FIRST_PURCHASE);
    }
}
