/*
 * Holds the rule texts for several game modes, filled from an untyped property map. The
 * constructor hands that map to the base class, and the SetSpecificProperty override copies the
 * list and dictionary entries it recognises into typed fields, converting each element with "as
 * string" or Convert.ToInt32. Lists are appended to rather than replaced, so ClearRules must run
 * before the same object is loaded again.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Rules: URModel
{
	/*
	 * Custom Rules
	 */
	public List<string> staffForbiddenCharacters = new List<string> ();
	public List<string> prizesList = new List<string> ();
	public string currentJackpot;
	/// <summary>
	/// RulesUI reads the "startingDate" and "endingDate" keys from this map and treats a value of 0
	/// as no date.
	/// </summary>
	public Dictionary<string, int> dates = new Dictionary<string, int> ();
	public string restrictions;
	public string rulesCustom;
	public List<string> scoringRules = new List<string>();
	public string pillzLifeSettings;
	public string prizesCustom;

	/*
	 * Survivor Rules
	 */
	public string introduction;
	public string description;
	public List<string> rules = new List<string>();
	public List<string> floorData = new List<string>();
	public List<string> prizesDay = new List<string>();
	public List<string> prizesWeek = new List<string>();
	public List<string> prizesMonth = new List<string>();

	/*
	 * Tourney Rules
	 */
	public List<string> tourneyPlanning = new List<string>();
	public List<string> clintzJackpotRules = new List<string>();

	public Rules (Properties properties) : base ()
	{
		SetProperties (properties);
	}

	/// <summary>
	/// Every key is also passed to the base implementation, whether or not it is handled here, and
	/// the base result is what this method returns. Any element that is not a string is stored as a
	/// null entry.
	/// </summary>
	protected override bool SetSpecificProperty (string key, object value)
	{
		if (key.Equals ("staffForbiddenCharacters"))
		{
			foreach (object row in value as List<object>)
			{
				staffForbiddenCharacters.Add (row as string);
			}
		}
		else if (key.Equals ("prizesList"))
		{
			foreach (object row in value as List<object>)
			{
				prizesList.Add (row as string);
			}
		}
		else if (key.Equals ("dates"))
		{
			foreach (KeyValuePair<string, object> keyVal in value as Dictionary<string, object>)
			{
				// Dictionary.Add throws on a key already present, so loading "dates" twice without
				// ClearRules fails. Convert.ToInt32 throws for numbers outside the int range; a
				// long value 42 becomes 42.
				dates.Add (keyVal.Key, Convert.ToInt32(keyVal.Value));
			}
		}
		else if (key.Equals ("scoringRules"))
		{
			foreach (object row in value as List<object>)
			{
				scoringRules.Add (row as string);
			}
		}
		else if (key.Equals ("rules"))
		{
			foreach (object row in value as List<object>)
			{
				rules.Add (row as string);
			}
		}
		else if (key.Equals ("floorData"))
		{
			foreach (object row in value as List<object>)
			{
				floorData.Add (row as string);
			}
		}
		else if (key.Equals ("prizes"))
		{
			// The "day", "week" and "month" keys must all be present, because the indexer throws
			// KeyNotFoundException for a missing one.
			Dictionary<string, object> data = value as Dictionary<string, object>;
			foreach (object row in data["day"] as List<object>)
			{
				prizesDay.Add (row as string);
			}
			foreach (object row in data["week"] as List<object>)
			{
				prizesWeek.Add (row as string);
			}
			foreach (object row in data["month"] as List<object>)
			{
				prizesMonth.Add (row as string);
			}
		}
		else if (key.Equals ("tourneyPlanning"))
		{
			foreach (object row in value as List<object>)
			{
				tourneyPlanning.Add (row as string);
			}
		}
		else if (key.Equals ("clintzJackpotRules"))
		{
			foreach (object row in value as List<object>)
			{
				clintzJackpotRules.Add (row as string);
			}
		}
		
		return base.SetSpecificProperty (key, value);
	}

	/// <summary>
	/// Empties every list and the dates map and sets currentJackpot to an empty string. The other
	/// string fields keep their values.
	/// </summary>
	public void ClearRules()
	{
		// Custom Rules
		staffForbiddenCharacters.Clear ();
		prizesList.Clear ();
		dates.Clear ();
		currentJackpot = String.Empty;
		scoringRules.Clear ();

		// Survivor Rules
		rules.Clear ();
		floorData.Clear ();
		prizesDay.Clear ();
		prizesWeek.Clear ();
		prizesMonth.Clear ();

		// Tourney Rules
		tourneyPlanning.Clear ();
		clintzJackpotRules.Clear ();
	}
}
