/// <summary>
/// Achievement base; its types name the achievements unlocked by game actions.
/// </summary>
public class BaseAchievement
{
    public enum TypeAchievement
    {
        MARKET_BUY_CARD
    }
}
