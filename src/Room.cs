/*
 * Describes one battle room as received from data: rules, deck format, level range, unlock state
 * and solo progress. The constructor applies the properties, then registers a battle rule from
 * nested "battleRule" data or from the flat battle-rule fields. The Is* type checks compare the
 * lowercased rule name with the TYPE_ constants, so a room's kind follows its battle rule, not its
 * type field. Characters accumulate across updates, and the NPC is registered with the player
 * registry.
 */
using UnityEngine;
using System.Collections.Generic;
using Selravex.Vendetta;

public class Room : URModel
	{
	public long id;
	public string name = string.Empty;
	public string type = string.Empty;
	public string description = string.Empty;
	public bool room_is_new;
	public long id_deck_format;
	public string name_deck_format = string.Empty;
	public string description_deck_format = string.Empty;
	public long id_battle_rule;
	public string name_battle_rule = string.Empty;
	public string summary_battle_rule = string.Empty;
	public bool option_norandom;
	public string pictureURL = string.Empty;
	public string picto_deck_format = string.Empty;
	public string picto_battle_rule = string.Empty;
	public string display_order_battle_rule = string.Empty;
	// Matchmaking
	public long online_players;
	// Unlock rules
	public string previousSoloLevel = string.Empty;
	public long min_level;
	public long max_level;
	public bool option_ranked;
	public bool option_training;
	public bool must_use_quickbattle;
	public bool available;
	public bool unlocked;
	public bool gold;
	public int victories;
	public bool hidden;
	public bool happy_hour;
	
	private List<Player> _players;
	private List<Deck> _decks;
	private List<Preset> _presets;
	private Player _npc;
	private List<BattleCard> _characters;
	public DeckFormat _deckFormat;
	public DeckFormat _deckFormatForGold;
	public BattleRule _battleRule;
	
	/// <summary>
	/// _characters must exist before SetProperties because the characters branch adds to it; _decks
	/// and _presets stay null until assigned through their properties.
	/// </summary>
	public Room(long id, Properties properties = null) {
		this.id = id;
		this._players = new List<Player>();
		this._characters = new List<BattleCard>();
		SetProperties(properties);
		Properties battleRuleProps;
		// The flat fields used in the fallback are only filled by the SetProperties call above, so
		// the fallback must come after it.
		if(properties != null && properties.Exist("battleRule"))
			battleRuleProps = properties.GetProperties("battleRule");
		else
			battleRuleProps = new Properties(new Dictionary<string, object>{
				{ "id", id_battle_rule },
				{ "name", name_battle_rule },
				{ "summary", summary_battle_rule },
				{ "picto", picto_battle_rule }
			});
		_battleRule = UrbanRooms.Instance.AddBattleRule(battleRuleProps);
	}
	
	public List<Player> Players {
		get { return _players; }
		set { _players = value; }
	}
	
	public List<Deck> Decks {
		get { return _decks; }
		set { _decks = value; }
	}
	
	public List<Preset> Presets {
		get { return _presets; }
		set { _presets = value; }
	}

	protected override bool SetSpecificProperty(string key, object value) {
		bool changed = false;
		switch (key) {
		case "characters":
			Items charactersItems = new Items(value as List<object>);
			if (charactersItems != null) {
				// A card is added only when the list does not already contain an equal card, so
				// repeated payloads do not duplicate entries.
				foreach (Properties card in charactersItems.allProperties) {
					int cardId = card.Get<int>("id");
					BattleCard newCharacter = new BattleCard(cardId, card);
					if (!_characters.Contains(newCharacter)) {
						_characters.Add(newCharacter);
						changed = true;
					}
				}
			}
			break;
		case "npc":
			Player newNpc = UrbanPlayers.Instance.AddPlayerByProperties(new Properties(value));
			if (_npc != newNpc) {
				_npc = newNpc;
				changed = true;
			}
			break;
		case "deckFormat":
			// Each deck-format payload replaces the previous object.
			_deckFormat = new DeckFormat(new Properties(value));
			changed = true;
			break;
		case "deckFormatForGold":
			_deckFormatForGold = new DeckFormat(new Properties(value));
			changed = true;
			break;
		default:
			break;
		}
		return base.SetSpecificProperty(key, value);
	}
	
	public long GetId() {
		return id;
	}
	
	public string GetName() {
		return name;
	}
	
	public string GetRType() {
		return type.ToLower();
	}
	
	public string GetDescription() {
		return description;
	}
	
	public long GetIdDeckFormat() {
		return id_deck_format;
	}
	
	public string GetDescriptionDeckFormat() {
		return description_deck_format;
	}
	
	/// <summary>
	/// Tutorial rooms are hidden whatever the hidden flag says.
	/// </summary>
	public bool IsHidden() {
		return IsTutorial() || hidden;
	}

	public List<BattleCard> GetCharacters() {
		return _characters;
	}
	
	public bool IsAvailable() {
		return available;
	}

	public bool IsAccessible() {
		long levelMin = GetMinLevel();
		long levelMax = GetMaxLevel();
		long playerLevel = UrbanPlayers.Instance.Player.Level;
		
		// A minimum of 0 opens the room to everyone. Otherwise the range is min <= level < max,
		// with a max of 0 meaning no upper bound. With min 10 and max 20, levels 10 and 19 pass
		// and 20 fails; with min 10 and max 0, level 50 passes.
		if(levelMin == 0) {
			return true;
		}
		else{
			return (levelMin <= playerLevel && ( playerLevel < levelMax || levelMax == 0));
		}
		
	}
	
	public bool IsLocked() {
		return !unlocked;
	}

	public int GetVictories() {
		return victories;
	}

	public bool IsGold() {
		return gold;
	}

	public bool IsCompleted() {
		// Only solo rooms can be completed.
		return IsSolo() && GetVictories() >= UrbanRooms.SOLO_VICTORIES_TO_COMPLETE;
	}
	
	public string GetPreviousSoloLevel(){
		return previousSoloLevel;
	}

	/// <summary>
	/// The label priority is solo, then events, then a non-empty deck-format name, then the room
	/// name.
	/// </summary>
	public string GetNameForMenu() {
		if(IsSolo()) {
			return "Single Player";
		}
		if(IsEvent()) {
			return Loc.I._("Events");
		}
		if(GetDeckFormat() != null && GetDeckFormat().name != string.Empty) {
			return GetDeckFormat().name;
		}
		return GetName();
	}

	public BattleRule GetBattleRule() {
		// Registers a rule from the flat fields if none is held yet, so callers always get a rule
		// object from the registry.
		if(_battleRule == null) {
			Properties battleRuleProps = new Properties(new Dictionary<string, object>{
				{ "id", id_battle_rule },
				{ "name", name_battle_rule },
				{ "summary", summary_battle_rule },
				{ "picto", picto_battle_rule }
			});
			_battleRule = UrbanRooms.Instance.AddBattleRule(battleRuleProps);
		}
		return _battleRule;
	}
	
	public DeckFormat GetDeckFormat() {
		return _deckFormat;
	}

	public DeckFormat GetDeckFormatForGold() {
		return _deckFormatForGold;
	}
	
	public string GetNameDeckFormat() {
		return name_deck_format;
	}
	
	public string RuleName() {
		// Lowercasing makes the type checks below independent of the rule name's case, since every
		// constant is lowercase.
		return GetBattleRule().GetName().ToLower();
	}
	
	public bool IsArcade() {
		return TYPE_ARCADE.Equals(RuleName());
	}
	
	public bool IsSolo() {
		return TYPE_SOLO.Equals(RuleName());
	}
	
	public bool IsTutorial() {
		return TYPE_TUTORIAL.Equals(RuleName());
	}
	
	public bool IsDeathmatch() {
		return TYPE_DEATHMATCH.Equals(RuleName());
	}
	
	public bool IsLeaderWars() {
		return TYPE_LEADERWARS.Equals(RuleName());
	}
	
	public bool IsEvent() {
		return TYPE_EVENT.Equals(RuleName());
	}
	
	public bool IsSurvivor() {
		return TYPE_SURVIVOR.Equals(RuleName());
	}
	
	public bool IsELO() {
		return TYPE_ELO.Equals(RuleName());
	}
	
	public bool IsTourney() {
		return TYPE_TOURNEY.Equals(RuleName());
	}
	
	public bool IsDuel() {
		return TYPE_DUEL.Equals(RuleName());
	}
	
	public string GetPictureURL() {
		return pictureURL;
	}
	
	public string GetPictoDeckFormat() {
		return picto_deck_format;
	}
	
	public long GetMinLevel() {
		return min_level;
	}
	
	public long GetMaxLevel() {
		return max_level;
	}
	
	public bool IsNew() {
		return room_is_new;
	}
	
	public bool IsRanked() {
		return option_ranked;
	}
	
	public bool IsRandom() {
		return !option_norandom;
	}
	
	public bool MustUseQuickBattle() {
		return must_use_quickbattle;
	}
	
	public long GetOnlinePlayersCount() {
		return online_players;
	}
	
	public Player GetNPC() {
		return _npc;
	}
	
	public bool IsQuickBattleDirect() {
		// Same answer as MustUseQuickBattle.
		return MustUseQuickBattle();
	}
	
	public bool IsHappyHour() {
		return happy_hour;
	}
	
	public const string TYPE_ARCADE = "arcade";
	public const string TYPE_SOLO = "solo";
	public const string TYPE_TUTORIAL = "tutorial";
	public const string TYPE_DEATHMATCH = "deathmatch";
	public const string TYPE_LEADERWARS = "leaderwars";
	public const string TYPE_SURVIVOR = "survivor";
	public const string TYPE_ELO = "elo";
	public const string TYPE_EVENT = "event";
	public const string TYPE_DUEL = "duel";
	public const string TYPE_COLISEUM = "coliseum";
	public const string TYPE_TOURNEY = "tourney";
	public const string TYPE_NORMAL = "normal";
	public const string TYPE_TRAINING = "training";
	public const string TYPE_TRAINING_NO_PILLZ = "training no pillz";
}
