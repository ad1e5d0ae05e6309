using System.Collections.Generic;

/// <summary>
/// Shared registry of guilds, one instance per id.
/// </summary>
public class UrbanGuilds
{
    private static UrbanGuilds _instance;

    private Dictionary<int, Guild> _guilds = new Dictionary<int, Guild>();

    public static UrbanGuilds Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UrbanGuilds();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Updates the guild with this id or registers a new one, and returns it; null when there is
    /// no guild data (a player without a guild).
    /// </summary>
    public Guild AddGuildByProperties(Properties properties)
    {
        if (properties.properties == null)
        {
            return null;
        }
        int id = properties.Get<int>("id");
        Guild guild;
        if (_guilds.TryGetValue(id, out guild))
        {
            guild.SetProperties(properties);
        }
        else
        {
            guild = new Guild(properties);
            _guilds[id] = guild;
        }
        return guild;
    }

    /// <summary>
    /// The game modes champions can be named for: every named battle rule known, by id (as text)
    /// to name.
    /// </summary>
    public Dictionary<string, string> GetChampionsGameModes()
    {
        Dictionary<string, string> modes = new Dictionary<string, string>();
        foreach (BattleRule rule in UrbanRooms.Instance.GetBattleRules())
        {
            if (!string.IsNullOrEmpty(rule.GetName()))
            {
                modes[rule.GetId().ToString()] = rule.GetName();
            }
        }
        return modes;
    }
}
