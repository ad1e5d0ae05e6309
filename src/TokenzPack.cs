/// <summary>
/// A pack of Tokenz for sale (keys tokenzType "bronze"/"silver"/"gold", nbTokenz, price).
/// </summary>
public class TokenzPack : URModel
{
    private string tokenzType = string.Empty;
    private int nbTokenz;
    private int price;

    public TokenzPack(Properties properties)
    {
        SetProperties(properties);
    }

    public string TokenzType
    {
        get { return tokenzType; }
    }

    public int GetNbTokenz()
    {
        return nbTokenz;
    }

    /// <summary>
    /// The price in Credits.
    /// </summary>
    public int GetPrice()
    {
        return price;
    }
}
