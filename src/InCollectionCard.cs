/// <summary>
/// A card from the player's collection, read from properties into public fields. Its collection id
/// is id_player_character. It counts as owned when totalOwnedCharacters is above zero or in_deck is
/// set. IsInSelection is a local flag flipped by ToggleSelectionStatus. Two cards are equal only
/// with the same id_player_character and the same GetName() result, which Deck relies on through
/// List.Contains and Remove.
/// </summary>
public class InCollectionCard : AbstractCard {
    public int 		id_player_character;
    public bool 	id_market;
    public bool 	in_deck;
    public int 		totalOwnedCharacters;
    public int 		penalty = -1;
    public int 		totalClanCharacters;
    public int 		minMarketPrice;
    public int		estimatedPrice;
    public bool		is_tradable;
    public int 		offer_at_level;
    public int 		bank_price;
    public bool 	distrib;
    public string 	characterHDBigPictURL;

    private bool    _isInSelection = false;

    public InCollectionCard(Properties properties = null) {
        if (properties != null) {
            this.SetProperties(properties);
        }
    }

    public bool IsInSelection {
        get {
            return this._isInSelection;
        }

        set  {
            this._isInSelection = value;
        }
    }

    public override long GetInCollectionID() {
        return this.id_player_character;
    }

    public override int GetTotalOwnedCharacters() {
        return this.totalOwnedCharacters;
    }

    public void ToggleSelectionStatus() {
        this.IsInSelection = !this.IsInSelection;
    }

    public bool IsOwnedByPlayer() {
        return this.totalOwnedCharacters > 0 || this.IsInCurrentDeck();
    }

    public bool IsInCurrentDeck() {
        return this.in_deck;
    }

    public override bool Equals (object obj)
    {
        InCollectionCard otherCard = obj as InCollectionCard;
        return otherCard != null
            && otherCard.id_player_character == this.id_player_character
            && otherCard.GetName().Equals(this.GetName());
    }
}
