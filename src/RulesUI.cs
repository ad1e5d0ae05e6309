/*
 * Fills a fixed set of TextMeshPro fields with the rules of one game mode, chosen by a numeric id.
 * LoadRules blanks the ten section fields, dispatches on the id to a per-mode display method, and
 * then scrolls the view back to the top. Fixed mode text is written inline. Data-driven sections
 * come from the Rules object returned by RoomsInfoProperties.instance.GetRules(), read through
 * small helpers that return an empty string when that object or its field is null. The section
 * fields are reused by position, so a field named for staff bans may hold scoring rules or an
 * introduction, depending on the mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RulesUI : MonoBehaviour
{
	/// <summary>
	/// rulesTitle is written only by the switch in LoadRules and is not blanked by ClearText, so it
	/// keeps its previous value when an unmatched id is loaded.
	/// </summary>
	public TextMeshProUGUI rulesTitle;
	public TextMeshProUGUI mainRulesText;
	public TextMeshProUGUI otherRulesTitle;
	public TextMeshProUGUI staffBanTitle;
	public TextMeshProUGUI staffBanText;
	public TextMeshProUGUI prizesTitle;
	public TextMeshProUGUI prizesText;
	public TextMeshProUGUI jackpotTitle;
	public TextMeshProUGUI jackpotText;
	public TextMeshProUGUI notesTitle;
	public TextMeshProUGUI notesText;
	public ScrollRect scrollRect;

	/// <summary>
	/// ClearText must run before the per-mode method, because several of them leave a heading
	/// untouched when its section is empty and depend on it already being blank. Ids outside the
	/// seven cases only clear the sections; for example, id 5 leaves every section empty and the
	/// title unchanged.
	/// </summary>
	public void LoadRules(long modeId)
	{
		ClearText ();

		switch (modeId)
		{
		case 1:
			rulesTitle.text = "Freefight :";
			DisplayFreeFight ();
			break;
		case 10:
			rulesTitle.text = "Tourney :";
			DisplayTourney ();
			break;
		case 3:
			rulesTitle.text = "ELO :";
			DisplayElo ();
			break;
		case 4:
			rulesTitle.text = "Survivor :";
			DisplaySurvivor ();
			break;
		case 2:
			rulesTitle.text = "Training :";
			DisplayTraining ();
			break;
		case 12:
			rulesTitle.text = "Coliseum :";
			DisplayColiseum ();
			break;
		case 18:
			rulesTitle.text = "Arcade :";
			DisplayArcade ();
			break;
		default:
			break;
		}
		// In a ScrollRect, a vertical normalized position of 1 is the top of the content, so each
		// newly loaded mode starts scrolled to its beginning.
		scrollRect.verticalNormalizedPosition = 1;
	}

	/// <summary>
	/// Only the main text is written; every other section stays blank from ClearText.
	/// </summary>
	public void DisplayFreeFight()
	{
		string text = Loc.I._("Let's move on to Free-Fighting! Challenge players from all over the world in freestyle fights and pile up Clintz and Battle Points in the process!");

		mainRulesText.SetText (text);
	}

	/// <summary>
	/// Builds one fixed block. The "\n\n" joins leave an empty line between goal entries, while
	/// "\n" starts a new line with no gap.
	/// </summary>
	public void DisplayArcade()
	{
		string text = Loc.I._("In Arcade mode, you visit the headquarters of the various Clint City clans to take up their challenge.");
		text += "\n" + Loc.I._("Every week, a new HQ is opened to those who beat the previous clans. 12 HQs make up a season. Once a season ends, another begins.");
		text += "\n" + Loc.I._("Every HQ offers 10 fights that you need to win in one sitting. If you lose a fight, you must use a Red Dragonz (2Red Dragonz supplied for each HQ) to be able to give it another go. If you don't have any Red Dragonz, you can use Credits...or start the HQ from the scratch.");
		text += "\n\n" + Loc.I._("Fights in Arcade mode also provide you with secondary goals:");
		text += "\n\n" + Loc.I._("- K.O.: knock out your opponent");
		text += "\n\n" + Loc.I._("- Untouchable: end the fight with 7 or + remaining life points");
		text += "\n\n" + Loc.I._("- Pillz: end the fight with ≥ 3 remaining Pillz");
		text += "\n\n" + Loc.I._("You'll receive a star for each goal achieved.");
		text += "\n" + Loc.I._("These stars allow you to unlock bigger and better prizes: collect as many of them as you can!");
		text += "\n\n" + Loc.I._("Finally, the HQs also have a Hardcore mode. This level of difficulty is unlocked when you complete an HQ in Normal mode and will pit you against tougher opponents who'll start the fight with more LPs and Pillz than you. No Red Dragonz are provided in Hardcore mode but as well as better prizes, each fight earns you a new star. Stars earned in Hardcore mode are needed to unlock the best prizes in Arcade mode.");

		mainRulesText.SetText (text);
	}

	/// <summary>
	/// The staff-ban slot carries the scoring and schedule text under an empty heading. The prizes
	/// slot is explicitly set empty, and the jackpot and notes slots hold the jackpot rules and the
	/// free-credit text.
	/// </summary>
	public void DisplayTourney()
	{
		string text = Loc.I._("Each day, we run 12 Tournaments where you can win Clintz and Credits.");
		text += "\n" + Loc.I._("If you want to participate, you just have to play during a Tournament period in one of the rooms valid for Tournament, using a Deck valid in the room: Type 1, Type 2.");
		text += "\n" + Loc.I._("Your goal in a Tournament is to score as much battle points as you can while the Tournament is running.");

		mainRulesText.SetText (text);

		otherRulesTitle.SetText ("\n\n" + Loc.I._("Special scoring rules during Tournaments :"));

		staffBanTitle.SetText (String.Empty);
		string staffBan = "\n" + Loc.I._("- Battle Points : At the end of each fight and depending on the outcome, you'll receive a certain number of points that will allow you to increase your own personal level as well as your position within the players' ranking table.");
		staffBan += "\n" + Loc.I._("- Your ranking in the Daily Tournaments is based on the number of battle points obtained over the course of the tournament.");
		staffBan += "\n\n" + Loc.I._("There is one Tournament every two hour, lasting one hour, it is as simple as that.");
		staffBan += "\n\n" + Loc.I._("Daily planning according to your timezone :");
		// Adds the server schedule on one line after the fixed sentence; an empty or missing list
		// adds nothing.
		staffBan += DisplayTourneyPlanning ();
		staffBan += "\n\n" + Loc.I._("When the Tournament ends, the prizes will be distributed according to the prizes distributions rules specified below.");
		staffBanText.SetText (staffBan);
		
		prizesTitle.SetText (String.Empty);
		prizesText.SetText (String.Empty);
		
		jackpotTitle.SetText ("\n\n" + Loc.I._("Clintz jackpot :"));
		string clintzJackpotRules = "\n" + Loc.I._("Starts at 10000 Clintz and increase after each battle by adding the double of the Clintz won in the battle.");
		// Server jackpot lines follow the fixed sentence, one per line, before the fixed bonus
		// sentence.
		clintzJackpotRules += DisplayClintzJackpotRules ();
		clintzJackpotRules += "\n\n" + Loc.I._("The 1st player will also receive a 1 000 Clintz bonus.");
		jackpotText.SetText (clintzJackpotRules);
		
		notesTitle.SetText ("\n\n" + Loc.I._("Free Credit :"));
		string notes = "\n" + Loc.I._("Every player from the top 1/3 of the Tournament will win 1 Credit. (ex: 1st->1000th /3000)");
		notes += "\n" + Loc.I._("Don't worry, after each tournament, Kate will send you a private message with the summary of your winnings.");
		notesText.SetText (notes);

	}

	/// <summary>
	/// Fills all five sections. The staff bans, prizes and jackpot come from the shared Rules
	/// object; when that object is null they come back empty and only their headings show.
	/// </summary>
	public void DisplayElo()
	{
		string text = Loc.I._("The ELO system is a special game mode for players over level 15 where you can win Collectors and Rares cards as well as Clintz and Credits.");
		text += "\n" + Loc.I._("The rules of ELO are designed for a more strategic gameplay based on Deck building.");
		text += "\n" + Loc.I._("In order to play in ELO, you must have have a Deck valid for the ELO Deck Format and play in one of the ELO rooms.");
		text += "\n" + Loc.I._("There is one ELO Tournament each week, every players starts the Tournament with a ELO value of 1000.");
		text += "\n" + Loc.I._("After every ELO battle, you'll win or lose ELO points according to the ELO value of your opponent and the double of the Clintz earned in the battle will be added to the ELO Clint Jackpot.");
		text += "\n" + Loc.I._("At the end of the Tournament, every player with a ELO value over 1000 will win prizes. Then everybody is reset to 1000.");
		
		mainRulesText.SetText (text);
		
		otherRulesTitle.SetText ("\n\n" + Loc.I._("Other ELO rules :"));

		staffBanTitle.SetText ("\n" + Loc.I._("The list of forbidden characters in ELO by the Staff is :"));
		// DisplayStaffBans returns a string that starts with a blank line when names exist, so the
		// list sits one line below the heading text.
		string staffBan = DisplayStaffBans();
		staffBan += "\n\n" + Loc.I._("The custom list of forbidden characters is determined by the ELO players' votes from the previous week.");
		staffBan += "\n" + Loc.I._("You can only challenge an ELO player with an ELO value within -50 and +150 from your ELO value.");
		staffBan += "\n" + Loc.I._("The ELO ranking will be reset every Sunday at midnight and prizes will be awarded automatically!");
		staffBanText.SetText (staffBan);

		prizesTitle.SetText ("\n\n" + Loc.I._("ELO Tournament prizes :"));
		prizesText.SetText (DisplayRewards());

		jackpotTitle.SetText ("\n\n" + Loc.I._("Current Jackpot :"));
		jackpotText.SetText (DisplayJackpot ());

		notesTitle.SetText ("\n\n" + Loc.I._("Notes :"));
		string notes = "\n" + Loc.I._("- You must play a least 5 ELO battles during the week to be considered as a participant of the ELO tournament.");
		notes += "\n" + Loc.I._("- ELO points won will be reduced after 3 ELO battles in the same hour agains't the same opponent or ip adress.");
		notes += "\n" + Loc.I._("- If you don't play ELO for a few days, your ELO value will slowly go back to 1000.");
		notes += "\n" + Loc.I._("- If you are in the ELO ranking top 35 and if you play during a day, you must play a minimum of battles that day: 1st to 10th: 6 battles, 11th to 25th: 4 battles, 26th to 35th: 3 battles. If you do not play enough battes, you will receive a small penality related to the missing battles.");
		notes += "\n" + Loc.I._("- If you are caught trying to cheat or abuse of organized play to rank higher, you may face a ban from the ELO mode.");
		notesText.SetText (notes);
	}

	/// <summary>
	/// Almost all of this mode's content is server text. The introduction and description fill the
	/// staff-ban slot, and the rules, floors and day, week and month prize lists fill the next
	/// three slots. Headings are written unconditionally, so they appear even when their lists are
	/// empty.
	/// </summary>
	public void DisplaySurvivor()
	{
		mainRulesText.SetText (" ");

		staffBanText.SetText (DisplayIntroduction () + DisplayDescription ());

		prizesTitle.SetText ("\n\n" + Loc.I._("Rules :"));
		prizesText.SetText (DisplayRules());

		jackpotTitle.SetText ("\n\n" + Loc.I._("Floors :"));
		jackpotText.SetText (String.Empty + DisplayFloors ());

		notesTitle.SetText ("\n\n" + Loc.I._("Prizes :"));
		// Each prize helper returns a leading "\n" when it has entries, so the entries start on
		// the line after their "Day :", "Week :" or "Month :" label.
		notesText.SetText ("\n" + Loc.I._("Day :") + DisplayPrizesDay () + "\n\n" + Loc.I._("Week :") + DisplayPrizesWeek () + "\n\n" + Loc.I._("Month :") + DisplayPrizesMonth ());
	}

	/// <summary>
	/// Writes fixed text only, into the main section.
	/// </summary>
	public void DisplayTraining()
	{
		string text = Loc.I._("The Training mode is a game mode exclusively reserved for players who wish to rapidly increase their characters’ experience.");
		text += "\n\n" + Loc.I._("There are two Training rooms: Training and Training No Pillz. In the latter, as the name implies, you play without Pillz.");
		text += "\n\n" + Loc.I._("Here are the hard and fast rules for the training rooms:");
		text += "\n\n" + Loc.I._("- Your characters’ XP increase is calculated at the end of the round on their level and not on the opposing characters’ levels (as a result, your opponent does not affect your rate of progress).");
		text += "\n" + Loc.I._("- The Leaders’ Abilities are all deactivated, except for Vansaar’s (therefore the XP win will increase if you have Vansaar in your hand)");
		text += "\n" + Loc.I._("- All your characters receive a 100 XP bonus if you win the match (to ensure you have a strong incentive to win). If you draw, you'll get an XP bonus of 50.");
		text += "\n" + Loc.I._("- When your characters are selected from your Deck for a fight, Vansaar is always the first to be chosen, followed by the developing characters and finally, by the characters with a maximum level.");
		text += "\n" + Loc.I._("- The fights are not recorded in your fights/wins/defeats stats.");
		text += "\n" + Loc.I._("- Combat and Clintz winnings are restricted to 1 point each (it’s only a training room after all!).");
		text += "\n\n" + Loc.I._("Here are the XP wins per match based on your characters' level:");
		text += "\n" + Loc.I._("- Level 1 character: 250 per fight (475 with Vansaar)");
		text += "\n" + Loc.I._("- Level 2 character: 300 per fight (570 with Vansaar)"); 
		text += "\n" + Loc.I._("- Level 3 character: 350 per fight (665 with Vansaar)");
		text += "\n" + Loc.I._("- Level 4 character: 400 per fight (760 with Vansaar)");
		text += "\n\n" + Loc.I._("These winnings are multiplied by 1.5 in the No Pillz Training room and by 2 in the Training room.");
		text += "\n\n" + Loc.I._("The required XP for each card level is as follows:");
		text += "\n" + Loc.I._("- Level 2: 500 XP");
		text += "\n" + Loc.I._("- Level 3: 1,500 XP");
		text += "\n" + Loc.I._("- Level 4: 3,000 XP");
		text += "\n" + Loc.I._("- Level 5: 5,000 XP");

		mainRulesText.SetText (text);
	}

	/// <summary>
	/// The rules and prizes headings are set only when their combined text is non-empty. Otherwise
	/// they keep the blank value that ClearText gave them, so this method relies on LoadRules
	/// having cleared the fields first.
	/// </summary>
	public void DisplayColiseum()
	{
		// When a date is missing or 0, the label is still shown, followed by a space and nothing
		// else.
		string startingDate = Loc.I._("Starting Date :") + " ";
		startingDate += DisplayStartingDate ();

		string endingDate = Loc.I._("Ending Date :") + " ";
		endingDate += DisplayEndingDate ();

		mainRulesText.SetText (String.Empty);
		otherRulesTitle.SetText (startingDate + "\n" + endingDate);

		// Each of the four parts adds its own "\n\n" prefix only when it is non-empty, so
		// concatenating them puts blank lines between the parts that exist and nothing for the
		// absent ones. Example: scoring rules ["a"] and restrictions "r", with the other two
		// empty, give "\n\na\n\nr".
		string scoringRules = DisplayScoringRules ();
		scoringRules += DisplayRulesCustom ();
		scoringRules += DisplayPillzSettings ();
		scoringRules += DisplayRestrictions ();

		if (!scoringRules.Equals (String.Empty))
		{
			staffBanTitle.SetText ("\n\n" + Loc.I._("Rules :"));
		}
		staffBanText.SetText (scoringRules);

		// Built the same way as the rules text: a prize list ["p"] with an empty custom prize
		// gives "\n\np".
		string prizes = DisplayRewards ();
		prizes += DisplayCustomPrizes ();
		
		if (!prizes.Equals (String.Empty))
		{
			prizesTitle.SetText ("\n\n" + Loc.I._("Prizes :"));
		}

		prizesText.SetText (prizes);
		
		notesTitle.SetText ("\n\n" + Loc.I._("Notes :"));
		notesText.SetText ("\n" + Loc.I._("- if a situation is not handled by one of the scoring rules, it means there will be no points awarded in that situation."));
	}

	/// <summary>
	/// Joins the forbidden names with ", " and adds a two-newline prefix, so ["A","B","C"] becomes
	/// "\n\nA, B, C". An empty or null list gives "". A row that is empty while nothing has been
	/// collected yet adds neither text nor a separator.
	/// </summary>
	public string DisplayStaffBans()
	{
		string staffBans = String.Empty;

		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().staffForbiddenCharacters != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().staffForbiddenCharacters)
			{
				if (staffBans.Equals (String.Empty))
				{
					staffBans = row;
				}
				else
				{
					staffBans += ", " + row;
				}
			}
			if (!staffBans.Equals (String.Empty))
			{
				staffBans = "\n\n" + staffBans;
			}
		}

		return staffBans;
	}

	/// <summary>
	/// Uses the same join as DisplayStaffBans but puts one prize per line: ["p1","p2"] gives
	/// "\n\np1\np2". The ELO and Coliseum views both use it.
	/// </summary>
	public string DisplayRewards()
	{
		string prizes = String.Empty;

		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().prizesList != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().prizesList)
			{
				if (prizes.Equals (String.Empty))
				{
					prizes = row;
				}
				else
				{
					prizes += "\n" + row;
				}
			}
			if (!prizes.Equals (String.Empty))
			{
				prizes = "\n\n" + prizes;
			}
		}

		return prizes;
	}

	/// <summary>
	/// Returns currentJackpot unchanged, with no leading newline, or "" when it is null.
	/// Rules.ClearRules sets it to "" rather than null, which gives the same result here.
	/// </summary>
	public string DisplayJackpot()
	{
		string jackpot = String.Empty;

		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().currentJackpot != null)
		{
			jackpot = RoomsInfoProperties.instance.GetRules().currentJackpot;
		}

		return jackpot;
	}

	/// <summary>
	/// A missing "startingDate" (as right after ClearRules) or a value of 0 means "no date" and
	/// produces an empty string.
	/// </summary>
	public string DisplayStartingDate()
	{
		string output = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().dates.GetValueOrDefault("startingDate") != 0)
		{
			output = TimeTool.ParseDateLocale (RoomsInfoProperties.instance.GetRules().dates["startingDate"], Loc.I.GetCurrentLocaleCode ());
		}
		
		return output;
	}
	
	/// <summary>
	/// Works like DisplayStartingDate for the "endingDate" key. A missing key or a value of 0 gives
	/// "", and any other value goes to TimeTool.ParseDateLocale with the code from
	/// Loc.I.GetCurrentLocaleCode().
	/// </summary>
	public string DisplayEndingDate()
	{
		string output = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().dates.GetValueOrDefault("endingDate") != 0)
		{
			output = TimeTool.ParseDateLocale (RoomsInfoProperties.instance.GetRules().dates["endingDate"], Loc.I.GetCurrentLocaleCode ());
		}
		
		return output;
	}

	/// <summary>
	/// One rule per line with a "\n\n" prefix, so this text opens the Coliseum rules block after a
	/// blank line.
	/// </summary>
	public string DisplayScoringRules()
	{
		string scoringRules = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().scoringRules != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().scoringRules)
			{
				if (scoringRules.Equals (String.Empty))
				{
					scoringRules = row;
				}
				else
				{
					scoringRules += "\n" + row;
				}
			}
			if (!scoringRules.Equals (String.Empty))
			{
				scoringRules = "\n\n" + scoringRules;
			}
		}
		
		return scoringRules;
	}

	/// <summary>
	/// Unlike the list helpers, passes a single string through and adds "\n\n" only when it is
	/// non-empty; null and "" both give "".
	/// </summary>
	public string DisplayRulesCustom()
	{
		string rulesCustom = String.Empty;

		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().rulesCustom != null)
		{
			rulesCustom = RoomsInfoProperties.instance.GetRules().rulesCustom;
			if (!rulesCustom.Equals (String.Empty))
			{
				rulesCustom = "\n\n" + rulesCustom;
			}
		}
		
		return rulesCustom;
	}
	
	/// <summary>
	/// Handles null and empty the same way as DisplayRulesCustom, applied to pillzLifeSettings.
	/// </summary>
	public string DisplayPillzSettings()
	{
		string pillzLifeSettings = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().pillzLifeSettings != null)
		{
			pillzLifeSettings = RoomsInfoProperties.instance.GetRules().pillzLifeSettings;
			if (!pillzLifeSettings.Equals (String.Empty))
			{
				pillzLifeSettings = "\n\n" + pillzLifeSettings;
			}
		}
		
		return pillzLifeSettings;
	}

	/// <summary>
	/// Handles null and empty the same way as DisplayRulesCustom, applied to prizesCustom, which
	/// DisplayColiseum appends after the prize list.
	/// </summary>
	public string DisplayCustomPrizes()
	{
		string prizesCustom = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().prizesCustom != null)
		{
			prizesCustom = RoomsInfoProperties.instance.GetRules().prizesCustom;
			if (!prizesCustom.Equals (String.Empty))
			{
				prizesCustom = "\n\n" + prizesCustom;
			}
		}
		
		return prizesCustom;
	}

	/// <summary>
	/// Handles null and empty the same way as DisplayRulesCustom, applied to restrictions, which
	/// comes last in the Coliseum rules block.
	/// </summary>
	public string DisplayRestrictions()
	{
		string restrictions = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().restrictions != null)
		{
			restrictions = RoomsInfoProperties.instance.GetRules().restrictions;
			if (!restrictions.Equals (String.Empty))
			{
				restrictions = "\n\n" + restrictions;
			}
		}
		
		return restrictions;
	}

	/// <summary>
	/// Returns introduction with no prefix, so it starts the Survivor text block.
	/// DisplayDescription supplies the "\n\n" that separates the two.
	/// </summary>
	public string DisplayIntroduction()
	{
		string introduction = String.Empty;

		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().introduction != null)
		{
			introduction = RoomsInfoProperties.instance.GetRules().introduction;
		}
		
		return introduction;
	}

	public string DisplayDescription()
	{
		string description = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().description != null)
		{
			description = RoomsInfoProperties.instance.GetRules().description;
			if (!description.Equals (String.Empty))
			{
				description = "\n\n" + description;
			}
		}

		return description;
	}

	/// <summary>
	/// Joins rows one per line with a single "\n" prefix, unlike the "\n\n" used by the Coliseum
	/// helpers: ["r1","r2"] gives "\nr1\nr2".
	/// </summary>
	public string DisplayRules()
	{
		string rules = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().rules != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().rules)
			{
				if (rules.Equals (String.Empty))
				{
					rules = row;
				}
				else
				{
					rules += "\n" + row;
				}
			}
			if (!rules.Equals (String.Empty))
			{
				rules = "\n" + rules;
			}
		}
		
		return rules;
	}

	/// <summary>
	/// Uses the same one-per-line join and single "\n" prefix as DisplayRules, applied to
	/// floorData.
	/// </summary>
	public string DisplayFloors()
	{
		string floorData = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().floorData != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().floorData)
			{
				if (floorData.Equals (String.Empty))
				{
					floorData = row;
				}
				else
				{
					floorData += "\n" + row;
				}
			}
			if (!floorData.Equals (String.Empty))
			{
				floorData = "\n" + floorData;
			}
		}
		
		return floorData;
	}

	/// <summary>
	/// Uses the same join and "\n" prefix as DisplayRules, applied to the day prizes.
	/// </summary>
	public string DisplayPrizesDay()
	{
		string prizesDay = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().prizesDay != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().prizesDay)
			{
				if (prizesDay.Equals (String.Empty))
				{
					prizesDay = row;
				}
				else
				{
					prizesDay += "\n" + row;
				}
			}
			if (!prizesDay.Equals (String.Empty))
			{
				prizesDay = "\n" + prizesDay;
			}
		}
		
		return prizesDay;
	}

	/// <summary>
	/// Uses the same join and "\n" prefix as DisplayRules, applied to the week prizes.
	/// </summary>
	public string DisplayPrizesWeek()
	{
		string prizesWeek = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().prizesWeek != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().prizesWeek)
			{
				if (prizesWeek.Equals (String.Empty))
				{
					prizesWeek = row;
				}
				else
				{
					prizesWeek += "\n" + row;
				}
			}
			if (!prizesWeek.Equals (String.Empty))
			{
				prizesWeek = "\n" + prizesWeek;
			}
		}
		
		return prizesWeek;
	}

	/// <summary>
	/// Uses the same join and "\n" prefix as DisplayRules, applied to the month prizes.
	/// </summary>
	public string DisplayPrizesMonth()
	{
		string prizesMonth = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().prizesMonth != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().prizesMonth)
			{
				if (prizesMonth.Equals (String.Empty))
				{
					prizesMonth = row;
				}
				else
				{
					prizesMonth += "\n" + row;
				}
			}
			if (!prizesMonth.Equals (String.Empty))
			{
				prizesMonth = "\n" + prizesMonth;
			}
		}
		
		return prizesMonth;
	}

	/// <summary>
	/// Puts the schedule on one line separated by ", ", with a single "\n" prefix: ["A","B"] gives
	/// "\nA, B".
	/// </summary>
	public string DisplayTourneyPlanning()
	{
		string tourneyPlanning = String.Empty;
		
		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().tourneyPlanning != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().tourneyPlanning)
			{
				if (tourneyPlanning.Equals (String.Empty))
				{
					tourneyPlanning = row;
				}
				else
				{
					tourneyPlanning += ", " + row;
				}
			}
			if (!tourneyPlanning.Equals (String.Empty))
			{
				tourneyPlanning = "\n" + tourneyPlanning;
			}
		}
		
		return tourneyPlanning;
	}

	/// <summary>
	/// One line per entry with a single "\n" prefix, so the lines follow directly after the fixed
	/// jackpot sentence in DisplayTourney.
	/// </summary>
	public string DisplayClintzJackpotRules()
	{
		string clintzJackpotRules = String.Empty;

		if (RoomsInfoProperties.instance.GetRules () != null && RoomsInfoProperties.instance.GetRules().clintzJackpotRules != null)
		{
			foreach (string row in RoomsInfoProperties.instance.GetRules().clintzJackpotRules)
			{
				if (clintzJackpotRules.Equals (String.Empty))
				{
					clintzJackpotRules = row;
				}
				else
				{
					clintzJackpotRules += "\n" + row;
				}
			}
			if (!clintzJackpotRules.Equals (String.Empty))
			{
				clintzJackpotRules = "\n" + clintzJackpotRules;
			}
		}
		
		return clintzJackpotRules;
	}

	/// <summary>
	/// Blanks the ten section fields but not rulesTitle. All ten must be assigned before LoadRules
	/// runs, since each one is written here.
	/// </summary>
	public void ClearText()
	{
		mainRulesText.SetText (String.Empty);
		otherRulesTitle.SetText (String.Empty);
		
		staffBanTitle.SetText (String.Empty);
		staffBanText.SetText (String.Empty);
		
		prizesTitle.SetText (String.Empty);
		prizesText.SetText (String.Empty);
		
		jackpotTitle.SetText (String.Empty);
		jackpotText.SetText (String.Empty);

		notesTitle.SetText (String.Empty);
		notesText.SetText (String.Empty);
	}

	/// <summary>
	/// Clears the displayed text and then empties the shared Rules data, so list-based sections and
	/// the jackpot come back empty on the next load until new data is set. When there is no Rules
	/// object, only the text is cleared.
	/// </summary>
	public void ClearRules()
	{
		ClearText ();
		if(RoomsInfoProperties.instance.GetRules () != null)
		{
			RoomsInfoProperties.instance.GetRules ().ClearRules ();
		}
	}
}
