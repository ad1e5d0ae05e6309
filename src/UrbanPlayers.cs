using System.Collections.Generic;

/// <summary>
/// The local player and the shared registry of the other players, one Player per id.
/// </summary>
public class UrbanPlayers
{
    private static UrbanPlayers _instance;

    private Player _player = new Player();
    private Dictionary<long, Player> _players = new Dictionary<long, Player>();

    public static UrbanPlayers Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UrbanPlayers();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The local player, empty (id -1) until its data arrives.
    /// </summary>
    public Player Player
    {
        get { return _player; }
    }

    /// <summary>
    /// Updates the player with this id, the local player included, or registers a new one, and
    /// returns it. Data without an id gives a player of its own.
    /// </summary>
    public Player AddPlayerByProperties(Properties properties)
    {
        if (!properties.Exist("id"))
        {
            return new Player(properties);
        }
        long id = properties.Get<long>("id");
        Player player = GetPlayerByID(id);
        if (player == null)
        {
            player = new Player(properties);
            _players[id] = player;
        }
        else
        {
            player.SetProperties(properties);
        }
        return player;
    }

    public List<Player> AddPlayerByItems(Items items)
    {
        List<Player> players = new List<Player>();
        foreach (Properties properties in items.allProperties)
        {
            players.Add(AddPlayerByProperties(properties));
        }
        return players;
    }

    /// <summary>
    /// Null when no player with this id is known.
    /// </summary>
    public Player GetPlayerByID(long id)
    {
        if (id == _player.Id)
        {
            return _player;
        }
        Player player;
        _players.TryGetValue(id, out player);
        return player;
    }

    /// <summary>
    /// A copy of the friends list cached by FriendsViewProperties (empty until it was loaded).
    /// </summary>
    public List<Player> GetCurrentFriends()
    {
        return new List<Player>(FriendsViewProperties.instance.getFriendList());
    }

    /// <summary>
    /// Adds the call that reloads the local player; its reply updates it.
    /// </summary>
    public void AppendUpdatePlayerRequest(APIRequest request)
    {
        request.AddApiCall(new APICall("general.getPlayer", null, ReceivePlayerUpdate));
    }

    private void ReceivePlayerUpdate(Properties context, Items items)
    {
        if (!context.Get<bool>("error"))
        {
            _player.SetProperties(context);
        }
    }
}
