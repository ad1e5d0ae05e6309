/// <summary>
/// A game mode's rule (keys id, name); one shared instance per id in UrbanRooms.
/// </summary>
public class BattleRule : URModel
{
    private long id;
    private string name = string.Empty;

    public BattleRule(Properties properties)
    {
        SetProperties(properties);
    }

    public long GetId()
    {
        return id;
    }

    public string GetName()
    {
        return name;
    }
}
