/*
 * Drives PopupMng and the popups made by SceneBuilder.MakePopups; the constructor adds
 * SoundManager and CameraEffectMng because showing a popup plays a sound and blurs the camera. The
 * closed and validated counters record which callback a popup ran, and start at zero since xUnit
 * makes a new class instance per test.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PopupTests : GameTest
{
    /// <summary>
    /// popups holds the info popup at 0, the error popup at 1 and the text-field popup at 2.
    /// </summary>
    private readonly PopupMng mng;
    private int closed, validated;

    public PopupTests()
    {
        mng = SceneBuilder.MakePopups();
        Make<SoundManager>();
        Make<CameraEffectMng>();
    }

    [Fact]
    public void InfoAndErrorPopupsShowTheirTextAndRunTheirCallbacksOnce()
    {
        // Another popup is made active first to show that ShowPopup hides it.
        mng.popups[3].gameObject.SetActive(true);
        PopupMng.Instance.ShowPopup(true, "Deck saved", () => closed++, () => validated++, "Ok");
        InfoPopup info = (InfoPopup)mng.popups[0];
        Assert.True(info.gameObject.activeSelf && !mng.popups[3].gameObject.activeSelf);
        Assert.Equal(("Deck saved", "Ok", "PopupInfo"), (info.infoText.text, info.okButtonText.text, SoundManager.Instance.lastFx));
        Assert.True(CameraEffectMng.Instance.IsBlurred);
        // Validation runs only its own callback, and the popup closes after a short delay: still
        // active after 0.1 s, inactive after 0.2 s.
        info.OnValidation();
        Assert.Equal((0, 1), (closed, validated));
        Run(0.1f);
        Assert.True(info.gameObject.activeSelf);
        Run(0.1f);
        Assert.False(info.gameObject.activeSelf);

        PopupMng.Instance.ShowPopup(false, "No network", () => closed++, () => validated++);
        ErrorPopup error = (ErrorPopup)mng.popups[1];
        Assert.True(error.gameObject.activeSelf);
        Assert.Equal("No network", error.errorText.text);
        // Closing runs only the close callback, so validated stays 1.
        error.OnClose();
        Assert.Equal((1, 1), (closed, validated));
    }

    [Fact]
    public void TextFieldPopupHandsTheTypedTextOrCancels()
    {
        string typed = null;
        PopupMng.Instance.ShowPopup("Name?", "name", "Cancel", "Send", () => closed++, s => typed = s);
        TextFieldPopup popup = (TextFieldPopup)mng.popups[2];
        Assert.Equal(("Name?", "Cancel", "Send"), (popup.infoText.text, popup.cancelButtonText.text, popup.validateButtonText.text));
        popup.inputField.text = "Zed";
        popup.OnValidation();
        Assert.Equal(("Zed", 0), (typed, closed));
        // The new callback would append an exclamation mark, so an unchanged typed value shows
        // that cancel did not hand the text over.
        PopupMng.Instance.ShowPopup("Name?", "name", "Cancel", "Send", () => closed++, s => typed = s + "!");
        popup.OnClose();
        Assert.Equal(("Zed", 1), (typed, closed));
    }

    [Fact]
    public void AskPopupValidatesOrCancels()
    {
        // Here the validate callback comes before the cancel callback, the reverse of ShowPopup.
        PopupMng.Instance.ShowAskPopup("Leave?", "No", "Yes", () => validated++, () => closed++);
        AskPopup ask = mng.GetAskPopup();
        Assert.Equal(("Leave?", "No", "Yes"), (ask.askText.text, ask.cancelButtonText.text, ask.validateButtonText.text));
        ask.OnValidation();
        Assert.Equal((0, 1), (closed, validated));
        PopupMng.Instance.ShowAskPopup("Leave?", "No", "Yes", () => validated++, () => closed++);
        ask.OnCancel();
        Assert.Equal((1, 1), (closed, validated));
    }

    [Fact]
    public void ALongPressShowsTheHelpPopupInsideTheCanvas()
    {
        Canvas canvas = Make<Canvas>("Canvas", null, c => c.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 600));
        RectTransform prefab = Make<RectTransform>("Hint", null, r => r.sizeDelta = new Vector2(200, 100));
        Make<TextMeshProUGUI>("Label", prefab);
        HelpPopup help = Make<HelpPopup>("Help", canvas.transform, h =>
        {
            h.gameObject.AddComponent<RectTransform>();
            h.popupPrefab = prefab.gameObject;
            h.contentID = "Tap to play";
            h.holdTime = 0.5f;
        });
        // One frame lets the new components start before the press.
        Frames.Step(0.02f);
        PointerEventData press = new PointerEventData { pressPosition = new Vector2(390, 290) };
        help.OnPointerDown(press);
        // A 0.3 s hold is released before holdTime 0.5, so no hint is added and the canvas keeps
        // only the help object.
        Run(0.3f);
        help.OnPointerUp(press);
        Run(0.6f);
        Assert.Equal(1, canvas.transform.childCount);

        help.OnPointerDown(press);
        Run(0.6f);
        RectTransform shown = (RectTransform)canvas.transform.GetChild(1);
        // The hint is added as the canvas's second child, and its label is localised through
        // Loc.I.
        Assert.Equal(Loc.I._("Tap to play", null, true), shown.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal(new Vector2(240, 250), shown.anchoredPosition);
        help.OnPointerUp(press);
        Run(0.1f);
        Assert.False(shown == null);
        // The hint is destroyed about 0.2 s after release; Unity's == null reports destroyed
        // objects.
        Run(0.1f);
        Assert.True(shown == null);
    }
}
