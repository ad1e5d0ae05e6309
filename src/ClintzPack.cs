/// <summary>
/// A pack of Clintz for sale (keys nbClintz, price).
/// </summary>
public class ClintzPack : URModel
{
    private int nbClintz;
    private int price;

    public ClintzPack(Properties properties)
    {
        SetProperties(properties);
    }

    public int GetNbClintz()
    {
        return nbClintz;
    }

    /// <summary>
    /// The price in Credits.
    /// </summary>
    public int GetPrice()
    {
        return price;
    }
}
