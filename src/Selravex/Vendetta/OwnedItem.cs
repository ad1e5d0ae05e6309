namespace Selravex.Vendetta
{
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    // Script used for the item in collection, in the right panel of collection
    public class OwnedItem : MonoBehaviour 
    {
        public Sprite[] backgroundsSprite;
        public Image backgroundImg;
        public TextMeshProUGUI nameTxt;

        [Space(5)]
        public GameObject starPrefab;
        public Transform starPanelTransform;

        [Space(5)]
        public SpriteOnOff deckBtnSpriteOO;


        // To know if current card is in current deck or not
        private bool _isInDeck;
        private List<GameObject> _stars;
        private InCollectionCard _inCollectionCard;  // The card which is instantiated with the current game object



        public event Action<InCollectionCard> OnSellEvent;


        //-------------------------------------------
        // PUBLIC SETTERS
        //-------------------------------------------

        /// <summary>
        /// Set the current card and call UpdateOwnedItem
        /// </summary>
        /// <param name="inCollectionCard"></param>
        public void SetOwnedItem(InCollectionCard inCollectionCard)
        {
            this._inCollectionCard = inCollectionCard;
            this.UpdateOwnedItem();
        }

        /// <summary>
        /// Update the owned item with the current card
        /// </summary>
        public void UpdateOwnedItem()
        {
            // If no sprite name matches the rarity, the background keeps its previous sprite.
            foreach (var item in this.backgroundsSprite)
            {
                if (item.name == this._inCollectionCard.GetRarity())
                {
                    this.backgroundImg.sprite = item;
                }
            }
            this.nameTxt.text = this._inCollectionCard.GetName();
            if (this._stars == null)
            {
                this._stars = new List<GameObject>();
            }

            // Stars are pooled: missing ones are created, surplus ones are hidden below, none are
            // destroyed.
            for (int i = 0; i < this._inCollectionCard.GetLevelMax(); i++)
            {
                GameObject star;
                if (i >= this._stars.Count)
                {
                    star = GameObject.Instantiate(this.starPrefab);
                    star.transform.SetParent(this.starPanelTransform, false);
                    this._stars.Add(star);
                }
                else
                {
                    star = this._stars[i];
                }

                star.SetActive(true);
                var spriteOnOff = star.GetComponent<SpriteOnOff>();
                spriteOnOff.SetValue(i < this._inCollectionCard.GetLevel());
            }

            if (this._stars.Count > this._inCollectionCard.GetLevelMax())
            {
                for (int i = this._inCollectionCard.GetLevelMax(); i < this._stars.Count; i++)
                {
                    this._stars[i].SetActive(false);
                }
            }

            // The deck flag is read again on every update, so a refresh overrides any earlier
            // local toggle.
            this._isInDeck = this._inCollectionCard.IsInCurrentDeck();
            this.deckBtnSpriteOO.SetValue(this._isInDeck);
        }

        //-------------------------------------------
        // On EVENTS
        //-------------------------------------------
        public void OnSell()
        {
            if (this.OnSellEvent != null)
            {
                this.OnSellEvent(this._inCollectionCard);    // To be intercepted by OwnedList
            }	
		}

        public void OnDeckButton()      // Called when a card need to be added or removed from the current deck, used for new button system in collection
        {
            // The local flag and button sprite change straight away without waiting for the
            // collection, so the UI follows the click at once.
            if (this._isInDeck == true)
            {
                UrbanCollections.Instance.RemoveCardFromSelection(this._inCollectionCard);
                this.deckBtnSpriteOO.SetValue(false);
                this._isInDeck = false;
            }
            else
            {
                UrbanCollections.Instance.AddCardToSelection(this._inCollectionCard);
                this.deckBtnSpriteOO.SetValue(true);
                this._isInDeck = true;
            }
            CameraEffectMng.Instance.Blur();
        }
               
    } 
} // namespace Selravex.Vendetta
