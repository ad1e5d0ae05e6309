/*
 * Collects a guild name and description, asks for confirmation, then sends one request with two
 * calls: create the guild and reload the player. Each call has its own callback. The create
 * callback records failure in _createGuildFailed, which the request-level success callback reads
 * to decide whether to open the guild menu and announce success. Player data is passed on only
 * when its own call reports no error.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class CreateGuildSubView : View {

	public TMP_InputField guildName;
	public TMP_InputField guildDescritpion;

	/// <summary>
	/// Set by CreateGuildCallback and read by CreateGuildSuccess, so it carries the create result
	/// from one callback of the request to the other.
	/// </summary>
	private bool _createGuildFailed;

	public override void Load (SceneMng scene){
		base.Load (scene);
		DecreaseElementLoading ();
	}

	void OnEnable () {
		
	}	

	public void OnCreateGuild(){
		// An empty name is checked before an empty description, and each popup refocuses the
		// matching field from both of its callbacks.
		if (guildName.text == string.Empty) {
			PopupMng.Instance.ShowPopup (false, Loc.I._("You must provide a name to set up a guild"), FocusNameField, FocusNameField, "Ok");
			return;
		} else if (guildDescritpion.text == string.Empty) {
			PopupMng.Instance.ShowPopup (false, Loc.I._("You must write a description to set up a guild"), FocusDescriptionField, FocusDescriptionField, "Ok");
			return;
		}

		PopupMng.Instance.ShowAskPopup(
			Loc.I._("Do you want to set up guild {0}", guildName.text),
			Loc.I._("No"),
			Loc.I._("Yes") + "!",
			CreateGuild);
	}

	private void FocusNameField(){
		guildName.Select ();
		guildName.ActivateInputField ();
	}

	private void FocusDescriptionField(){
		guildDescritpion.Select ();
		guildDescritpion.ActivateInputField ();
	}

	private void CreateGuild(){
		Debug.Log ("Create Guild");

		// CreateGuildSuccess is the request-level callback. It runs after both calls, and does
		// nothing when createGuild reported an error in its own callback.
		APIRequest request = new APIRequest (CreateGuildSuccess, null);
		request.AddApiCall (new APICall ("guilds.createGuild", 
			new Dictionary<string, object>{
				{ "name", guildName.text},
				{ "description", guildDescritpion.text }
			}, 
			CreateGuildCallback, null));
		request.AddApiCall (new APICall ("general.getPlayer", null, ReceivedPlayerData, null));
		UrbanAPIClient.Instance.DoAPIRequestWithDelay (request, 0);
	}

	private void CreateGuildCallback(Properties context, Items items){
		Debug.Log ("CreateGuildCallback");
		Debug.Log ("Properties: " + context);
		// Stored before the early return so the request's success callback sees it; a successful
		// create resets it to false.
		_createGuildFailed = context.Get<bool> ("error");
		if (_createGuildFailed) {
			PopupMng.Instance.ShowPopup (false, context.Get<string> ("errorMsg"), null, null, "Ok");
			return;
		}
	}

	private void ReceivedPlayerData (Properties context, Items items){
		if (context.Get<bool> ("error")) {
			PopupMng.Instance.ShowPopup (false, context.Get<string> ("errorMsg"), null, null, "Ok");
			return;
		}

		UrbanGame.Instance.ReceivedPlayerData (context, items);
	}

	private void CreateGuildSuccess(){
		if (_createGuildFailed) {
			return;
		}
		UrbanGame.Instance.MenuController.ShowGuild ();
		PopupMng.Instance.ShowPopup (true, Loc.I._("You have successfully set up your guild"), null, null, "Ok");
	}
}
