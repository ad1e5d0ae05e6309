/*
 * Fills a container with one row per champions game mode, listing the guild members who hold that
 * mode now and those who hold it next. Rows are created on focus and destroyed on unfocus;
 * SaveChanges and OnChangeOption do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class AdminChampionsTab : AbstractAdminTabGuild {

	public GameObject gameModeChampsItemPrefab;
	public VerticalLayoutGroup gameModeChampsContainer;


	public override void SaveChanges ()
	{
		
	}

	public override void OnFocus ()
	{
		// The dictionary key is the mode id matched against each member's mode lists; the value is
		// the text shown in the row.
		Dictionary<string, string> gameModes = UrbanGuilds.Instance.GetChampionsGameModes ();
		List<Player> members = UrbanPlayers.Instance.Player.GetGuild ().GetMembers ();

		foreach (var gameMode in gameModes) {
			GameModeChampsItem item = Instantiate(gameModeChampsItemPrefab).GetComponent<GameModeChampsItem>();
			item.transform.SetParent (gameModeChampsContainer.transform, false);

			item.gameModeTxt.text = gameMode.Value;
			string current = string.Empty;
			string next = string.Empty;

			foreach (Player member in members) {
				if (member.CurrentChampionsModes.Contains (gameMode.Key)) {
					current += member.Name + ", ";
				}
				if (member.NextChampionsModes.Contains (gameMode.Key)) {
					next += member.Name + ", ";
				}
			}

			// When no member matches, the string stays empty, so a localized "None" is shown
			// instead.
			if (current == string.Empty) {
				current = Loc.I._ ("None");
			} else {
				// Names are joined with ", ", so cutting at the last comma drops the trailing
				// separator: "A, B, " becomes "A, B".
				current = current.Substring (0, current.LastIndexOf (','));
			}

			if (next == string.Empty) {
				next = Loc.I._ ("None");
			} else {
				next = next.Substring (0, next.LastIndexOf (','));
			}

			item.currentChampionsTxt.text = current;
			item.nextChamionsTxt.text = next;
		}
	}

	public override void OnUnfocus ()
	{
		foreach (Transform child in gameModeChampsContainer.transform) {
			Destroy (child.gameObject);
		}
	}

	public override void OnChangeOption (bool isOn = false)
	{
	}
}
