using System.Collections.Generic;

/// <summary>
/// The clans of the game with the collection's counts for each.
/// </summary>
public class UrbanClans
{
    private static UrbanClans _instance;

    private List<Clan> _clans = new List<Clan>();

    public static UrbanClans Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UrbanClans();
            }
            return _instance;
        }
    }

    public List<Clan> GetClans()
    {
        return _clans;
    }

    /// <summary>
    /// Replaces the clans with those of the reply's items; an error reply changes nothing.
    /// </summary>
    public void ReceiveClans(Properties context, Items items)
    {
        if (context.Get<bool>("error"))
        {
            return;
        }
        _clans = new List<Clan>();
        foreach (Properties properties in items.allProperties)
        {
            _clans.Add(new Clan(properties));
        }
    }

    /// <summary>
    /// Builds the picture of each clan that has none yet.
    /// </summary>
    public void LoadClansImages()
    {
        foreach (Clan clan in _clans)
        {
            if (clan.pictureUI == null)
            {
                clan.pictureUI = new UrbanImage(clan.pictureURL, true, true);
            }
        }
    }
}
