/*
 * Displays one mail as a list item with the sender's picture, the subject, the read state and a
 * reply field. Selecting the item marks an unread mail as read. Sending posts a reply titled "Re:
 * " plus the subject to the sender; on success the field is locked, and on failure the send button
 * is enabled again. Deleting asks the mail store to remove the mail and fades the item out,
 * destroying it when the fade ends.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MessageItem : MonoBehaviour, ISelectHandler {
	private Mail _myMail;

	public Image playerImg;
	public TextMeshProUGUI titleTxt;
	public TextMeshProUGUI fromDateTxt;
	public GameObject readIcon;
	public GameObject unReadIcon;

	public TextMeshProUGUI fromToTxt;
	public TextMeshProUGUI mailContentTxt;
	public InputField answerInputField;
	public Button sendButton;

	public void SetMail(Mail mail) {
		_myMail = mail;
		UpdateMail();
	}

	public void UpdateMail() {
		// With no mail set, the item keeps its prefab contents.
		if (_myMail == null) {
			return;
		}
		string name_player = _myMail.GetPlayer().Name;
		_myMail.GetPlayer().playerPictUI.FillImage(playerImg);
		titleTxt.text = _myMail.GetSubject ();
		fromDateTxt.text = name_player + ", " + _myMail.GetDate();
		readIcon.SetActive (_myMail.IsReaded ());
		unReadIcon.SetActive (!_myMail.IsReaded ());
		fromToTxt.text = name_player + "=>" + UrbanPlayers.Instance.Player.Name;
		mailContentTxt.text = _myMail.GetMessageBody();

		// Replies are disabled when the sender's name is kate in any letter case, and the field's
		// placeholder is cleared.
		if (_myMail.GetPlayer ().Name.ToLower () == "kate") {
			answerInputField.interactable = false;
			answerInputField.text = string.Empty;
			answerInputField.placeholder.GetComponent<Text> ().text = string.Empty;
		}

		// Refreshes the send button against the field, so it stays disabled while the field is
		// empty.
		OnInputFieldValueChange ();
	}

	public void OnInputFieldValueChange() {
		sendButton.interactable = answerInputField.text.Length > 0;
	}

	public void OnSendClick(){
		if (answerInputField.text.Length == 0) {
			return;
		}
		// Disabled during the send so a second click cannot post again before a callback runs.
		sendButton.interactable = false;
		UrbanMails.Instance.SendMessage (_myMail.GetPlayer().Id.ToString(), "Re: " + _myMail.GetSubject(), answerInputField.text, OnSuccessMessageSend, OnFailedMessageSend);
	}

	private void OnSuccessMessageSend(Properties context, Items items){
		answerInputField.interactable = false;
		TextMeshProUGUI txtBtn = sendButton.gameObject.GetComponentInChildren<TextMeshProUGUI> ();
		if (txtBtn != null) {
			txtBtn.text = Loc.I._ ("Answered");
		}
		sendButton.interactable = false;
	}

	private void OnFailedMessageSend(){
		PopupMng.Instance.ShowPopup (false, Loc.I._ ("An error occurs when sending this message, please be sure your internet connection is operational."), null, null, "Ok");
		sendButton.interactable = true;
	}


	public void OnDelete() {
		System.Action clbkDelete = delegate {
			
		};

		UrbanMails.Instance.RemoveMessage(_myMail.Id, clbkDelete, null);

		LeanTween.alphaCanvas (GetComponent<CanvasGroup> (), 0f, 0.5f).setDestroyOnComplete (true);
	}

	#region ISelectHandler implementation

	public void OnSelect (BaseEventData eventData){
		if(!_myMail.IsReaded()){
			UrbanMails.Instance.SetMailRead (_myMail.Id);
			readIcon.SetActive (true);
			unReadIcon.SetActive (false);
		}
	}

	#endregion
}
