/// <summary>
/// A pack of Clintz for sale (keys name, nbClintz, price).
/// </summary>
public class ClintzPack : URModel
{
    private string name = string.Empty;
    private int nbClintz;
    private int price;

    public ClintzPack(Properties properties)
    {
        SetProperties(properties);
    }

    public string GetName()
    {
        return name;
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
