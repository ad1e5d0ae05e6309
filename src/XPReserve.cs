/// <summary>
/// The player's XP reserve (keys value, max). Equal when both values are, so Player can skip
/// unchanged data.
/// </summary>
public class XPReserve : URModel
{
    private long value;
    private long max;

    public XPReserve(Properties properties)
    {
        SetProperties(properties);
    }

    public long Value
    {
        get { return value; }
    }

    public long Max
    {
        get { return max; }
    }

    public override bool Equals(object obj)
    {
        XPReserve other = obj as XPReserve;
        return other != null && other.value == value && other.max == max;
    }
}
