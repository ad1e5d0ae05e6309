// Stands in for Unity IAP: the platform store's products with their localized prices, and purchases, which answer unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public string id;
        public ProductMetadata metadata = new ProductMetadata();

        public Product(string id, string localizedPriceString)
        {
            this.id = id;
            metadata.localizedPriceString = localizedPriceString;
        }
    }

    /// <summary>
    /// There is no platform store here: it is unavailable, lists no product and every purchase
    /// answers unpaid, unless a test's own SetUpForTest call says otherwise (until Frames.Reset).
    /// </summary>
    public static class IAPStore
    {
        private static readonly List<Product> _products = new List<Product>();
        private static bool _available;
        private static bool _purchasesSucceed;

        static IAPStore()
        {
            Frames.AfterReset += () => SetUpForTest(false, false);
        }

        /// <summary>
        /// Test-only: makes the store available with these products, and purchases of them paid
        /// when purchasesSucceed.
        /// </summary>
        public static void SetUpForTest(bool available, bool purchasesSucceed, params Product[] products)
        {
            _available = available;
            _purchasesSucceed = purchasesSucceed;
            _products.Clear();
            _products.AddRange(products);
        }

        public static bool IsAvailable
        {
            get { return _available; }
        }

        /// <summary>
        /// Null for a product the store does not sell.
        /// </summary>
        public static Product GetProduct(string productId)
        {
            return _products.Find(p => p.id == productId);
        }

        /// <summary>
        /// Answers on the next frame whether the product was paid.
        /// </summary>
        public static void Purchase(string productId, Action<bool> onPurchased)
        {
            bool paid = _available && _purchasesSucceed && GetProduct(productId) != null;
            SdkHost.NextFrame(() =>
            {
                if (onPurchased != null)
                {
                    onPurchased(paid);
                }
            });
        }
    }
}
