/*
 * Sells one collection card through a popup. SetMarketPopup stores the card, InitPopup asks the
 * market for the card's current prices, and the success handler fills the title, the minimum-price
 * note and the bank-sale label. Toggle and input handlers store the sale mode and recompute which
 * controls can be used. OnSell sends a public, private or bank sale call; a successful sale shows
 * a result popup whose callbacks raise OnCardSold and closes this popup. Opening and closing go
 * through the same tween, and OnEndClose deactivates the object.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MarketPopup : MonoBehaviour {

    public TextMeshProUGUI titleTxt;
    public InputField clintzAmountTxtField;
    public TextMeshProUGUI infoRecentTxt;
    public TextMeshProUGUI infoTxt;
    public TextMeshProUGUI kateBtnTxt;
    public InputField privateSellPlayerTxtField;
    public Button sellBtn;
    public FriendListChooser friendChooser;
    public Button friendBtn;

    [Space(5)]
    public EasyTween openingTween;

    private bool _publicSell;
    private bool _privateSell;
    private string _privateSellPlayerName;
    private bool _kateSell;

    /// <summary>
    /// Must be set through SetMarketPopup before InitPopup or UpdateMarketPopup use it.
    /// </summary>
    private InCollectionCard _inCollectionCard;

    private int _marketPrice;

    private MarketPriceInfo _marketPriceInfo;

    public event Action OnCardSold;

    private void OnEnable() {
        OpenOrClose();
    }

    private void OpenOrClose() {
        openingTween.OpenCloseObjectAnimation();
    }

    public void OnEndClose() {
        gameObject.SetActive(false);
    }

    public void SetMarketPopup(InCollectionCard inCollectionCard) {
        _inCollectionCard = inCollectionCard;
    }

    public void InitPopup() {
        APIRequest request = new APIRequest();
        request.AddApiCall(new APICall("market.getCharactersPricesCurrent", new Dictionary<string, object>() {
            {"charactersIDs", _inCollectionCard.GetID() }
        }, CardMarketSuccess));
        request.SetMuted(true, false);
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
    }

    public void CardMarketSuccess(Properties context, Items items) {
        // A context flagged with error stops here and shows the network error without filling the
        // popup.
        if( context.Exist("error") && context.Get<bool>("error")) {
            UrbanGame.Instance.ShowNetworkError();
            return;
        }
        // Only the first returned item is read, matching the single card id that was sent.
        _marketPriceInfo = new MarketPriceInfo(items[0]);
        UpdateMarketPopup();
    }

    public void UpdateMarketPopup() {
        titleTxt.text = Loc.I._("Sell") + " " + _inCollectionCard.GetName();
        // The shown minimum is never below 50: a market minimum of 30 shows 50, and one of 80
        // shows 80.
        infoTxt.text = Loc.I._("A minimum of {0} Clintz and the bank keeps 5% of the final sale price", Mathf.Max(50, _marketPriceInfo.min));
        kateBtnTxt.text = Loc.I._("Sell to Kate for {0} Clintz", _inCollectionCard.bank_price);

        UpdateSellBtn();
    }

    public void OnChangePublicSell(bool value) {
        _publicSell = value;
        UpdateSellBtn();
    }

    public void OnChangePrivateSell(bool value) {
        _privateSell = value;
        UpdateSellBtn();
    }

    public void OnChangeKateSell(bool value) {
        _kateSell = value;
        UpdateSellBtn();
    }

    public void OnValidateInputText() {
        UpdateSellBtn();
    }

    public void UpdateSellBtn() {
        // Selling needs a chosen mode, a price unless selling to Kate, and a player name when
        // private sale is on: private with a name but an empty price and Kate off gives false,
        // while Kate alone with an empty price gives true.
        sellBtn.interactable = ((_privateSell && privateSellPlayerTxtField.text.Length > 0) || !_privateSell) && ((clintzAmountTxtField.text.Length > 0 || _kateSell) && ((_kateSell || _privateSell || _publicSell)));
        // The friend picker and the name field are usable only for a private sale.
        friendBtn.interactable = _privateSell;
        privateSellPlayerTxtField.interactable = _privateSell;
    }

    public void OnSell()
    {
        APIRequest request = new APIRequest();
        // Modes are checked in the order public, private, Kate, so only the first selected one is
        // sent; the price goes out as the raw field text.
        if (_publicSell) {
            request.AddApiCall(new APICall("market.sellCharacter", new Dictionary<string, object>() {
            {"characterInCollectionID", _inCollectionCard.GetInCollectionID()}, {"priceInClintz", clintzAmountTxtField.text }
            } , SoldSuccess, SoldFailed));
        }
        else if(_privateSell) {
            request.AddApiCall(new APICall("market.sellCharacter", new Dictionary<string, object>() {
            {"characterInCollectionID", _inCollectionCard.GetInCollectionID()}, {"priceInClintz", clintzAmountTxtField.text }, {"destNickname", privateSellPlayerTxtField.text }
            }, SoldSuccess, SoldFailed));
        }
        else if (_kateSell) {
            request.AddApiCall(new APICall("market.sellCharacterToBank", new Dictionary<string, object>() {
            {"characterInCollectionID", _inCollectionCard.GetInCollectionID()}
            }, SoldSuccess, SoldFailed));
        }

        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
    }

    public void SoldSuccess (Properties context, Items items) {
        // A server error shows its message, if any, and the card stays unsold.
        if(context.Exist("error") && context.Get<bool>("error")) {
            // The error message from the context, if any, is shown in a popup and the card is left
            // unsold.
            PopupMng.Instance.ShowPopup(true, context.Get<string>("errorMsg"), null, null);
            return;
        }

        AchievementsMng.Instance.UnlockAchievement(16, 100);

        SoundManager.Instance.PlayFx("MarketSell");
        // A totalClintz entry selects the sold-to-Kate message and sets the player's Clintz
        // balance from it; otherwise the card is reported as put on sale.
        if ( context.Exist("totalClintz")) {
            // Both delegates given to the popup raise OnCardSold.
            PopupMng.Instance.ShowPopup(true, Loc.I._("Your character has been sold to Kate! You now have {0} Clintz!", context.Get<int>("totalClintz")), delegate {
                RaiseSoldCardEvent();
            }, delegate { 
                RaiseSoldCardEvent();
            } );
            UrbanPlayers.Instance.Player.Clintz = context.Get<long>("totalClintz");
        } else {
            PopupMng.Instance.ShowPopup(true, Loc.I._("Your character has been put on sale!"), delegate {
                RaiseSoldCardEvent();
            }, delegate {
                RaiseSoldCardEvent();
            });
        }

        // This popup starts closing right away and does not wait for the result popup to be
        // dismissed.
        OnClose();
    }

    public void SoldFailed() {
        UrbanGame.Instance.ShowNetworkError();
    }

    public void OnClose() {
        OpenOrClose();
    }

    private void RaiseSoldCardEvent() {
        if(OnCardSold != null) {
            OnCardSold();
        }
    }

    public void OnFriendBtn () {
        friendChooser.gameObject.SetActive(true);
    }

}
