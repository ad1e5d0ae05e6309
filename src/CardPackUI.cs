using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Card pack in the shop: its name and price; a click asks to buy it.
/// </summary>
public class CardPackUI : MonoBehaviour
{
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI priceTxt;

    private CardsPack _pack;

    public event Action<CardsPack, CardPackUI> OnClick;

    public void SetPack(CardsPack pack)
    {
        _pack = pack;
        nameTxt.text = pack.GetName();
        priceTxt.text = pack.GetPrice().ToString();
    }

    public void OnClickPack()
    {
        if (OnClick != null)
        {
            OnClick(_pack, this);
        }
    }
}
