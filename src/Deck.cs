/*
 * A deck model built from server properties, copied under a new name, or cloned from another deck.
 * It keeps three views of the same cards in step: the InCollectionCard list, a list of collection
 * ids, and deckValue, a '#'-separated string of those ids. Stars, power and damage are totals that
 * CalcDeck recomputes from the card list. IsNew, Id and IsWaitingForAnID together track a deck
 * whose id is 0 and which has not yet been given a server id.
 */
using System.Collections.Generic;

public class Deck : URModel {
    private long 							id = -1;
    private string 							name = string.Empty;
    private string							deckValue;
    private List<long> 						_cardsID = new List<long>();
    private List<InCollectionCard>			_cardsCollection = new List<InCollectionCard>();
    private int								nbCards;
    private bool							isCurrentDeck;
    private int								stars;
    private int								power;
    private int								damage;
    private bool							isNew;
    /// <summary>
    /// True for a deck stored without an id yet. It is set when IsNew is cleared while id is 0, and
    /// cleared by any assignment to Id.
    /// </summary>
    private bool							_isWaitingForAnID;

    /// <summary>
    /// SetProperties runs first, so deckValue and the card list are filled before ids and totals
    /// are derived from them.
    /// </summary>
    public Deck(Properties properties = null) {
        this._cardsCollection = new List<InCollectionCard>();

        if (properties != null) {
            this.SetProperties(properties);
        }

        // The id list is parsed from deckValue when the server sent one.
        if (!string.IsNullOrEmpty(this.deckValue)) {
            // Clearing the list makes GetCardsID rebuild it from deckValue on the next line;
            // otherwise the empty list from the field initializer would be kept.
            this._cardsID = null;
        }
        this.GetCardsID();
        this.isNew = false;
        if (this.id != 0 && this._isWaitingForAnID) {
            this._isWaitingForAnID = false;
        }
        // Totals are computed here only; AddCard and RemoveCard do not call CalcDeck, so callers
        // recompute after editing a deck.
        this.CalcDeck();
    }

    /// <summary>
    /// Id 0 marks the copy as not yet stored. The same card objects are shared with the source
    /// deck, and their ids are appended to the initially empty id list.
    /// </summary>
    public Deck(string name, Deck deckToCopy) {
        this.id = 0;
        this.name = name;
        this._cardsCollection = new List<InCollectionCard>();
        this.deckValue = deckToCopy.deckValue;
        
        foreach (InCollectionCard card in deckToCopy.GetCards()) {
            this._cardsCollection.Add(card);
            this._cardsID.Add(card.GetInCollectionID());
        }

        this.nbCards = this._cardsID.Count;
        GetCardsID();
        this.isNew = true;
    }

    public Deck(Deck deck) {
        this.id = deck.id;
        this.name = deck.name;
        this.deckValue = deck.deckValue;
        
        foreach (InCollectionCard card in deck.GetCards()) {
            this._cardsCollection.Add(card);
        }

        this.GetCardsID();
        // The IsNew setter may set the waiting flag when the value is false and id is 0; the next
        // line then overwrites that flag with the source deck's value.
        this.IsNew = deck.IsNew;
        this._isWaitingForAnID = deck.IsWaitingForAnID;
        this.IsCurrentDeck = deck.IsCurrentDeck;
    }

    public long Id {
        get {
            return this.id;
        }
        set  {
            // Any assigned id, including 0, ends the wait for a server id.
            this.id = value;
            this._isWaitingForAnID = false;
        }
    }

    public string Name {
        get {
            return this.name;
        }
        set  {
            this.name = value;
        }
    }

    public int NbCards {
        get {
            return this.nbCards;
        }
    }

    public bool IsCurrentDeck {
        get {
            return this.isCurrentDeck;
        }
        set  {
            this.isCurrentDeck = value;
        }
    }

    public int Stars {
        get {
            return this.stars;
        }
    }

    public int Power {
        get {
            return this.power;
        }
    }

    public int Damage {
        get {
            return this.damage;
        }
    }

    public bool IsNew {
        get {
            return this.isNew; 
        }
        set {
            this.isNew = value;
            // Clearing IsNew on a deck that still has id 0 marks it as waiting for its id; a later
            // Id assignment clears that flag.
            if (!value && this.id == 0) {
                this._isWaitingForAnID = true;
            }
        }
    }

    public bool IsWaitingForAnID {
        get {
            return this._isWaitingForAnID;
        }
    }

    protected override bool SetSpecificProperty(string key, object value) {

        // Each entry in the list becomes an InCollectionCard appended to the collection. The key
        // then also reaches the base handler, because the method does not return early.
        if (key.Equals("characters")) {
            List<object> cardsCollectionProperties = (List<object>)value;
            foreach(object cardCollectionProperty in cardsCollectionProperties) {
                Properties cardCollectionProperties = new Properties(cardCollectionProperty);
                this._cardsCollection.Add (new InCollectionCard(cardCollectionProperties));
            }
        } 

        return base.SetSpecificProperty(key, value);
    }

    public List<long> GetCardsID() {
        if (this._cardsID == null) {
            this._cardsID = new List<long>();
            // This runs only while the list is null. For example, "12#7#30" gives ids 12, 7 and
            // 30. Later calls return the same cached list.
            string[] cardsID = this.deckValue.Split('#');
            for (int i = 0; i < cardsID.Length; ++i) {
                this._cardsID.Add(long.Parse(cardsID[i]));
            }
        }

        return this._cardsID;
    }

    public void CalcDeck() {
        this.stars = 0;
        this.power = 0;
        this.damage = 0;
        foreach (InCollectionCard card in this._cardsCollection) {
            // For example, two cards at levels 2 and 3 give 5 stars.
            this.stars += card.GetLevel();
            this.power += card.GetPower();
            this.damage += card.GetDamage();
        }
    }

    public List<InCollectionCard> GetCards() {
        return this._cardsCollection;
    }

    public override bool Equals (object obj)
    {
        Deck otherAsDeck = obj as Deck;

        if (otherAsDeck == null) {
            return false;
        }

        // Decks are equal when their id, name and deckValue string all match; the other deck's
        // deckValue must be non-null.
        return otherAsDeck.Id == this.Id && otherAsDeck.deckValue.Equals(this.deckValue) && this.Name == otherAsDeck.Name;
    }

    public void AddCard(InCollectionCard card) {
        // Contains uses InCollectionCard.Equals (same player character id and same name), so a
        // matching card already in the deck is ignored.
        if (!this._cardsCollection.Contains(card)) {
            this._cardsCollection.Add(card);
            // Appends "#" and the id, so "12#7" plus card 30 becomes "12#7#30".
            this.deckValue = this.deckValue + "#" + card.GetInCollectionID();
            this._cardsID.Add (card.GetInCollectionID());
        }
    }

    public void RemoveCard(InCollectionCard card) {
        if (this._cardsCollection.Contains(card)) {
            this._cardsCollection.Remove(card);
            // The string is set to a marker rather than rebuilt, so it no longer lists the ids,
            // and Equals compares against that marker.
            this.deckValue = "Changing";
            // List.Remove drops only the first matching id.
            this._cardsID.Remove(card.GetInCollectionID());
        }
    }
}
