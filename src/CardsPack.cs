/// <summary>
/// A card pack for sale (keys codename, name, price, isThemePack, promotion {...}).
/// </summary>
public class CardsPack : URModel
{
    private string codename = string.Empty;
    private string name = string.Empty;
    private int price;
    private bool isThemePack;
    private Promotion _promotion;

    public CardsPack(Properties properties)
    {
        SetProperties(properties);
    }

    public string GetCodeName()
    {
        return codename;
    }

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// The price in Credits.
    /// </summary>
    public int GetPrice()
    {
        return price;
    }

    public bool IsThemePack()
    {
        return isThemePack;
    }

    /// <summary>
    /// Null when the pack is not on promotion.
    /// </summary>
    public Promotion GetPromotion()
    {
        return _promotion;
    }

    protected override bool SetSpecificProperty(string key, object value)
    {
        if (key.Equals("promotion"))
        {
            _promotion = value == null ? null : new Promotion(new Properties(value));
            return true;
        }
        return base.SetSpecificProperty(key, value);
    }
}
