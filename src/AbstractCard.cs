/// <summary>
/// A card: its identity, name, rarity, level and fight values, filled from the server keys of the
/// same names (id, name, rarity, level, levelMax, power, damage).
/// </summary>
public abstract class AbstractCard : URModel
{
    protected long id;
    protected string name = string.Empty;
    protected string rarity = string.Empty;
    protected int level;
    protected int levelMax;
    protected int power;
    protected int damage;

    /// <summary>
    /// The card (character) id, shared by every copy of the card.
    /// </summary>
    public long GetID()
    {
        return id;
    }

    public string GetName()
    {
        return name;
    }

    public string GetRarity()
    {
        return rarity;
    }

    public int GetLevel()
    {
        return level;
    }

    public int GetLevelMax()
    {
        return levelMax;
    }

    public int GetPower()
    {
        return power;
    }

    public int GetDamage()
    {
        return damage;
    }

    /// <summary>
    /// The id of one owned copy; -1 for a card that is not a copy in a collection.
    /// </summary>
    public virtual long GetInCollectionID()
    {
        return -1;
    }

    public virtual int GetTotalOwnedCharacters()
    {
        return 0;
    }
}
