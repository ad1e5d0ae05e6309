/// <summary>
/// An amount won, shown by the Clintz and Credits reward items.
/// </summary>
public class RewardValue
{
    public int value;
}
