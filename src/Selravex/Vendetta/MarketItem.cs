/*
 * Displays one market offer (card name, seller, price, rarity background and level stars) and
 * handles buying it. SetMarketItem stores the offer and its collection card, then renders them.
 * OnBuy asks for confirmation, and Buy sends the purchase API call. ReceivePurchaseOffer either
 * shows the server's error or sets the player's Clintz, shows a success popup that reloads
 * collections, and raises OnUpdate so the owner can react to the sold offer.
 */
namespace Selravex.Vendetta
{
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class MarketItem : MonoBehaviour
    {
        [Header("Background")]
        public Sprite[] backgroundsSprite;
        public Image backgroundImg;

        [Header("Info")]
        public TextMeshProUGUI cardNameTxt;
        public TextMeshProUGUI pseudoSellerTxt;
        public TextMeshProUGUI costTxt;

        [Header("Stars")]
        public GameObject starPrefab;
        public Transform starsPanelTransform;

        private InCollectionCard _inCollectionCard;
        private CharacterInMarket _characterInMarket;
        /// <summary>
        /// Star objects are created lazily and reused on every update, so re-rendering never
        /// instantiates duplicates.
        /// </summary>
        private List<GameObject> _stars;

        /// <summary>
        /// Raised with the offer after a successful server response, so whoever holds this item can
        /// refresh.
        /// </summary>
        public event Action<CharacterInMarket> OnUpdate;

        public void SetMarketItem(CharacterInMarket characterInMarket, InCollectionCard inCollectionCard)
        {
            this._characterInMarket = characterInMarket;
            this._inCollectionCard = inCollectionCard;
            this.UpdateMarketItem();
        }

        public void UpdateMarketItem()
        {
            // Picks the sprite whose asset name equals the rarity string. If none matches, the
            // image keeps its previous sprite; if several match, the last one wins.
            foreach (var sprite in this.backgroundsSprite)
            {
                if (sprite.name == this._inCollectionCard.GetRarity())
                {
                    this.backgroundImg.sprite = sprite;
                }
            }
            this.cardNameTxt.text = this._characterInMarket.Name;
            this.pseudoSellerTxt.text = this._characterInMarket.Owner.Name;
            this.costTxt.text = this._characterInMarket.PriceInClintz + string.Empty;

            if (this._stars == null)
            {
                this._stars = new List<GameObject>();
            }

            // One star per level up to LevelMax. For example, Level 2 and LevelMax 5 give five
            // active stars with the first two switched on. Stars beyond the pool are instantiated,
            // and existing ones are reused.
            for (int i = 0; i < this._characterInMarket.LevelMax; i++)
            {
                GameObject star;
                if (i >= this._stars.Count)
                {
                    star = GameObject.Instantiate(this.starPrefab);
                    // Passing false keeps the prefab's local position, rotation and scale under
                    // the panel instead of preserving its world transform.
                    star.transform.SetParent(this.starsPanelTransform, false);
                    this._stars.Add(star);
                }
                else
                {
                    star = this._stars[i];
                }

                star.SetActive(true);
                var spriteOnOff = star.GetComponent<SpriteOnOff>();
                spriteOnOff.SetValue(i < this._characterInMarket.Level);
            }

            // Hides stars left over from a card with a higher LevelMax. For example, a pool of 6
            // with LevelMax 4 hides indexes 4 and 5.
            if (this._stars.Count > this._characterInMarket.LevelMax)
            {
                for (int i = this._characterInMarket.LevelMax; i < this._stars.Count; i++)
                {
                    this._stars[i].SetActive(false);
                }
            }

            if (this._characterInMarket.IsPlayerCharacter())
            {
                Debug.LogError("CAS NON PREVU");
                return;
            }   
        }

        public void OnBuy()
        {
            if (this._characterInMarket.IsPlayerCharacter())
            {
                Debug.Log("IS PLAYER CHARACTER TODO");
                return;
            }

            // Buy is handed to the ask popup as its callback, so no request is sent until the
            // popup invokes it.
            PopupMng.Instance.ShowAskPopup(Loc.I._("Buy {0} ? \n Do you want to buy {1} for {2} Clintz ?", this._characterInMarket.Name, this._characterInMarket.Name, this._characterInMarket.PriceInClintz), Loc.I._("Cancel"), Loc.I._("Buy"), this.Buy);
        }

        private void Buy()
        {
            APIRequest apiRequest = new APIRequest(null, null);
            apiRequest.AddApiCall(new APICall("market.purchaseOfferWithoutVerificationCode",
            new Dictionary<string, object>
            {
                { "characterInMarketID", this._characterInMarket.InMarketID }
            }, this.ReceivePurchaseOffer));

            UrbanAPIClient.Instance.DoAPIRequestWithDelay(apiRequest, 0);
        }

        private void ReceivePurchaseOffer(Properties context, Items items)
        {
            // A missing error key counts as success.
            if (context.Exist("error") && context.Get<bool>("error") == true)
            {
                PopupMng.Instance.ShowPopup(false, context.Get<string>("errorMsg"), null, null, "Ok");
            }
            else
            {
                SoundManager.Instance.PlayFx("MarketBuy");
                AchievementsMng.Instance.UnlockAchievement(BaseAchievement.TypeAchievement.MARKET_BUY_CARD, 100d);
                // The server's remaining balance replaces the local value, rather than the price
                // being subtracted locally.
                UrbanPlayers.Instance.Player.Clintz = context.Get<long>("remainingClintz");
                var msg = "Success !\n " + this._characterInMarket.Name + " has been added to your Collection for " + this._characterInMarket.PriceInClintz + " Clintz";
                // The same refresh is passed for both popup callbacks, so collections and the
                // player's deck reload whichever one the popup runs.
                PopupMng.Instance.ShowPopup(true, msg, new Action(() => 
                {
                    UrbanCollections.Instance.RefreshCollectionsAndPlayersDeck();
                }), new Action(() => 
                {
                    UrbanCollections.Instance.RefreshCollectionsAndPlayersDeck();
                }), "Ok");

                this.RaiseUpdateEvent();
            }
        }

        private void CancelSell()
        {
            APIRequest apiRequest = new APIRequest(null, null);
            apiRequest.AddApiCall(new APICall("market.cancelSale", new Dictionary<string, object>
            {
                { "characterInMakretID", this._characterInMarket.InMarketID }
            }, this.ReceiveCancelOffer));
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(apiRequest, 0);
        }

        private void ReceiveCancelOffer(Properties context, Items items)
        {
            if (context.Exist("error") && context.Get<bool>("error") == true)
            {
                PopupMng.Instance.ShowPopup(false, context.Get<string>("errorMsg"), null, null, "Ok");
            }
            else
            {
                this.RaiseUpdateEvent();
            }
        }

        public void RaiseUpdateEvent()
        {
            // The null check skips the call when nothing has subscribed.
            if (this.OnUpdate != null)
            {
                this.OnUpdate(this._characterInMarket);
            }
        }

    } 
} // namespace Selravex.Vendetta
