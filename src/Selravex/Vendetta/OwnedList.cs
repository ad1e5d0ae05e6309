/*
 * Lists every owned variation of one character in the collection's right panel and opens the
 * market popup to sell one. SetInCollectionCard picks the character and hooks the popup's
 * OnCardSold. AppendAdditionalRequest adds a getCharacterVariations call to a caller's request,
 * and that call's callback builds InCollectionCard objects. UpdateList renders them into a pool of
 * reused OwnedItem objects. An item's sell event opens the market popup, and a completed sale
 * requests the variations again.
 */
namespace Selravex.Vendetta
{
    using System.Collections.Generic;
    using UnityEngine;

    // Script used for the right Panel list in collection used in collection
    public class OwnedList : MonoBehaviour 
    {
        public GameObject ownedItemPrefab;
        public Transform ownedContentTransform;
        public MarketPopup marketPopup;

        /// <summary>
        /// Must be set through SetInCollectionCard before AppendAdditionalRequest runs, because
        /// that method reads its ID.
        /// </summary>
        private InCollectionCard _inCollectionCard;  // The carc which replaced by the others cards in owned mode
        private List<InCollectionCard> _cardsOwned;
        private List<GameObject> _cardsOwnedGO;

        public void SetInCollectionCard(InCollectionCard inCollectionCard)
        {
            this._inCollectionCard = inCollectionCard;
            // Removing before adding keeps a single subscription when this method runs repeatedly
            // for different characters.
            this.marketPopup.OnCardSold -= this.RequestCharacterVariations;
            this.marketPopup.OnCardSold += this.RequestCharacterVariations;
        }

        // Will be called each time we search character in collection
        public void AppendAdditionalRequest(APIRequest apiRequest)
        {
            apiRequest.AddApiCall(new APICall("collections.getCharacterVariations",
            new Dictionary<string, object>
            {
                { "characterID", this._inCollectionCard.GetID() },
                { "imageSize", "medium" }
            }, this.ReceiveCharacterVariationsSuccess));
        }

        private void RequestCharacterVariations()
        {
            APIRequest apiRequest = new APIRequest(null, null);
            // Reuses the same call as the search request, so a refresh after a sale goes through
            // the same callback and list update.
            this.AppendAdditionalRequest(apiRequest);
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(apiRequest, 0);
        }

        public void ReceiveCharacterVariationsSuccess(Properties context, Items items)
        {
            if (context.Exist("error") && context.Get<bool>("error") == true)
            {
            }
            else
            {
                // Each response replaces the previous list instead of merging into it.
                this._cardsOwned = new List<InCollectionCard>();
                foreach (var properties in items.allProperties)
                {
                    var card = new InCollectionCard(properties);
                    if (card != null)
                    {
                        this._cardsOwned.Add(card);
                    }
                }

                this.UpdateList();
            }
        }

        public void UpdateList()
        {
            if (this._cardsOwnedGO == null)
            {
                this._cardsOwnedGO = new List<GameObject>();
            }

            // Needs _cardsOwned from an earlier successful response.
            for (int i = 0; i < this._cardsOwned.Count; i++)
            {
                GameObject go;
                if (i < this._cardsOwnedGO.Count)
                {
                    go = this._cardsOwnedGO[i];
                }
                else
                {
                    go = GameObject.Instantiate(this.ownedItemPrefab);
                    go.transform.SetParent(this.ownedContentTransform, false);
                    this._cardsOwnedGO.Add(go);
                }
                go.SetActive(true);
                var ownedItem = go.GetComponent<OwnedItem>();
                if (ownedItem != null)
                {
                    ownedItem.SetOwnedItem(this._cardsOwned[i]);
                    // Pooled items pass through here on every update; unsubscribing first keeps
                    // one handler per item, so one sell press opens the popup once.
                    ownedItem.OnSellEvent -= new System.Action<InCollectionCard>(this.OnSellCard);
                    ownedItem.OnSellEvent += new System.Action<InCollectionCard>(this.OnSellCard);
                }
            }

            // We hide items that are not used for the moment
            if (this._cardsOwnedGO.Count > this._cardsOwned.Count)
            {
                // For example, 7 pooled objects and 3 cards hide indexes 3 to 6.
                for (int i = this._cardsOwned.Count; i < this._cardsOwnedGO.Count; i++)
                {
                    this._cardsOwnedGO[i].SetActive(false);
                }
            }
        }

        private void OnSellCard(InCollectionCard inCollectionCard)
        {
            // The popup receives the card before it is activated and initialised.
            this.marketPopup.SetMarketPopup(inCollectionCard);
            this.marketPopup.gameObject.SetActive(true);
            this.marketPopup.InitPopup();
        }
    }
} // namespace Selravex.Vendetta
