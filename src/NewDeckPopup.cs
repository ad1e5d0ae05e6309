/*
 * Popup for naming a new deck. Enabling it opens the tween and blurs the camera, and the create
 * button is usable only while the name is non-empty. Creating adds a deck from the current
 * selection and then closes the popup.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class NewDeckPopup : MonoBehaviour
{

    public TMP_InputField nameInputField;
    public Button createBtn;
    public EasyTween tween;

    private void OnEnable ()
    {
        OpenOrClose();
        CameraEffectMng.Instance.Blur(true, false, string.Empty);
    }

    private void OpenOrClose()
    {
        tween.OpenCloseObjectAnimation();
    }

    public void OnEndOfExit ()
    {
        gameObject.SetActive(false);
    }

    public void UpdateBtn ()
    {
        // An empty name keeps the create button disabled.
        createBtn.interactable = nameInputField.text.Length > 0;
    }

    public void OnCreate ()
    {
        UrbanCollections.Instance.AddNewDeckWithCurrentSelection(nameInputField.text);
        OnClose();
    }

    public void OnClose (bool endBlur = true)
    {
        // With endBlur false, the camera blur stays on while the popup closes.
        if (endBlur) {
            CameraEffectMng.Instance.Blur(false, false, string.Empty);
        }
        OpenOrClose();
    }

}
