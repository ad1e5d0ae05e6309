using UnityEngine.Purchasing;

/// <summary>
/// A Credits pack of the platform store: the store's product with the Credits it gives and its
/// promotion, if any.
/// </summary>
public class UrbanProduct
{
    public Product product;
    public int creditsAmount;
    public string localizedPriceString;
    /// <summary>
    /// Null when the pack is not on promotion.
    /// </summary>
    public Promotion promotion;

    public UrbanProduct(Product product, int creditsAmount, Promotion promotion)
    {
        this.product = product;
        this.creditsAmount = creditsAmount;
        this.localizedPriceString = product.metadata.localizedPriceString;
        this.promotion = promotion;
    }
}
