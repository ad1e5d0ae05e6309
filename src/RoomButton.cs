/*
 * Room choice button over a ToggleButton. SetToggleGroup caches the toggle and joins the parent's
 * ToggleGroup, and turning the toggle on plays a sound and raises OnChooseEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(ToggleButton))]
public class RoomButton : MonoBehaviour {
    
    public event Action OnChooseEvent;
    private ToggleButton _toggleButton;

    public bool Interactable { set { _toggleButton.interactable = value; } }


    /// <summary>
    /// Must run before Interactable or SetOn, which both use the toggle cached here.
    /// </summary>
    public void SetToggleGroup()
    {
        _toggleButton = GetComponent<ToggleButton>();
        var tr = this.transform.parent;
        ToggleGroup toggleGroup = tr.gameObject.GetComponent<ToggleGroup>();
        if (toggleGroup != null) {
            _toggleButton.group = toggleGroup;
        }
    }

    public void SetOn()
    {
        _toggleButton.isOn = true;
    }

    public void SetTextBtn(string text)
    {
        TextMeshProUGUI tmpro = this.GetComponentInChildren<TextMeshProUGUI>();
        tmpro.text = text;
    }

    public void OnValueChanged( bool value ) {
        // Only switching on counts as a choice; switching off raises nothing.
        if( value ) {
            SoundManager.Instance.PlayFx("EnterRoom");
            if (OnChooseEvent != null)
                OnChooseEvent();
        }
    }

}
