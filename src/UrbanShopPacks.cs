using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// The shop's catalogs (Clintz, card and Tokenz packs, Credits packs) and the platform store.
/// </summary>
public class UrbanShopPacks
{
    /// <summary>
    /// Raised when a catalog changed.
    /// </summary>
    public static event Action ChangeEvent;

    private static UrbanShopPacks _instance;

    private List<ClintzPack> _clintzPacks = new List<ClintzPack>();
    private List<CardsPack> _standardPacks = new List<CardsPack>();
    private List<TokenzPack> _tokenzPacks = new List<TokenzPack>();
    /// <summary>
    /// The Credits packs: productID, creditsAmount and promotion of each.
    /// </summary>
    private List<Properties> _creditsPacks = new List<Properties>();

    public static UrbanShopPacks Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UrbanShopPacks();
            }
            return _instance;
        }
    }

    public List<ClintzPack> GetClintzPacks()
    {
        return _clintzPacks;
    }

    public List<CardsPack> GetStandardPacks()
    {
        return _standardPacks;
    }

    public List<TokenzPack> GetTokenzPacks()
    {
        return _tokenzPacks;
    }

    /// <summary>
    /// The Credits packs the store sells, with the store's price.
    /// </summary>
    public List<UrbanProduct> GetUrbanProduct()
    {
        List<UrbanProduct> products = new List<UrbanProduct>();
        foreach (Properties pack in _creditsPacks)
        {
            Product product = IAPStore.GetProduct(pack.Get<string>("productID"));
            if (product != null)
            {
                Promotion promotion = pack["promotion"] != null ? new Promotion(pack.GetProperties("promotion")) : null;
                products.Add(new UrbanProduct(product, pack.Get<int>("creditsAmount"), promotion));
            }
        }
        return products;
    }

    /// <summary>
    /// True when a card pack is on promotion.
    /// </summary>
    public bool HasPromo()
    {
        return _standardPacks.Exists(pack => pack.GetPromotion() != null);
    }

    public bool HasThemePack()
    {
        return _standardPacks.Exists(pack => pack.IsThemePack());
    }

    public bool HasCreditsPromo()
    {
        return GetUrbanProduct().Exists(product => product.promotion != null);
    }

    public bool IsStoreAvailable()
    {
        return IAPStore.IsAvailable;
    }

    /// <summary>
    /// Buys the pack from the store; once paid, the server is told and the player's Credits are
    /// those it answers. An unpaid purchase changes nothing.
    /// </summary>
    public void PurchaseProduct(UrbanProduct product)
    {
        IAPStore.Purchase(product.product.id, paid =>
        {
            if (!paid)
            {
                return;
            }
            APIRequest request = new APIRequest();
            request.AddApiCall(new APICall("shop.buyCreditsPack", new Dictionary<string, object> { { "productID", product.product.id } },
                (context, items) =>
                {
                    if (!context.Get<bool>("error"))
                    {
                        UrbanPlayers.Instance.Player.Credits = context.Get<long>("credits");
                    }
                }));
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
        });
    }

    /// <summary>
    /// Reply of shop.getClintzPacks or collections.getAvailablesPacks: items with nbClintz are
    /// Clintz packs, the others card packs.
    /// </summary>
    public void AddPacks(Items items)
    {
        foreach (Properties properties in items.allProperties)
        {
            if (properties.Exist("nbClintz"))
            {
                _clintzPacks.Add(new ClintzPack(properties));
            }
            else
            {
                _standardPacks.Add(new CardsPack(properties));
            }
        }
        RaiseChangeEvent();
    }

    /// <summary>
    /// Reply of shop.getCrPacks: the items are the Tokenz packs, the context's creditsPacks the
    /// Credits packs ({productID, creditsAmount, promotion}).
    /// </summary>
    public void ReceiveTokenzSuccess(Properties context, Items items)
    {
        if (context.Get<bool>("error"))
        {
            return;
        }
        _tokenzPacks = new List<TokenzPack>();
        foreach (Properties properties in items.allProperties)
        {
            _tokenzPacks.Add(new TokenzPack(properties));
        }
        List<object> creditsPacks = context["creditsPacks"] as List<object>;
        if (creditsPacks != null)
        {
            _creditsPacks = creditsPacks.ConvertAll(pack => new Properties(pack));
        }
        RaiseChangeEvent();
    }

    private static void RaiseChangeEvent()
    {
        if (ChangeEvent != null)
        {
            ChangeEvent();
        }
    }
}
