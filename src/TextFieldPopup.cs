/*
 * Popup with a text input: InitPopup sets the prompt and button labels, and validation passes the
 * typed text to the string validate event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextFieldPopup : AbstractPopup {
    public TextMeshProUGUI infoText = null;
    public TextMeshProUGUI placeholderText = null;
    public InputField inputField = null;
    public TextMeshProUGUI cancelButtonText = null;
    public TextMeshProUGUI validateButtonText = null;

    public void InitPopup( string infoText, string placeholderText, string cancelButtonText, string validateButtonText ) {
        this.infoText.text = infoText;
        this.cancelButtonText.text = cancelButtonText;
        this.validateButtonText.text = validateButtonText;
    }

    public override void OnValidation() {
        // Set before the base call, which raises the event with this value and then closes the
        // popup.
        textToTransmit = inputField.text;
        base.OnValidation();
    }
}
