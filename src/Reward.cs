/// <summary>
/// Base reward model with a type string, filled from optional properties.
/// </summary>
public class Reward : URModel {
	public string type;

	public Reward(Properties properties = null) {
		SetProperties(properties);
	}
}
