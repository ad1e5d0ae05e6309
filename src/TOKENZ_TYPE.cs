/// <summary>
/// Tokenz tiers; the names are those of the player's fields (bronze gives "bronzeTokenz").
/// </summary>
public enum TOKENZ_TYPE
{
    bronze,
    silver,
    gold
}
