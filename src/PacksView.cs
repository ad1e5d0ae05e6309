/*
 * Lists the standard card packs, leaving out the starter pack, and opens the purchase popup when a
 * pack card is clicked. Cards are built on the first enable or when Shop asks, and only while none
 * are displayed.
 */
using MyUtil;
using System.Collections.Generic;
using UnityEngine;

public class PacksView : View
{
    /// <summary>
    /// The code name is compared with GetCodeName to keep the starter pack out of the shop list.
    /// </summary>
    public static string STARTER_PACK_NAME = "starter";
    public BuyCardsPackPopup buyCardsPackPopup;
    
    [Header("Card Pack panel")]
    public RectTransform contentPanel;
    public GameObject prefabCardPack;

    private List<GameObject> _displayedPacks;

    public override void Load()
    {
        base.Load();

        DecreaseElementLoading();
    }

    void OnEnable()
    {
        // Count zero (no catalog yet) is also rebuilt here.
        if (_displayedPacks == null || _displayedPacks.Count == 0)
        {
            UpdatePacksView();
        }
    }

    public void UpdatePacksView()
    {
        if (_displayedPacks != null && _displayedPacks.Count > 0)
            return;

        _displayedPacks = new List<GameObject>();

        List<CardsPack> packs = UrbanShopPacks.Instance.GetStandardPacks();

        // If the catalog holds only the starter pack, the list stays empty, and the next enable or
        // update tries again.
        foreach (var pack in packs)
        {
            // We don't want to show the starter packs in the shop.
            if (pack.GetCodeName() == STARTER_PACK_NAME)
                continue;
            
            GameObject goPack = Instantiate(prefabCardPack);
            goPack.transform.SetParent(contentPanel, false);

            _displayedPacks.Add(goPack);

            // Set card pack UI
            CardPackUI cardUi = goPack.GetComponent<CardPackUI>();
            if (cardUi != null)
            {
                cardUi.SetPack(pack);
                // Each card's click calls OnCardClick with that card's pack, which opens the popup
                // for it.
                cardUi.OnClick += OnCardClick;
            }
        }
    }

    public void OnCardClick(CardsPack pack, CardPackUI uiPack)
    {
        buyCardsPackPopup.gameObject.SetActive(true);
        buyCardsPackPopup.OpenPanel(pack);
    }
}
