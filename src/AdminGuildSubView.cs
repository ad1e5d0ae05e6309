/*
 * Hosts the guild admin tabs and the leave-guild flow. Selecting a tab unfocuses the previous one,
 * focuses the new one and moves it to the front. The validate button stays disabled until
 * OnChangeOption enables it, and ValidateChanges saves only the current tab before disabling the
 * button again. Leaving asks for confirmation and sends a leave request; on success it clears the
 * player's guild and shows the guild menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AdminGuildSubView : View {

	public Button validateChangesButton;

	public AbstractAdminTabGuild startingTab;
	
	[Header ("Admin Tabs")]
	public AbstractAdminTabGuild championsTab;
	public AbstractAdminTabGuild guildInfosTab;
	public AbstractAdminTabGuild gradesPermissionsTab;
	public AbstractAdminTabGuild otherOptionsTab;

	private AbstractAdminTabGuild _currentTab;

	public override void Load (SceneMng scene){
		base.Load (scene);
		DecreaseElementLoading ();
	}

	/// <summary>
	/// Each enable turns the starting tab's toggle on and selects that tab, so the view reopens on
	/// it.
	/// </summary>
	void OnEnable () {
		startingTab.tabToggle.isOn = true;
		SelectTab (startingTab);
	}	

	public void SelectTab (AbstractAdminTabGuild tab)
	{
		validateChangesButton.interactable = false;

		if (_currentTab != null)
		{
			// Clean up the old state
			_currentTab.OnUnfocus();
		}
		_currentTab = tab;
		_currentTab.OnFocus();

		// Bring the new tab's view to the front
		_currentTab.transform.SetAsLastSibling();
	}

	public void OnChangeOption(){
		validateChangesButton.interactable = true;
	}

	public void ValidateChanges(){
		_currentTab.SaveChanges ();
		validateChangesButton.interactable = false;
	}

	public void LeaveGuild(){
		PopupMng.Instance.ShowAskPopup(
			Loc.I._("Are you sure you want to leave this guild?"),
			Loc.I._("No"),
			Loc.I._("Yes"),
			LeaveGuildCallback);

	}

	public void LeaveGuildCallback(){
		APIRequest request = new APIRequest ();
		request.AddApiCall (new APICall ("guilds.leaveGuild", null, LeaveGuildAPICallback, null));
		UrbanAPIClient.Instance.DoAPIRequestWithDelay (request, 0f);
	}

	private void LeaveGuildAPICallback(Properties context, Items items){
		// On an error flag the server message is shown and the local guild state is kept.
		if (context.Get<bool> ("error")) {
			PopupMng.Instance.ShowPopup (false, context.Get<string> ("errorMsg"), null, null, "Ok");
			return;
		} 
		
		//Cleanup guild on URBAN
		UrbanPlayers.Instance.Player.CleanGuild();
		UrbanGame.Instance.MenuController.ShowGuild ();
		PopupMng.Instance.ShowPopup (true, Loc.I._("You have successfully left your Guild"), null, null, "Ok");
	}
}
