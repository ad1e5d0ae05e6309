/*
 * Guild model read from server properties, with grade constants from 0 (pending) to 5 (founder)
 * and string names for member actions and grade rights. "bonusTypesList" becomes GuildBonus
 * objects, and "gradesRights" becomes a map from grade number to a list of right names. Members
 * are registered through UrbanPlayers, and the founder is found among them and cached. Some
 * setters go through SetProperty, so local changes take the same path as server data; the picture
 * and flag images are created on first access.
 */
using System.Collections.Generic;
using System;

public class Guild : URModel {

	public static int 	CREATE_GUILD_MIN_LEVEL = 10;

	public const int	GRADE_PENDING	= 0;
	public const int	GRADE_INVITED	= 1;
	public const int	GRADE_NOVICE	= 2;
	public const int	GRADE_VETERAN	= 3;
	public const int	GRADE_ADMIN		= 4;
	public const int	GRADE_FOUNDER	= 5;

	public const int 	ACTIVITY_LEVEL_0 = 0;
	public const int 	ACTIVITY_LEVEL_1 = 1;
	public const int 	ACTIVITY_LEVEL_2 = 2;
	public const int 	ACTIVITY_LEVEL_3 = 3;
	public const int 	ACTIVITY_LEVEL_4 = 4;

	public static string ACTION_PROMOTE_MEMBER = "promote";
	public static string ACTION_DEMOTE_MEMBER = "demote";
	public static string ACTION_KICK_MEMBER = "kickMember";
	public static string ACTION_ACCEPT_MEMBER = "acceptMember";
	public static string ACTION_REFUSE_MEMBER = "refuseMember";
	public static string ACTION_INVITE_PLAYER = "invitePlayer";

	public static string GRADE_RIGHT_ACCEPT_MEMBERS = "accept_members";
	public static string GRADE_RIGHT_INVITE_PLAYERS =   "invite_players";
	public static string GRADE_RIGHT_SEND_MESSAGES =  "send_messages";
	public static string GRADE_RIGHT_BANK_CHARACTERS =  "bank_remove_characters";
	public static string GRADE_RIGHT_SET_CHAMPIONS = "set_champions";
	public static string GRADE_RIGHT_APPLY_CHAMPIONS = "apply_champion";
	public static string GRADE_RIGHT_RECRUITMENT = "recruitment";
	public static string GRADE_RIGHT_EDIT_GUILD = "edit";
	public static string GRADE_RIGHT_EDIT_BONUSES = "bonuses";
	public static string GRADE_RIGHT_PROMOTE_DEMOTE = "promote_demote";
	public static string GRADE_RIGHT_KICK_MEMBERS = "kick";

	private int 					id;
	private string 					name;
	private short 					level = -1;
	private int 					totalMembers;
	private string 					description = string.Empty;
	private long 					dateCreation;
	private Player 					founder;
	private string 					country;
	private bool 					isRecruiting;
	public int 						minPlayerLevel;
	private uint 					currentXP;
	private uint 					nextLevelXP;
	private uint 					capXP;
	private List<Player> 			members;
	private List<GuildBonus> 		bonusList;
	private int						availableBonusPoints;
	private int						bonusClintzResetCostPerPoint;
	/// <summary>
	/// Keys are grade numbers parsed from the server's string keys.
	/// </summary>
	private Dictionary<int, List<string>>	gradeRights;
	private string 					pictureURL;
	private UrbanImage 				pictureUI;
	private string 					flagURL;
	private UrbanImage 				flagUI;

	public string Description {
		get {
			return this.description;
		}
		set {
			// Goes through SetProperty, the same path as server data, rather than writing the
			// field directly.
			this.SetProperty("description", value);
		}
	}

	public uint CurrentXP {
		get {
			return this.currentXP;
		}
	}

	public uint NextLevelXP {
		get {
			return this.nextLevelXP;
		}
	}

	public uint CapXP {
		get {
			return this.capXP;
		}
	}

	public int AvailableBonusPoints {
		get {
			return availableBonusPoints;
		}

		set {
			this.SetProperty("availableBonusPoints", value);
		}
	}

	public bool IsRecruiting {
		get {
			return this.isRecruiting;
		}

		set {
			this.SetProperty("isRecruiting", value);
		}
	}

	public static bool IsFounder(int grade) {
		return (GRADE_FOUNDER == grade);
	}

	public UrbanImage PictureUI {
		get {
			if(this.pictureUI == null) {
				// Built once from the URL at first access; a later change to pictureURL does not
				// replace the cached image.
				this.pictureUI = new UrbanImage(this.pictureURL, true, true);
			}
			
			return this.pictureUI;
		}
	}

	public UrbanImage FlagUI {
		get {
			if(this.flagUI == null) {
				this.flagUI = new UrbanImage(this.flagURL, true, true);
			}
			
			return this.flagUI;
		}
	}

	public Guild(Properties properties) {
		this.SetProperties(properties);
	}

	protected override bool SetSpecificProperty(string key ,object value) {
		if(key.Equals("bonusTypesList")) {
			// Each list entry is read as Properties through Items; the resulting list replaces the
			// previous one entirely.
			Items bonusTypesItems = new Items((List<object>)value);
			List<GuildBonus> bonusTypesList = new List<GuildBonus>();
			foreach(Properties properties in bonusTypesItems.allProperties) {
				bonusTypesList.Add(new GuildBonus(properties));
			}
			
			this.bonusList = bonusTypesList;
		} else if (key.Equals ("gradesRights")) {
			Properties gradesRightsProperties = new Properties (value);
			Dictionary<int, List<string>> gradeRights = new Dictionary<int, List<string>> ();
			foreach (KeyValuePair<string, object> kvp in gradesRightsProperties.properties) {
				// For example, {"4": ["edit", "kick"]} maps grade 4 to ["edit", "kick"]. int.Parse
				// throws on a non-numeric key.
				gradeRights.Add (int.Parse (kvp.Key), ((List<object>)kvp.Value).ConvertAll<string> (obj => {
					return obj.ToString ();
				}));
			}

			this.gradeRights = gradeRights;
		}
				
		// Both keys also reach the base handler.
		return base.SetSpecificProperty(key, value);
	}

	public int GetID()
	{
		return this.id;
	}

	public string GetName()
	{
		return this.name;
	}

	public short GetLevel()
	{
		return this.level;
	}

	public int GetBonusClintzResetCostPerPoint() {
		return this.bonusClintzResetCostPerPoint;
	}

	public string GetDateCreation(string format = "{0:dd/MM/yyyy}") {
		// dateCreation is multiplied by 1000 before TimeTool.ParseDate. The default format gives
		// day/month/year.
		return TimeTool.ParseDate(this.dateCreation * 1000, format);
	}
	
	public uint GetXp() {
		return this.currentXP;
	}

	public Player GetFounder() {
		// Searches only while no founder is cached, so once found the founder stays cached even if
		// members change. If no member has the founder grade, Find returns null and the search
		// repeats on the next call. members must already be set.
		if (this.founder == null) {
			this.founder = this.members.Find (item => {
				return IsFounder(item.GuildGrade);
			});
		}
		
		return this.founder;
	}
	
	public List<GuildBonus> GetBonuses()
	{
		return this.bonusList;
	}

	public Dictionary<int, List<string>> GetGradeRights() {
		return this.gradeRights;
	}

	public void SetGradeRights (Dictionary<int, List<string>> value) {
		this.gradeRights = value;
	}


	public string GetPictureURL()
	{
		return this.pictureURL;
	}

	public void SetMembers(List<Player> members) {
		this.members = members;
		// totalMembers follows the list count here, and RemovePlayer keeps it in step.
		this.totalMembers = members.Count;
		// Called to fill the cached founder from the new members.
		this.GetFounder ();
	}

	public void SetMembers(Items membersItem) {
		this.SetMembers (UrbanPlayers.Instance.AddPlayerByItems (membersItem));
	}

	public List<Player> GetMembers() {
		return this.members;
	}

	public int GetNbMembers() {
		return this.totalMembers;
	}

	public void RemovePlayer (Player targetPlayer)
	{
		// The count drops only when the player was actually in the list; CleanGuild runs either
		// way.
		if (this.members.Remove (targetPlayer)) {
			this.totalMembers--;
		}
		targetPlayer.CleanGuild ();
	}
}
