/*
 * Tokenz section of the shop: shows the player's bronze, silver and gold token counts and one card
 * per token pack, with a prefab chosen by the pack's token type. The counts are refreshed on every
 * update call and, while the view is enabled, whenever the player model changes. Cards are built
 * only while none are displayed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TokenzView : View
{
    public RectTransform contentPanel;

    [Header("Prefab")]
    public GameObject prefabGoldPack;
    public GameObject prefabSilverPack;
    public GameObject prefabBronzePack;

    [Header("Tokenz left")]
    public TextMeshProUGUI bronzeTokenzLeft;
    public TextMeshProUGUI silverTokenzLeft;
    public TextMeshProUGUI goldTokenzLeft;

    private List<GameObject> _displayedPacks;

    public override void Load()
    {
        base.Load();

        DecreaseElementLoading();
    }

    void OnEnable()
    {
        // Added here and removed in OnDisable, so only an enabled view refreshes the counts.
        UrbanPlayers.Instance.Player.OnUpdateModel += UpdateTokenzLeft;
        // The Tokenz packs arrive after the shop's last display update.
        UpdateTokenzView();
    }

    void OnDisable()
    {
        UrbanPlayers.Instance.Player.OnUpdateModel -= UpdateTokenzLeft;
    }

    public void UpdateTokenzLeft()
    {
        bronzeTokenzLeft.text = UrbanPlayers.Instance.Player.GetTokenz(TOKENZ_TYPE.bronze) + string.Empty;
        silverTokenzLeft.text = UrbanPlayers.Instance.Player.GetTokenz(TOKENZ_TYPE.silver) + string.Empty;
        goldTokenzLeft.text = UrbanPlayers.Instance.Player.GetTokenz(TOKENZ_TYPE.gold) + string.Empty;
    }

    public void UpdateTokenzView()
    {
        // The counts are refreshed even when the cards already exist.
        UpdateTokenzLeft();

        if (_displayedPacks != null && _displayedPacks.Count > 0)
            return;

        _displayedPacks = new List<GameObject>();

        List<TokenzPack> packs = UrbanShopPacks.Instance.GetTokenzPacks();
        foreach (var pack in packs)
        {
            GameObject goPack = null;
            string tokenzType = pack.TokenzType;

            // The comparison is exact and case-sensitive: "bronze" and "silver" get their own
            // prefabs, and any other type gets the gold one.
            if (tokenzType.Equals("bronze"))
            {
                goPack = Instantiate(prefabBronzePack);
            }
            else if (tokenzType.Equals("silver"))
            {
                goPack = Instantiate(prefabSilverPack);
            }
            else
            {
                goPack = Instantiate(prefabGoldPack);
            }

            // Cards stay in catalog order, each added after the existing children.
            goPack.transform.SetParent(contentPanel, false);
            _displayedPacks.Add(goPack);

            TokenzPackUI tokenzUI = goPack.GetComponent<TokenzPackUI>();
            if (tokenzUI != null)
            {
                tokenzUI.SetPack(pack);
            }
        }
    }
}
