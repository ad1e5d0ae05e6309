using System;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Deck row of the deck list: a toggle in the list's group showing the deck's name and totals.
/// </summary>
public class DeckUI : Toggle
{
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI cardCountTxt;
    public TextMeshProUGUI starsTxt;
    public TextMeshProUGUI powerTxt;
    public TextMeshProUGUI damageTxt;

    private Deck _deck;

    public event Action<InCollectionCard> OnLongCardClick;

    public void SetDeck(Deck deck, ToggleGroup toggleGroup)
    {
        _deck = deck;
        group = toggleGroup;

        nameTxt.text = deck.Name;
        cardCountTxt.text = deck.NbCards.ToString();
        starsTxt.text = deck.Stars.ToString();
        powerTxt.text = deck.Power.ToString();
        damageTxt.text = deck.Damage.ToString();
    }

    public Deck GetDeck()
    {
        return _deck;
    }

    /// <summary>
    /// Long press on the card at this index of the deck (wired on each card widget).
    /// </summary>
    public void OnLongPressCard(int index)
    {
        if (OnLongCardClick != null)
        {
            OnLongCardClick(_deck.GetCards()[index]);
        }
    }
}
