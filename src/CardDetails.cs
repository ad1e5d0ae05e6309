using TMPro;
using UnityEngine;

/// <summary>
/// Panel showing one card's name, rarity, level, power and damage.
/// </summary>
public class CardDetails : MonoBehaviour
{
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI rarityTxt;
    public TextMeshProUGUI levelTxt;
    public TextMeshProUGUI powerTxt;
    public TextMeshProUGUI damageTxt;

    /// <summary>
    /// Fills the panel and opens it.
    /// </summary>
    public void SetCardDetails(InCollectionCard card)
    {
        nameTxt.text = card.GetName();
        rarityTxt.text = card.GetRarity();
        levelTxt.text = card.GetLevel().ToString();
        powerTxt.text = card.GetPower().ToString();
        damageTxt.text = card.GetDamage().ToString();
        gameObject.SetActive(true);
    }
}
