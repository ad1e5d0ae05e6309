/*
 * Reward whose properties can carry a character entry, which becomes an in-collection card
 * returned by GetCard.
 */
using UnityEngine;

public class RewardCard : Reward {

    public long id_player_character = 0;
    public long id_perso = 0;

    InCollectionCard _inCollectionCard;

    public RewardCard(Properties properties = null) : base(null) {
        SetProperties(properties);
    }


    /// <summary>
    /// The character key builds the card from its value; any other key goes to the base handler.
    /// </summary>
    protected override bool SetSpecificProperty(string key, object value) {
        if (key.Equals("character")) {
            _inCollectionCard = new InCollectionCard(new Properties(value));
            return true;
        }
        else {
            return base.SetSpecificProperty(key, value);
        }
    }

    /// <summary>
    /// Returns null if no character key was set.
    /// </summary>
    public InCollectionCard GetCard() {
        return _inCollectionCard;
    }
}
