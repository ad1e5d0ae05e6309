/*
 * Ask variant of the popup base: InitPopup fills the question and both button labels, and the
 * inherited cancel and validate handlers report the answer.
 */
using UnityEngine;
using TMPro;

public class AskPopup : AbstractPopup {
    public TextMeshProUGUI askText = null;
    public TextMeshProUGUI cancelButtonText = null;
    public TextMeshProUGUI validateButtonText = null;

	public void InitPopup( string askText, string cancelButtonText, string validateButtonText ) {
        this.askText.text = askText;
        this.cancelButtonText.text = cancelButtonText;
        this.validateButtonText.text = validateButtonText;
    }
}
