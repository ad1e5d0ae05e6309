using TMPro;
using UnityEngine;

/// <summary>
/// Clintz pack in the shop: the Clintz it gives and its price.
/// </summary>
public class ClintzPackUI : MonoBehaviour
{
    public TextMeshProUGUI amountTxt;
    public TextMeshProUGUI priceTxt;

    public void SetPack(ClintzPack pack)
    {
        amountTxt.text = pack.GetNbClintz().ToString();
        priceTxt.text = pack.GetPrice().ToString();
    }
}
