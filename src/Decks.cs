/*
 * Builds the deck list screen with one DeckUI row per deck from the collection, all under one
 * toggle group. InitDecks creates the rows, and each row opens the card details panel on a long
 * card click. While the screen is enabled it listens for the collection's deck updates.
 * UpdateDecks then matches rows to the current deck data, destroying rows whose deck is gone and
 * adding rows for new decks. A static event lets other code announce that a card was removed from
 * a deck.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Decks : MonoBehaviour
{

    [Header("Deck Prefab")]
    public GameObject deckPrefab;
    public GameObject decksContent;
    public ToggleGroup toggleGroup;

    [Header("Card details panel")]
    public CardDetails cardDetailsPanel;

    [Header("New deck")]
    public GameObject newDeckPopup;

    public static event Action RemoveCardFromDeckEvent;

    /// <summary>
    /// Tracks the created rows so UpdateDecks can match them to deck data; a prefab instance
    /// without a DeckUI component is never added here.
    /// </summary>
    private List<DeckUI> _decksUI = new List<DeckUI>();

    public void InitDecks ()
    {
        List<Deck> decks = UrbanCollections.Instance.GetDecks();
        for(int i = 0; i < decks.Count; ++i)
        {
            DeckUI deckUI = AddDeck(decks[i]);
            if(deckUI != null)
            {
                _decksUI.Add(deckUI);
            }
        }        
    }

    void OnEnable ()
    {
        // enable current deck.
        foreach (DeckUI deckUI in _decksUI)
        {
            // Only the first current deck found is switched on; the break skips any later ones.
            if(deckUI.GetDeck().IsCurrentDeck)
            {
                deckUI.isOn = true;
                break;
            }
        }

        UrbanCollections.UpdateDecksEvent += UpdateDecks;
    }


    void OnDisable ()
    {
        UrbanCollections.UpdateDecksEvent -= UpdateDecks;
    }

    public void UpdateDecks ()
    {
        // Clone datas
        List<Deck> remainingDecks = new List<Deck>(UrbanCollections.Instance.GetDecks());
        // Rows are gathered here and destroyed after the loop because _decksUI cannot be changed
        // while it is being enumerated.
        List<DeckUI> decksToClean = new List<DeckUI>();

        // Check if an updated deck is in decks datas
        foreach(DeckUI deckUI in _decksUI)
        {
            Deck deck = deckUI.GetDeck();

            // With data [A, B] and rows for [A, C], A is matched and removed from the copy, C is
            // marked for cleaning and B is left to be added.
            if(remainingDecks.Contains(deck))
            {
                // Remove decks updated
                remainingDecks.Remove(deck);
            }
            else
            {
                decksToClean.Add(deckUI);
            }
        }

        // Clean decks UI that doesn't exists anymore
        foreach (DeckUI deckUI in decksToClean)
        {
            _decksUI.Remove(deckUI);
            Destroy(deckUI.gameObject);
        }


        // Add new decks
        foreach (Deck deck in remainingDecks)
        {
            DeckUI deckUI = AddDeck(deck);
            if (deckUI != null)
            {
                _decksUI.Add(deckUI);
                // New rows for the current deck are switched on, as OnEnable does for existing
                // rows.
                if(deckUI.GetDeck().IsCurrentDeck && !deckUI.isOn) {
                    deckUI.isOn = true;
                }
            }
        }
    }

    public DeckUI AddDeck (Deck deck)
    {
        GameObject deckObject = Instantiate<GameObject>(deckPrefab);
        deckObject.transform.SetParent(decksContent.transform, false);
        // Activated explicitly so the row shows even if the prefab asset is inactive.
        deckObject.SetActive(true);
        DeckUI deckUIComponent = deckObject.GetComponent<DeckUI>();
        if (deckUIComponent != null) {
            deckUIComponent.SetDeck(deck, toggleGroup);
            deckUIComponent.OnLongCardClick += OpenCardDetails;
            return deckUIComponent;
        }

        return null;
    }

    public void OpenCardDetails(InCollectionCard inCollectionCard) {
        cardDetailsPanel.SetCardDetails(inCollectionCard);
    }

    public void OnNewDeck ()
    {
        newDeckPopup.SetActive(true);
    }

    public static void RaiseRemoveCardFromDeckEvent() {
        // The null check avoids invoking the event when it has no subscribers.
        if (RemoveCardFromDeckEvent != null) {
            RemoveCardFromDeckEvent();
        }
    }
}
