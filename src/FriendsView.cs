/*
 * Shows the friend list as rows that are reconciled with each new list: rows for players no longer
 * present are destroyed, and rows are created only for players not already shown. With no friends,
 * an invite panel replaces the filters. Row visibility comes from a filter that cycles All,
 * Online, Offline and from a lowercase name search, and both apply together. Enabling the view
 * scrolls to the top and asks FriendsViewProperties for the list, which then calls DisplayFriends.
 */
using TMPro;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendsView : View {

	public enum FilterMode {
		ALL,
		ONLINE,
		OFFLINE
	}

	/// <summary>
	/// Starts at ALL, the enum's default value.
	/// </summary>
	private FilterMode currentFilter;
	private List<FriendInListPrefabUI> friendRows = new List<FriendInListPrefabUI>();
	/// <summary>
	/// Players that already have a row; kept in step with friendRows so DisplayFriends can skip
	/// players it already shows.
	/// </summary>
	private List<Player> _currentFriendsList = new List<Player>();
	private string searchText;

	public GameObject friendInListPrefab;
	public GameObject layout;
	public GameObject filters;
	public GameObject kate;
	public ScrollRect scrollRect;
	public ProfilePopup profilePopup;
	public Button filterBtn;
	public Toggle friendsBtn;

	public TextMeshProUGUI inviteText;

	public override void Load() {
		base.Load();
		DecreaseElementLoading();
	}

	void OnEnable() {
		scrollRect.verticalNormalizedPosition = 1;
		FriendsViewProperties.instance.LoadFriendList(this);
	}

	public void DisplayFriends(List<Player> playerList){
		List<Player> friends = new List<Player>(playerList);

		// An empty list shows the invite panel with the reward text, and every existing row is
		// still destroyed below.
		if (friends.Count < 1) {
			kate.SetActive (true);
			filters.SetActive (false);

			string text = Loc.I._("Play together!");
			text += "\n" + Loc.I._("Challenge your friends and compare collections, decks and scores!");
			text += "\n\n" + Loc.I._("Invite your friends and get {0}!", FriendsViewProperties.instance.getRewardsInviting ());
			inviteText.SetText (text);

		} else {
			kate.SetActive (false);
			filters.SetActive (true);

			UpdateButton (currentFilter);
		}

		// Iterates a snapshot because friendRows is modified inside the loop.
		List<FriendInListPrefabUI> rowsSnapshot = new List<FriendInListPrefabUI>(friendRows);
		foreach(FriendInListPrefabUI friendUI in rowsSnapshot) {
			Player player = friendUI.GetPlayer();
			if(!friends.Contains(player)) {
				friends.Remove(player);
				_currentFriendsList.Remove(player);
				friendRows.Remove(friendUI);
				Destroy(friendUI.gameObject);
			}
		}
		foreach(Player player in friends) {
			if(!_currentFriendsList.Contains(player)) {
				GameObject friendObj = Instantiate(friendInListPrefab);
				friendObj.transform.SetParent(layout.transform, false);
				FriendInListPrefabUI friendUI = friendObj.GetComponent<FriendInListPrefabUI>();
				friendUI.UpdatePlayer(player, profilePopup);
				friendRows.Add(friendUI);
				_currentFriendsList.Add(player);
			}
		}
		// Runs after every rebuild so new rows take the current filter and search.
		ApplyFilters ();
	}

	/// <summary>
	/// Clears the rows and the players they show, so a later DisplayFriends builds them again.
	/// </summary>
	public void DestroyFriendList(){
		foreach (FriendInListPrefabUI friendUI in friendRows) {
			Destroy(friendUI.gameObject);
		}
		friendRows.Clear();
		_currentFriendsList.Clear();
	}

	public void OnSearch(string text){
		// Stored lowercase, and names are lowered before matching, so case is ignored: "ab"
		// matches "CAB".
		searchText = text.ToLower ();
		ApplyFilters ();
	}

	public void ApplyFilters(){
		Player player = null;
		foreach (FriendInListPrefabUI friendUI in friendRows) {
			player = friendUI.GetPlayer ();
			// With no search text only the online filter decides; otherwise a row needs both the
			// filter and a name containing the text.
			if (searchText == null || searchText == string.Empty) {
				if(ShouldDisplayByFilter(player.IsOnline)) {
					friendUI.gameObject.SetActive (true);
				} else {
					friendUI.gameObject.SetActive (false);
				}
			}else {
				if (ShouldDisplayByFilter(player.IsOnline) && 
					player.Name.ToLower ().Contains (searchText)) {
					friendUI.gameObject.SetActive (true);
				} else {
					friendUI.gameObject.SetActive (false);
				}
			}
		}
	}

	public bool  ShouldDisplayByFilter(bool online){
		switch (currentFilter) {
		case FilterMode.ALL:
			return true;
		case FilterMode.ONLINE:
			return online;
		case FilterMode.OFFLINE:
			return !online;
		}
		// Reached only for a value outside the three modes, which hides the row.
		return false;
	}

	public void UpdateButton(FilterMode mode){
		switch (mode) {
		case FilterMode.ALL:
			filterBtn.GetComponentInChildren<TextMeshProUGUI> ().SetText (Loc.I._ ("All"));
			break;
		case FilterMode.ONLINE:
			filterBtn.GetComponentInChildren<TextMeshProUGUI> ().SetText (Loc.I._ ("Online"));
			break;
		case FilterMode.OFFLINE:
			filterBtn.GetComponentInChildren<TextMeshProUGUI> ().SetText (Loc.I._ ("Offline"));
			break;
		}
	}

	public void OnFilterClick(){
		// Cycles ALL to ONLINE to OFFLINE and back to ALL, then relabels the button and applies
		// the filters again.
		switch (currentFilter) {
		case FilterMode.ALL:
			currentFilter = FilterMode.ONLINE;
			break;
		case FilterMode.ONLINE:
			currentFilter = FilterMode.OFFLINE;
			break;
		case FilterMode.OFFLINE:
			currentFilter = FilterMode.ALL;
			break;
		}
		UpdateButton (currentFilter);
		ApplyFilters ();
	}
}
