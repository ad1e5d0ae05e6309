/// <summary>
/// A card of a room; two battle cards are equal when their ids are.
/// </summary>
public class BattleCard : AbstractCard
{
    public BattleCard(int id, Properties properties)
    {
        SetProperties(properties);
        this.id = id;
    }

    public override bool Equals(object obj)
    {
        BattleCard other = obj as BattleCard;
        return other != null && other.id == id;
    }
}
