/*
 * Switches between the news and messages views with two grouped toggles, opening on messages each
 * time it is enabled. A forced switch turns the matching toggle on if it is off. Toggle callbacks
 * pass false, so selecting a toggle only shows its view.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMenuFriends : SubMenuView {

	public static string MESSAGE_VIEW = "MessagesView";
	public static string NEWS_VIEW = "News";

	public ToggleGroup toggleGroup;
	public Toggle newsToggle;
	public Toggle messagesToggle;


	void OnEnable(){
		GoMessages (true);
	}


	public void OnNews(bool selected){
		if (selected) {
			GoNews (false);
		}
	}

	public void OnMessages(bool selected){
		if (selected) {
			GoMessages (false);
		}
	}


	public void GoNews(bool forcedToggle = false){
		if (!newsToggle.isOn && forcedToggle) {
			toggleGroup.SetAllTogglesOff ();
			newsToggle.isOn = true;
		}
		ShowView(NEWS_VIEW);
	}

	public void GoMessages(bool forcedToggle = false){
		if (!messagesToggle.isOn && forcedToggle) {
			toggleGroup.SetAllTogglesOff ();
			messagesToggle.isOn = true;
		}
		ShowView(MESSAGE_VIEW);
	}
}
