/// <summary>
/// Faction id and name, -1 and empty until a non-null Properties fills them.
/// </summary>
public class Faction : URModel {
    private int id = -1;
    private string name = string.Empty;
    public Faction(Properties properties) {
        if (properties != null) {
            this.SetProperties(properties);
        }
    }
    public string Name {
        get{ return this.name; }
    }
    public int Id {
        get{ return this.id; }
    }
}
