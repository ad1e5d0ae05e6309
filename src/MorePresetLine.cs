using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Extra line under a shared deck: its cards, the ones the player lacks in red, and a copy button.
/// </summary>
public class MorePresetLine : MonoBehaviour
{
    public TextMeshProUGUI cardPrefab;
    public Transform cardsContent;
    public Button copyButton;

    private int _presetID;

    public void UpdateMoreList(List<InCollectionCard> cards, bool canCopy, List<long> missingCharacters, int presetID)
    {
        _presetID = presetID;
        copyButton.interactable = canCopy;

        foreach (InCollectionCard card in cards)
        {
            TextMeshProUGUI cardTxt = Instantiate(cardPrefab);
            cardTxt.transform.SetParent(cardsContent, false);
            cardTxt.gameObject.SetActive(true);
            cardTxt.text = card.GetName();
            if (missingCharacters.Contains(card.GetID()))
            {
                cardTxt.color = new Color(1f, 0.3f, 0.3f);
            }
        }
    }

    /// <summary>
    /// Copies the shared deck into the player's decks; the reply is shown in a popup.
    /// </summary>
    public void OnCopy()
    {
        if (copyButton.interactable)
        {
            new PresetCopy(null).CopyOk(Loc.I._("Copied deck {0}", _presetID), _presetID);
        }
    }
}
