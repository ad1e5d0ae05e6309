/*
 * Popup for writing a new mail with a recipient, a subject and a body. Show scales the panel in or
 * out with a blur and deactivates the object when the closing tween ends. Sending requires all
 * three fields and closes the popup with cleared fields only on success; cancel clears the fields
 * and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupNewMessage : MonoBehaviour {

	public InputField toTxtField;
	public InputField subjectTxtField;
	public InputField mailTxtField;
	public Button sendButton;

	public float animationTime = 0.5f;

	public void Show(bool show){
		RectTransform panelTransform = this.GetComponent<RectTransform>();

		if(panelTransform == null) {
			return;
		}

		CameraEffectMng.Instance.Blur (show);

		if(show) {
			// Cancels running tweens without their completion callbacks, so a closing tween cannot
			// deactivate a popup that is reopening.
			LeanTween.cancel(panelTransform.gameObject, false);
			panelTransform.localScale = Vector3.zero;
			LeanTween.scale(panelTransform.gameObject, Vector3.one, animationTime).setEase(LeanTweenType.easeOutBack);
		}
		else {
			LeanTween.cancel(panelTransform.gameObject, false);
			// Closing runs at half the opening time.
			LeanTween.scale(panelTransform.gameObject, Vector3.zero, animationTime * 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete(()=>
				{
					this.gameObject.SetActive(false);
				});
		}
	}

	public void OnValueChange(){
		// Enabled only while all three fields have text.
		sendButton.interactable = toTxtField.text.Length > 0
			&& subjectTxtField.text.Length > 0
			&& mailTxtField.text.Length > 0;
	}

	public void OnSend(){
		if (toTxtField.text.Length == 0
			|| subjectTxtField.text.Length == 0
			|| mailTxtField.text.Length == 0
		) {
			return;
		}
		UrbanMails.Instance.SendMessage(toTxtField.text, subjectTxtField.text, mailTxtField.text, OnSuccessSend, OnFailedSend);
	}

	public void OnSuccessSend(Properties context, Items items){
		// Fields clear once the message is sent; after a failure they keep the message.
		toTxtField.text = string.Empty;
		subjectTxtField.text = string.Empty;
		mailTxtField.text = string.Empty;
		Show (false);
	}

	private void OnFailedSend(){
		PopupMng.Instance.ShowPopup (false, "An error occurs when sending this message, please be sure your internet connection is operational.", null, null, "Ok");
		sendButton.interactable = true;
	}

	public void OnCancel(){
		toTxtField.text = string.Empty;
		subjectTxtField.text = string.Empty;
		mailTxtField.text = string.Empty;
		Show (false);
	}
}
