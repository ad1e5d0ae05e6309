/*
 * Holds one player's profile, currencies, level, guild and room state, filled from keyed property
 * data. Most public setters hand the value to the inherited SetProperty under a key equal to the
 * field's name instead of assigning the field. SetSpecificProperty intercepts the keys that need
 * objects built or registered with shared registries (guild, room, XP reserve, daily reward,
 * picture and flag images) and the level key. A rise in level either raises LevelUpEvent at once
 * or leaves a flag that TestPlayerLevelUp reads and clears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Selravex.Vendetta;

public class Player : URModel {
	// Raised when the level goes up
	public event Action<long, long> LevelUpEvent;
	/// <summary>
	/// Level before the first rise that has not yet been reported; it stays -1 until a rise is
	/// seen.
	/// </summary>
	private long _previousLevel = -1;
	protected string name = string.Empty;
	public int dailyGuildClintzBonus;
	public int dailyGuildXpBonus;
	/// <summary>
	/// -1 means no guild grade is known; CleanGuild restores this value.
	/// </summary>
	private int _guildGrade = -1;
	
	protected long id = -1;
	protected string country = string.Empty;
	protected string url = string.Empty;
	/// <summary>
	/// -1 means no level has been received yet, so the first level that arrives is not treated as a
	/// level up.
	/// </summary>
	protected long level = -1;
	protected XPReserve _xpReserve = null;
	protected Guild _guild = null;
	private int activityFloor;

	private bool receiveGuildMessages;

	private List<string> currentChampionModes;
	private List<string> nextChampionModes;
	protected int bronzeTokenz = -1;
	protected int silverTokenz = -1;
	protected int goldTokenz = -1;
	protected long clintz = -1;
	protected long credits = -1;
	protected long currentLevelPoints = -1;
	protected long nextLevelPoints = -1;
	protected long points = -1;
	protected string locale = string.Empty;
	protected long id_battle = -1;
	protected string label = string.Empty;
	protected string bio = string.Empty;
	protected long stars = -1;
	protected long fairness = -1;
	protected string countryName = string.Empty;
	protected string flagURL = string.Empty;
	protected string pictureURL = string.Empty;
	protected Room _room = null;
	protected bool _playerHasLevelUp = false;
	public UrbanImage playerPictUI = null;
	public UrbanImage flagUI = null;
	protected long unchallengeable_counter = -1;
	protected string modePref = string.Empty;
	protected bool visible = false;
	protected string grade = string.Empty;
	protected long remainingTickets = -1;
	protected bool isBusy = false;
	protected bool isOnline = false;
	protected bool isFriend = false;
	protected bool isBlocked = false;
	protected bool isMutualFriends = false;
	protected bool blacklisted_by_player = false;
	protected bool isNPC = false;
	protected bool isActive = false;
	protected int popup_flag = 0;
	protected DailyPlayerReward _dailyPlayerReward = null;

	/// <summary>
	/// The counter is zeroed before SetProperties so incoming data can still override it. The label
	/// fallback is built after the properties are applied: GuildGrade 2 and Level 15 give "2 Level
	/// 15", and with no guild data the grade stays -1, giving "-1 Level 15".
	/// </summary>
	public Player(Properties properties = null) {
		unchallengeable_counter = 0;
		SetProperties(properties);
		if (label.Equals(string.Empty)) {
			label = GuildGrade + " Level " + Level;
		}
	}

	public string Name {
		// The stored name is kept URL-escaped and unescaped on every read; the setter stores the
		// value raw and bypasses SetProperty.
		get{ return WWW.UnEscapeURL(name); }
		set{ name = value; }
	}

	public int GuildGrade {
		get { return _guildGrade; }
		set { _guildGrade = value; }
	}

	public int ActivityFloor {
		get { return activityFloor; }
	}

	public bool ReceiveGuildMessages {
		set { SetProperty("receiveGuildMessages", value);  }
		get { return receiveGuildMessages; }
	}

	public List<string> CurrentChampionsModes {
		set {  
			SetProperty("currentChampionModes", value);  
		}
		get { return currentChampionModes; }
	}

	public List<string> NextChampionsModes {
		set { SetProperty("nextChampionModes", value);  }
		get { return nextChampionModes; }
	}

	public long Id {
		get { return id; }
	}

	public bool Visible {
		set { SetProperty("visible", value); }
		get { return visible; }
	}

	public long Level {
		set { SetProperty("level", value); }
		get { return level; }
	}

	public string Grade {
		set { SetProperty("grade", value); }
		get { return grade; }
	}

	public long Clintz {
		set { SetProperty("clintz", value); }
		get { return clintz; }
	}

	public long Credits {
		set { SetProperty("credits", value); }
		get { return credits; }
	}

	public long CurrentLevelPoints {
		set { SetProperty("currentLevelPoints", value); }
		get { return currentLevelPoints; }
	}

	public long NextLevelPoints {
		get { return nextLevelPoints; }
	}

	public string Locale {
		get { return locale; }
	}

	public long Id_battle {
		get { return id_battle; }
		set { SetProperty("id_battle", value); }
	}

	public string Label {
		get { return label; }
	}

	public string Bio {
		get{ return WWW.UnEscapeURL(bio); }
		set{ bio = value; }
	}

	public bool IsBusy {
		set { SetProperty("isBusy", value); }
		get { return isBusy; }
	}

	public bool IsAvailable {
		// Simply the inverse of IsBusy.
		get { return !IsBusy; }
	}

	public long StarsCount {
		get { return stars; }
	}

	public long Fairness {
		get { return fairness; }
	}

	public string CountryName {
		get { return countryName; }
	}

	public string FlagURL {
		get { return flagURL; }
	}

	public bool IsOnline {
		set { SetProperty("isOnline", value); }
		get { return isOnline; }
	}

	public string PictureURL {
		get { return pictureURL; }
	}

	public long Unchallengeable_counter {
		get { return unchallengeable_counter; }
		set {
			// Negative values are ignored, so decrementing at 0 leaves the counter at 0.
			if(value >= 0){
				SetProperty("unchallengeable_counter", value);
			}
		}
	}

	public bool IsFriend {
		set { SetProperty("isFriend", value);  }
		get { return isFriend; }
	}

	public bool IsBlocked {
		set { SetProperty("isBlocked", value);  }
	}

	public bool IsMutualFriends {
		get { return isMutualFriends; }
	}

	public bool Blacklisted_by_player {
		// Write-only here and assigned directly; IsInPlayerBlacklist reads the value back.
		set { blacklisted_by_player = value; }
	}

	public string ModePref {
		get { return modePref; }
		set { modePref = value; }
	}

	public bool IsNPC {
		get { return isNPC; }
	}

	public long RemainingTickets {
		get { return remainingTickets; }
	}

	public bool IsMailActive{
		get {return isActive; }
	}

	public DailyPlayerReward DailyPlayerReward {
		get { return _dailyPlayerReward; }
	}

	public override void SetProperties (Properties properties) {
		base.SetProperties(properties);
	}

	/// <summary>
	/// Guild, dailyReward, an existing XP reserve, and a changed room, picture or flag are answered
	/// with true without calling the base handler. Every other key, including level, continues to
	/// base.SetSpecificProperty.
	/// </summary>
	protected override bool SetSpecificProperty(string key, object value) {
		if (key.Equals("guild")) {
			Properties guildData = new Properties(value);
			Guild tmpGuild = UrbanGuilds.Instance.AddGuildByProperties(new Properties(value));
			// A guild payload without "grade" keeps the previously stored grade.
			if (guildData.Exist("grade")) {
				_guildGrade = guildData.Get<int>("grade");
			}
			if (_guild != tmpGuild) {
				_guild = tmpGuild;
			}
			return true;
		}
		if (key.Equals("currentChampionModes")) {
			// The list may arrive typed as List<string>, for example from the property setter, or
			// as List<object> from parsed data, in which case each element is turned into a string
			// with ToString.
			if (value is List<string>) {
				currentChampionModes = (value as List<string>);
			} else {
				currentChampionModes = (value as List<object>).ConvertAll<string>(delegate(object obj) {
					return obj.ToString();
				});
			}
		} else if (key.Equals("nextChampionModes")) {
			if (value is List<string>) {
				nextChampionModes = (value as List<string>);
			} else {
				nextChampionModes = (value as List<object>).ConvertAll<string>(delegate(object obj) {
					return obj.ToString();
				});
			}
		} else if (key.Equals("xpReserve")) {
			// The first payload creates the reserve and falls through to the base handler. Later
			// payloads build a temporary reserve only for comparison and update the existing
			// instance in place, so anyone holding that reference sees the change.
			if (_xpReserve == null) {
				_xpReserve = new XPReserve(new Properties(value));
			} else {
				XPReserve newXpReserve = new XPReserve(new Properties(value));
				if (!newXpReserve.Equals(_xpReserve)) {
					_xpReserve.SetProperties(new Properties(value));
				}
				return true;
			}
		}
		else if (key.Equals("room")) {
			// The room is registered through UrbanRooms; true is returned only when the registry
			// hands back a different instance than the one held.
			Room tmpRoom = UrbanRooms.Instance.AddRoom(new Properties(value), false);
			if (_room != tmpRoom) {
				_room = tmpRoom;
				return true;
			}
		} else if (key.Equals("dailyReward")) {
			// Each payload replaces the reward object; HasDailyReward only checks that one exists.
			_dailyPlayerReward = new DailyPlayerReward(new Properties(value));
			return true;
		}
		else if (key.Equals("pictureURL")) {
			// The image is rebuilt only when the URL changes, so an unchanged URL keeps the
			// existing UrbanImage.
			if(pictureURL != (string)value){
				pictureURL = (string)value;
				playerPictUI = new UrbanImage(pictureURL,false,false);
				return true;
			}

		}
		else if(key.Equals("flagURL")){
			if(flagURL != (string)value){
				flagURL = (string)value;
				flagUI = new UrbanImage (flagURL, false, false);
				return true;
			}

		} else if (key.Equals("level")) {
			// The value must be a boxed long. Trace: level 4 receives 6, _previousLevel becomes 4
			// and the flag is set. With a listener and LevelUpMng present, the event gets (4, 6)
			// and the flag clears. Without them the flag stays set, so a later rise to 7 keeps 4
			// and eventually reports (4, 7).
			long tmpLevel = (long)value;
			
			// Level up
			if (tmpLevel > level && level != -1) {
				if (!_playerHasLevelUp) {
					_previousLevel = level;
				}

				_playerHasLevelUp = true;

				if (LevelUpEvent != null && LevelUpMng.Instance != null) {
					LevelUpEvent(_previousLevel,tmpLevel);
					_playerHasLevelUp = false;
				}
			}
			
			// Stored here and then also passed on to the base handler.
			level = tmpLevel;
		}
		return base.SetSpecificProperty(key, value);
	}

	public Room GetRoom () {
		return _room;
	}

	public XPReserve GetXPReserve() {
		return _xpReserve;
	}

	public Guild GetGuild() {
		return _guild;
	}

	public long GetBattlePoints() {
		return points;
	}

	public void SetBattlePoints(int value) {
		SetProperty("points", value);
		RaiseChangeEvent();
	}

	public void SetTokenz(int value, TOKENZ_TYPE type) {
		// The key is the enum name plus "Tokenz", so TOKENZ_TYPE.gold becomes "goldTokenz",
		// matching the fields above.
		SetProperty(type + "Tokenz", value);
		RaiseChangeEvent();
	}

	public void CleanGuild() {
		_guild = null;
		_guildGrade = -1;
	}

	public bool IsInPlayerBlacklist() {
		return blacklisted_by_player;
	}

	public bool HasDailyReward() {
		return _dailyPlayerReward != null;
	}
	
	/// <summary>
	/// False when there is no guild, when the grade (for example -1) has no entry in the guild's
	/// rights map, or when the right is not listed for that grade.
	/// </summary>
	public bool HasGuildRight(string guildRight) {
		if(_guild == null) {
			return false;
		}
		Dictionary<int, List<string>> guildRights = _guild.GetGradeRights();
		return guildRights.ContainsKey(_guildGrade) && guildRights[_guildGrade].Contains(guildRight);
	}

	public void DecreaseUnchallengeableCounter(){
		Unchallengeable_counter = Unchallengeable_counter - 1;
	}

	/// <summary>
	/// True only at zero; otherwise the counter drops by one and false is returned, so a counter of
	/// 3 answers false three times and then true.
	/// </summary>
	public bool IsChallengeableCounter() {
		if(Unchallengeable_counter == 0){
			return true;
		} else {
			DecreaseUnchallengeableCounter();
			return false;
		}
	}

	/// <summary>
	/// Enum values outside the three cases return 0, while tokenz never received return -1.
	/// </summary>
	public int GetTokenz(TOKENZ_TYPE type) {
		switch (type) {
		case TOKENZ_TYPE.bronze:
			return bronzeTokenz;
		case TOKENZ_TYPE.silver:
			return silverTokenz;
		case TOKENZ_TYPE.gold:
			return goldTokenz;
		}
		return 0;
	}

	/// <summary>
	/// Read-and-clear: a pending level up is reported once.
	/// </summary>
	public bool TestPlayerLevelUp () {
		if (_playerHasLevelUp) {
			_playerHasLevelUp = false;
			return true;
		}
		return false;
	}
	
}
