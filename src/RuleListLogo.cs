/*
 * Clickable logo for one battle rule in a list. Setting Selected fades a highlight in or out,
 * SetAccessible greys the logo and shows a padlock, and OnAction reports the clicked logo to
 * OnClick listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuleListLogo : MonoBehaviour {
    public BattleRule battleRule;
    private bool _selected = false;
    public CanvasGroup selectedEffectImg;
    public delegate void OnClickFunction(RuleListLogo logo);
    public event OnClickFunction OnClick;
    public Image ruleLogo;
    public Image padlock;

    public bool Selected {
        get {
            return _selected;
        }
        set {
            _selected = value;
            SetSelected( _selected );
        }
    }

    private void SetSelected(bool value) {
        // Fades the highlight group to full or zero alpha over 0.2 seconds, starting from its
        // current alpha.
        if (value) {
            LeanTween.alphaCanvas(selectedEffectImg, 1, 0.2f);
        } else {
            LeanTween.alphaCanvas(selectedEffectImg, 0, 0.2f);
        }
    }

    public void OnAction() {
        if (OnClick != null) {
            OnClick(this);
        }
    }

    public void SetAccessible( bool accessible ) {
        if( accessible ) {
            ruleLogo.color = new Color( 1.0f, 1.0f, 1.0f, ruleLogo.color.a);
            if( padlock != null ) {
                padlock.enabled = false;
            }
        }
        else {
            // Halving RGB greys the logo while keeping its current alpha.
            ruleLogo.color = new Color( 0.5f, 0.5f, 0.5f, ruleLogo.color.a);
            if( padlock != null ) {
                padlock.enabled = true;
            }
        }
    }
}
