using TMPro;
using UnityEngine;

/// <summary>
/// Tokenz pack in the shop: the Tokenz it gives and its price.
/// </summary>
public class TokenzPackUI : MonoBehaviour
{
    public TextMeshProUGUI amountTxt;
    public TextMeshProUGUI priceTxt;

    public void SetPack(TokenzPack pack)
    {
        amountTxt.text = pack.GetNbTokenz().ToString();
        priceTxt.text = pack.GetPrice().ToString();
    }
}
