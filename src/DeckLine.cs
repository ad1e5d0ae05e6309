/*
 * Line in a multiplayer deck list that shows a deck's name, stars, power, damage and card count,
 * tinted green when it is the current deck. Choosing the line marks its deck as current among the
 * room's decks and asks the server to load the saved preset with that deck's id. On success, the
 * list view redisplays its decks, enables fighting and refreshes its players.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DeckLine : MonoBehaviour
{
    public Image background;
    public TextMeshProUGUI name;
    public TextMeshProUGUI stars;
    public TextMeshProUGUI power;
    public TextMeshProUGUI damage;
    public TextMeshProUGUI charCount;

    private Deck thisDeck;
    private MultiPlayersListView multiView;

    public void UpdateLine(Deck deck, MultiPlayersListView listView)
    {
        thisDeck = deck;
        multiView = listView;

        name.SetText(deck.Name);
        stars.SetText(deck.Stars.ToString());
        power.SetText(deck.Power.ToString());
        damage.SetText(deck.Damage.ToString());
        charCount.SetText(deck.NbCards.ToString());
        if (deck.IsCurrentDeck) {
            background.color = new Color(0.8f, 1, 0.8f);
        }
    }

    public void OnChoseDeck()
    {
        Room room = UrbanGame.Instance.GetPlayer().GetRoom();
        foreach (Deck d in room.Decks)
        {
            // Every deck whose id matches is flagged and all others are cleared; this local change
            // happens before the server confirms.
            d.IsCurrentDeck = d.Id == thisDeck.Id;
        }

        APIRequest request = new APIRequest();
        request.AddApiCall(new APICall("collections.loadSavedPreset", new System.Collections.Generic.Dictionary<string, object>
        {
            { "presetID", thisDeck.Id }
        }, OnSuccessChangeDeck));
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
    }

    public void OnSuccessChangeDeck(Properties context, Items items)
    {
        // Runs only from the preset-load callback, so multiView must have been set by UpdateLine
        // beforehand.
        multiView.DisplayDecks();
        multiView.EnableFight();
        multiView.UpdatePlayers();
    }
}
