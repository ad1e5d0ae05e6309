using System.Collections.Generic;

/// <summary>
/// One ranking of a game mode: its name and its lines as sent by the server.
/// </summary>
public class Ladder : URModel
{
    public string name = string.Empty;
    public List<object> ranking = new List<object>();

    public Ladder(Properties properties)
    {
        SetProperties(properties);
    }
}
