using System.Collections.Generic;

/// <summary>
/// The item list of one API call, raw and wrapped one Properties per element.
/// </summary>
public class Items
{
    public List<object> itemsBrut;
    /// <summary>
    /// Empty, never null, when there are no items.
    /// </summary>
    public Properties[] allProperties;

    public Items(List<object> items)
    {
        itemsBrut = items ?? new List<object>();
        allProperties = itemsBrut.ConvertAll(item => new Properties(item)).ToArray();
    }

    public Properties this[int index]
    {
        get { return allProperties[index]; }
    }
}
