using System.Collections.Generic;

/// <summary>
/// Shared registry of rooms and battle rules, one instance per id.
/// </summary>
public class UrbanRooms
{
    /// <summary>
    /// A solo room is completed once won this many times.
    /// </summary>
    public static int SOLO_VICTORIES_TO_COMPLETE = 1;

    private static UrbanRooms _instance;

    private Dictionary<long, Room> _rooms = new Dictionary<long, Room>();
    private Dictionary<long, BattleRule> _battleRules = new Dictionary<long, BattleRule>();

    public static UrbanRooms Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UrbanRooms();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Updates the room with this id or registers a new one, and returns it. The flag (true for a
    /// room seen in a battle log) does not change how it is registered.
    /// </summary>
    public Room AddRoom(Properties properties, bool fromLog)
    {
        long id = properties.Get<long>("id");
        Room room;
        if (_rooms.TryGetValue(id, out room))
        {
            room.SetProperties(properties);
        }
        else
        {
            room = new Room(id, properties);
            _rooms[id] = room;
        }
        return room;
    }

    /// <summary>
    /// Updates the rule with this id or registers a new one, and returns it.
    /// </summary>
    public BattleRule AddBattleRule(Properties properties)
    {
        long id = properties.Get<long>("id");
        BattleRule rule;
        if (_battleRules.TryGetValue(id, out rule))
        {
            rule.SetProperties(properties);
        }
        else
        {
            rule = new BattleRule(properties);
            _battleRules[id] = rule;
        }
        return rule;
    }

    public List<Room> ReceiveRoomsList(Items items)
    {
        List<Room> rooms = new List<Room>();
        foreach (Properties properties in items.allProperties)
        {
            rooms.Add(AddRoom(properties, false));
        }
        return rooms;
    }

    /// <summary>
    /// Every rule registered so far.
    /// </summary>
    public IEnumerable<BattleRule> GetBattleRules()
    {
        return _battleRules.Values;
    }
}
