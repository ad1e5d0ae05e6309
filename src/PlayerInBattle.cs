/*
 * Extends Player with battle-time life and pillz, plus displayed copies whose setters raise change
 * events only when the value actually changes. The constructor reuses the guild of the registry's
 * player with the same id when one exists.
 */
using System;
using Selravex.Vendetta;

public class PlayerInBattle : Player {

	protected int pillz = 0;
	protected int life = 0;

	/// <summary>
	/// The base constructor runs first, so id is already loaded from properties when the registry
	/// is queried.
	/// </summary>
	public PlayerInBattle(Properties properties = null, int life = 0, int pillz = 0) : base(properties) {
		if(UrbanPlayers.Instance.GetPlayerByID(id) != null && UrbanPlayers.Instance.GetPlayerByID(id).GetGuild() != null) {
			_guild = UrbanPlayers.Instance.GetPlayerByID(id).GetGuild();
		}
		this.life = life;
		this.pillz = pillz;
	}
	
	public int Pillz {
		get { return pillz; }
		set { pillz = value; }
	}
	
	public int Life {
		get { return life; }
		set { life = value; }
	}

	private int _displayedPillz;
	public int DisplayedPillz {
		get { return _displayedPillz; }
		set {
			if (_displayedPillz != value) {
				_displayedPillz = value;
				RaiseChangeEvent();
			}
		}
	}

	private int _displayedLife;
	public int DisplayedLife {
		get { return _displayedLife; }
		set {
			if (_displayedLife != value) {
				_displayedLife = value;
				RaiseChangeEvent();
			}
		}
	}

	private int _usedPillz;
	public int UsedPillz {
		get { return _usedPillz; }
		set {
			_usedPillz = value;
			// Displayed pillz are the total minus the used count, for example 8 - 3 = 5. Writing
			// the backing field directly means one change event is raised instead of two.
			_displayedPillz = pillz - _usedPillz;
			RaiseChangeEvent();
		}
	}

	protected override bool SetSpecificProperty(string key, object value) {
		if (key.Equals("player")) {
			// The nested player data is applied to this same object; the "player" key then still
			// goes on to the base handler.
			base.SetProperties(new Properties(value));
		}

		return base.SetSpecificProperty(key, value);
	}

	public override void SetProperties(Properties properties) {
		base.SetProperties(properties);
	}

	/// <summary>
	/// Decrements stop at zero, while increments have no upper bound.
	/// </summary>
	public void DecreaseDisplayedLife() {
		if (DisplayedLife > 0) {
			DisplayedLife -= 1;
		}
	}

	public void DecreaseDisplayedPillz() {
		if (DisplayedPillz > 0) {
			DisplayedPillz -= 1;
		}
	}
	
	public void IncreaseDisplayedLife() {
		DisplayedLife += 1;
	}
	
	public void IncreaseDisplayedPillz() {
		DisplayedPillz += 1;
	}

	public int GetMinPlayablePillz() {
		return 0;
	}

	/// <summary>
	/// With a minimum of 0, the maximum equals Pillz.
	/// </summary>
	public int GetMaxPlayablePillz() {
		return Pillz + GetMinPlayablePillz();
	}
	
}
