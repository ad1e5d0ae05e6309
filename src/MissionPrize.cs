/// <summary>
/// A mission prize read from properties and exposed through getters. A "character" value becomes an
/// InCollectionCard, and returning true keeps that key from the base handler; other keys go to the
/// base handler.
/// </summary>
public class MissionPrize : URModel {
	private int id;
	private string name;
	private string kind_of_prize;
	private int id_or_quantity;
	private int rarity;
	private InCollectionCard _character;

	public string Name {
		get {
			return this.name;
		}
	}

	public string KindOfPrize {
		get {
			return this.kind_of_prize;
		}
	}

	public int IdOrQuantity {
		get {
			return this.id_or_quantity;
		}
	}

	public int Rarity {
		get {
			return this.rarity;
		}
	}

	public InCollectionCard Character {
		get {
			return this._character;
		}
	}

	public MissionPrize(Properties properties) {
		if (properties != null) {
			this.SetProperties(properties);
		}
	}

	protected override bool SetSpecificProperty (string key, object value)
	{
		if (key.Equals ("character")) {
			this._character = new InCollectionCard (new Properties (value));
			return true;
		}

		return base.SetSpecificProperty (key, value);
	}
}
