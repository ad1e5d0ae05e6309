/// <summary>
/// A clan with the collection's counts for it (keys id, name, totalOwnedDistinct,
/// totalCharacters, pictureURL).
/// </summary>
public class Clan : URModel
{
    private int id;
    private string name = string.Empty;
    private int totalOwnedDistinct;
    private int totalCharacters;
    public string pictureURL = string.Empty;
    /// <summary>
    /// Built by UrbanClans.LoadClansImages.
    /// </summary>
    public UrbanImage pictureUI;

    public Clan(Properties properties)
    {
        SetProperties(properties);
    }

    public int Id
    {
        get { return id; }
    }

    public string Name
    {
        get { return name; }
    }

    /// <summary>
    /// Distinct cards of this clan the player owns.
    /// </summary>
    public int TotalOwnedDistinct
    {
        get { return totalOwnedDistinct; }
    }

    public int TotalCharacters
    {
        get { return totalCharacters; }
    }
}
