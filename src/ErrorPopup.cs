/*
 * Error popup with one button; InitPopup writes the message and the button label into its two text
 * fields.
 */
using UnityEngine;
using TMPro;

public class ErrorPopup : AbstractPopup {
    public TextMeshProUGUI errorText = null;
    public TextMeshProUGUI buttonText = null;

    public void InitPopup( string errorText, string buttonText ) {
        this.errorText.text = errorText;
        this.buttonText.text = buttonText; 
    }
}
