/*
 * Info popup with one button; InitPopup writes the message and the button label before the manager
 * opens it.
 */
using UnityEngine;
using TMPro;

public class InfoPopup : AbstractPopup {
    public TextMeshProUGUI infoText = null;
    public TextMeshProUGUI okButtonText = null;

    public void InitPopup( string infoText, string okButtonText ) {
        this.infoText.text = infoText;
        this.okButtonText.text = okButtonText;
    }
}
