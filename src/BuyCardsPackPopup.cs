using TMPro;
using UnityEngine;

/// <summary>
/// Purchase panel of a card pack: its name and price.
/// </summary>
public class BuyCardsPackPopup : MonoBehaviour
{
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI priceTxt;

    public void OpenPanel(CardsPack pack)
    {
        nameTxt.text = pack.GetName();
        priceTxt.text = pack.GetPrice().ToString();
    }
}
