/*
 * Lazily created singleton that caches the friend list and the invite reward. The friends view and
 * the invite popup both load through it. The first load requests players.getFriends; once a
 * response has set isLoaded, later loads reuse the cached list without a request. Each response
 * rebuilds the list from the returned items and notifies only the caller of its own load method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FriendsViewProperties {

	private static FriendsViewProperties _instance;
	private List<Player> friendList;
	private FriendsView friendsView;
	private InviteFriendPopup invitePopup;
	private bool isLoaded;
	private string rewards;

	public static FriendsViewProperties instance {
		get{ 
			if (_instance == null) {
				_instance = new FriendsViewProperties ();
			}
			return _instance; 
		}
	}


	public FriendsViewProperties(){
		friendList = new List<Player> ();
		isLoaded = false;
	}


	public void LoadFriendList(FriendsView fv){
		// The view is stored before the request so the response callback can reach it.
		friendsView = fv;
		if (!isLoaded) {
			APIRequest request = new APIRequest ();
			request.AddApiCall (new APICall ("players.getFriends", null, OnReceivedFriendsSuccess, null));
			UrbanAPIClient.Instance.DoAPIRequestWithDelay (request, 0f);
		} else {
			friendsView.DisplayFriends (friendList);
		}
	}

	public void LoadReward(InviteFriendPopup iv){
		invitePopup = iv;
		// isLoaded is shared with the friend list, so a list already loaded for the friends view
		// also serves the popup.
		if (!isLoaded) {
			APIRequest request = new APIRequest ();
			request.AddApiCall (new APICall ("players.getFriends", null, OnReceivedRewardSuccess, null));
			UrbanAPIClient.Instance.DoAPIRequestWithDelay (request, 0f);
		} else {
			iv.UpdateText (true);
		}
	}

	public void OnReceivedFriendsSuccess(Properties context, Items items){
		friendList.Clear ();

		rewards = context.Get<string> ("invitationReward");

		foreach (object item in items.itemsBrut) {
			friendList.Add (new Player (new Properties (item)));
		}

		isLoaded = true;
		friendsView.DisplayFriends (friendList);
	}

	public void OnReceivedRewardSuccess(Properties context, Items items){
		friendList.Clear ();

		rewards = context.Get<string> ("invitationReward");

		foreach (object item in items.itemsBrut) {
			friendList.Add (new Player (new Properties (item)));
		}

		isLoaded = true;
		invitePopup.UpdateText (true);
	}

	public void AddFriendToList (Player friend){
		if (!friendList.Contains (friend)) {
			friendList.Add (friend);
		}
	}

	public void RemoveFriendFromList (Player friend){
		if (friendList.Contains (friend)) {
			friendList.Remove (friend);
		}
	}

	public List<Player> getFriendList(){
		return friendList;
	}

	public string getRewardsInviting(){
		// Before any response the reward reads "???".
		return rewards != null ? rewards : "???";
	}

}
