/*
 * Tracks a player's progress on one mission, building the Mission and MissionPrize from nested
 * data, and defines the display order used when lists of these are sorted.
 */
using Selravex.Vendetta;

public class PlayerMission : URModel, System.IComparable<PlayerMission> {
	
	private MissionPrize _missionPrize;
	private Mission _mission;
	public int quantity;
	public bool isNew = false;
	public bool isDone = false;
	public int lastUpdateBattleID;
	public bool inThisBattle;
	public int percentage;
	public int previousPercentage;
	public int progressSinceLastUpdate;
	public int dateUpdate;
	
	public PlayerMission(Properties properties) {
		if (properties != null) {
			SetProperties(properties);
		}
	}

	public MissionPrize MissionPrize {
		get {
			return _missionPrize;
		}
	}
	public Mission Mission {
		get {
			return _mission;
		}
	}

	protected override bool SetSpecificProperty(string key, object value){
		if (key == "mission") {
			_mission = new Mission(new Properties(value));
			return true;
		} else if (key == "missionPrize") {
			_missionPrize = new MissionPrize(new Properties(value));
			return true;
		}
		return base.SetSpecificProperty(key, value);
	}

	/// <summary>
	/// A negative result puts this mission first. The order is: done missions first, then new ones,
	/// then, only while in a battle, those last updated in the current battle, then the higher
	/// percentage. For example, two open, non-new missions at 40 and 70 outside a battle sort with
	/// 70 first. Any instance sorts after null.
	/// </summary>
	public int CompareTo(PlayerMission other)
	{
		if (other == null)
			return 1;

		if (isDone == true && other.isDone == false)
			return -1;
		if (isDone == false && other.isDone == true)
			return 1;

		if (isNew == true && other.isNew == false)
			return -1;
		if (isNew == false && other.isNew == true)
			return 1;

		//if it has been updated during this battle, put this mission on top, but not if you are not in a battle
		if(UrbanGame.Instance.IsInBattle() && lastUpdateBattleID != UrbanGame.Instance.GetBattleID() && other.lastUpdateBattleID == UrbanGame.Instance.GetBattleID())
					return 1;
		if(UrbanGame.Instance.IsInBattle() && lastUpdateBattleID == UrbanGame.Instance.GetBattleID() && other.lastUpdateBattleID != UrbanGame.Instance.GetBattleID())
			return -1;
		
		if (percentage < other.percentage)
			return 1;
		if (percentage > other.percentage)
			return -1;
		return 0;
	}

}
