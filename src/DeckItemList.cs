/*
 * Row for one deck that shows its name and card count, joins the parent ToggleGroup, and reports
 * its deck through OnChooseDeck when its toggle turns on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DeckItemList : MonoBehaviour
{
    public Text deckNameTxt;
    public Text deckCountTxt;
    
    public ToggleButton toggleButton;

    private Deck _myDeck;

    public event Action<Deck> OnChooseDeck;

    public void SetDeckItem (Deck deck)
    {
        _myDeck = deck;
        toggleButton.group = GetComponentInParent<ToggleGroup>();

        UpdateDisplay();
    }

    public void UpdateDisplay ()
    {
        // Guards against a call made before SetDeckItem has supplied a deck.
        if (_myDeck == null) {
            return;
        }

        deckNameTxt.text = _myDeck.Name;
        deckCountTxt.text = _myDeck.NbCards + string.Empty;
    }

    public void OnValueChanged (bool value)
    {
        // Only the switch to on raises the event, so a deck being deselected by the group does not
        // report a choice.
        if(value && OnChooseDeck != null) {
            OnChooseDeck(_myDeck);
        }
    }
}
