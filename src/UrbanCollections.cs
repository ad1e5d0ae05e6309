using System;
using System.Collections.Generic;

/// <summary>
/// The player's decks, the deck formats, the card selection being edited and the collection
/// counters.
/// </summary>
public class UrbanCollections
{
    /// <summary>
    /// Raised when the list of decks changed.
    /// </summary>
    public static event Action UpdateDecksEvent;
    /// <summary>
    /// Raised when the current deck (and so the deck formats' checks) may have changed.
    /// </summary>
    public static event Action UpdateCurrentDeckEvent;

    private static UrbanCollections _instance;

    private List<Deck> _decks = new List<Deck>();
    private List<DeckFormat> _deckFormats;
    private List<InCollectionCard> _selection = new List<InCollectionCard>();

    public static UrbanCollections Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UrbanCollections();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Distinct cards owned, summed by AddOwnedCardCount.
    /// </summary>
    public int OwnedCardCount { get; private set; }

    /// <summary>
    /// Cards in the game, summed by AddTotalCardCount.
    /// </summary>
    public int TotalCardCount { get; private set; }

    public List<Deck> GetDecks()
    {
        return _decks;
    }

    /// <summary>
    /// Null until the decks were received.
    /// </summary>
    public List<DeckFormat> GetDeckFormatsList()
    {
        return _deckFormats;
    }

    public void AddOwnedCardCount(int count)
    {
        OwnedCardCount += count;
    }

    public void AddTotalCardCount(int count)
    {
        TotalCardCount += count;
    }

    /// <summary>
    /// The selection starts as the current deck's cards when the decks received have another
    /// current deck than before.
    /// </summary>
    public void AddCardToSelection(InCollectionCard card)
    {
        if (!_selection.Contains(card))
        {
            _selection.Add(card);
        }
        card.IsInSelection = true;
    }

    public void RemoveCardFromSelection(InCollectionCard card)
    {
        _selection.Remove(card);
        card.IsInSelection = false;
    }

    /// <summary>
    /// Asks the clans' counts (for the given clan's collection) and the decks in one request; the
    /// callbacks run after both replies, onFail on a transport failure.
    /// </summary>
    public void RefreshCollectionsAndPlayersDeck(int clanId = -1, Action onSuccess = null, Action onFail = null)
    {
        APIRequest request = new APIRequest(onSuccess, onFail);
        request.AddApiCall(new APICall("collections.getCollection", new Dictionary<string, object> { { "clanID", clanId } },
            UrbanClans.Instance.ReceiveClans));
        request.AddApiCall(new APICall("collections.getDecks", null, ReceiveDecks));
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
    }

    /// <summary>
    /// Reply of collections.getDecks: the items are the decks (id, name, deckValue, nbCards,
    /// isCurrentDeck, characters), the context's deckFormats the formats. A deck already held
    /// (same id, name and deckValue) is kept as the same instance. An error reply changes nothing.
    /// </summary>
    public void ReceiveDecks(Properties context, Items items)
    {
        if (context.Get<bool>("error"))
        {
            return;
        }
        Deck previous = _decks.Find(d => d.IsCurrentDeck);
        List<Deck> decks = new List<Deck>();
        foreach (Properties properties in items.allProperties)
        {
            Deck deck = new Deck(properties);
            int index = _decks.IndexOf(deck);
            if (index >= 0)
            {
                _decks[index].IsCurrentDeck = deck.IsCurrentDeck;
                deck = _decks[index];
            }
            decks.Add(deck);
        }
        _decks = decks;
        Deck current = _decks.Find(d => d.IsCurrentDeck);
        if (previous == null || current != previous)
        {
            _selection = current == null ? new List<InCollectionCard>() : new List<InCollectionCard>(current.GetCards());
        }

        List<object> formats = context["deckFormats"] as List<object>;
        if (formats != null)
        {
            _deckFormats = formats.ConvertAll(format => new DeckFormat(new Properties(format)));
        }

        if (UpdateDecksEvent != null)
        {
            UpdateDecksEvent();
        }
        if (UpdateCurrentDeckEvent != null)
        {
            UpdateCurrentDeckEvent();
        }
    }

    /// <summary>
    /// Saves a deck of the selected cards under this name; once the server gives its id, the deck
    /// is added and UpdateDecksEvent raised. An error reply shows its message.
    /// </summary>
    public void AddNewDeckWithCurrentSelection(string name)
    {
        List<InCollectionCard> cards = new List<InCollectionCard>(_selection);
        List<long> ids = cards.ConvertAll(card => card.GetInCollectionID());

        APIRequest request = new APIRequest();
        request.AddApiCall(new APICall("collections.savePreset",
            new Dictionary<string, object> { { "presetName", name }, { "characters", ids } },
            (context, items) =>
            {
                if (context.Get<bool>("error"))
                {
                    PopupMng.Instance.ShowPopup(false, context.Get<string>("errorMsg"), null, null, "Ok");
                    return;
                }
                Deck deck = new Deck(new Properties(new Dictionary<string, object>
                {
                    { "id", context.Get<long>("presetID") },
                    { "name", name },
                    { "deckValue", string.Join("#", ids) },
                    { "nbCards", (long)cards.Count }
                }));
                deck.GetCards().AddRange(cards);
                deck.CalcDeck();
                _decks.Add(deck);
                if (UpdateDecksEvent != null)
                {
                    UpdateDecksEvent();
                }
            },
            () => UrbanGame.Instance.ShowNetworkError()));
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
    }
}
