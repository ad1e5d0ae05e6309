/// <summary>
/// A card offered on the market (keys id, name, priceInClintz, level, levelMax, owner {player}).
/// </summary>
public class CharacterInMarket : URModel
{
    private long id;
    private string name = string.Empty;
    private int priceInClintz;
    private int level;
    private int levelMax;
    private Player _owner;

    public CharacterInMarket(Properties properties)
    {
        SetProperties(properties);
    }

    public string Name
    {
        get { return name; }
    }

    public Player Owner
    {
        get { return _owner; }
    }

    public int PriceInClintz
    {
        get { return priceInClintz; }
    }

    public int Level
    {
        get { return level; }
    }

    public int LevelMax
    {
        get { return levelMax; }
    }

    /// <summary>
    /// The id of the offer.
    /// </summary>
    public long InMarketID
    {
        get { return id; }
    }

    /// <summary>
    /// True when the seller is the local player.
    /// </summary>
    public bool IsPlayerCharacter()
    {
        return _owner != null && _owner.Id == UrbanPlayers.Instance.Player.Id;
    }

    protected override bool SetSpecificProperty(string key, object value)
    {
        // The seller goes through the shared player registry.
        if (key.Equals("owner"))
        {
            _owner = UrbanPlayers.Instance.AddPlayerByProperties(new Properties(value));
            return true;
        }
        return base.SetSpecificProperty(key, value);
    }
}
