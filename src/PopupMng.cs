/*
 * Scene-persistent manager that opens one popup at a time from a list of popup instances. Each
 * Show method first deactivates every popup and clears the blur. It then picks the first popup of
 * the wanted type, fills its texts, subscribes the caller's callbacks to the static popup events,
 * opens it, and blurs the screen. The popups themselves clear those subscriptions when the user
 * closes, cancels or validates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PopupMng : MonoBehaviour {
	/// <summary>
	/// Lookup goes by each popup's type field, not its class, so that field must match the subclass
	/// or the casts in the Init methods fail.
	/// </summary>
	public List<AbstractPopup> popups = new List<AbstractPopup>();

    private static PopupMng _instance = null;

    public enum PopupType {
		InfoPopup,
		ErrorPopup,
		TextFieldPopup,
		AskPopup
	}

    /// <summary>
    /// Found lazily by the GameObject name "PopupMng" and cached; if no such object exists, it logs
    /// an error, returns null, and searches again on the next access.
    /// </summary>
    public static PopupMng Instance {
        get {
            if( _instance == null ) {
                var g = GameObject.Find( "PopupMng" );
                if( g != null ) {
                    _instance = g.GetComponent<PopupMng>();
                }
                else {
                    Debug.LogError( "Can't find Popup/PopupMng in resources" );
                }
            }
            return _instance;
        }
    }

	void Awake() {
        // Keeps this object alive across scene loads, so the cached instance is not destroyed
        // along with the scene.
        DontDestroyOnLoad( this.gameObject );
    }

    public void ShowPopup( bool info, string text, Action callbackOnClose = null, Action callbackOnValidate = null, string buttonText = "Ok" ) {
        CloseAllPopups();

        if( info ) {
            InitInfoPopup(text, callbackOnClose, callbackOnValidate, buttonText);
        }
        else {
            InitErrorPopup(text, callbackOnClose, callbackOnValidate, buttonText);
        }

        // Must follow the Init call: opening a popup turns blur off, and this call turns it back
        // on.
        BlurScreen(true);
    }

    /// <summary>
    /// Text-field variant; callbackOnValidate receives the text typed into the field.
    /// </summary>
    public void ShowPopup( string infoText, string placeholderText, string buttonTextCancel, string buttonTextValidate, Action callbackOnCancel, Action<string> callbackOnValidate ) {
        CloseAllPopups();

        InitTextFieldPopup(infoText, placeholderText, buttonTextCancel, buttonTextValidate, callbackOnCancel, callbackOnValidate);

        BlurScreen(true);
    }

    public void ShowAskPopup( string text, string textCancelBtn = "Cancel", string textOkButton = "Ok", Action callbackOnValidate = null, Action callbackOnClose = null) {
        CloseAllPopups();

        InitAskPopup(text, textCancelBtn, textOkButton, callbackOnValidate, callbackOnClose);

        BlurScreen(true);
    }

    public void ClosePopups() {
        CloseAllPopups();
    }

    /// <summary>
    /// Getter for the ask popup
    /// </summary>
    public AskPopup GetAskPopup() {
        return (AskPopup)GetFirstPopupOfType(PopupType.AskPopup);
    }

    private void InitInfoPopup( string infoText, Action callbackOnClose, Action callbackOnValidate, string buttonText ) {
        InfoPopup popup = (InfoPopup)GetFirstPopupOfType( PopupType.InfoPopup );
        popup.gameObject.SetActive( true );
        popup.InitPopup( infoText, buttonText );
        if( callbackOnValidate != null ) {
            // The wrapper discards the string, adapting the plain callback to the string event,
            // which OnValidation prefers.
            AbstractPopup.OnValidateWithStringEvent += ( string s )=> { callbackOnValidate(); };
        }
        if( callbackOnClose != null ) {
            AbstractPopup.OnCloseEvent += callbackOnClose;
        }

        popup.ShowPopup( true );
    }

    private void InitErrorPopup( string errorTxt, Action callbackOnClose, Action callbackOnValidate, string buttonTxt ) {
        ErrorPopup popup = (ErrorPopup)GetFirstPopupOfType( PopupType.ErrorPopup );
        popup.gameObject.SetActive( true );
        popup.InitPopup( errorTxt, buttonTxt );
        if( callbackOnValidate != null ) {
            AbstractPopup.OnValidateWithStringEvent += ( string s )=> { callbackOnValidate(); };
        }
        if( callbackOnClose != null ) {
            AbstractPopup.OnCloseEvent += callbackOnClose;
        }

        popup.ShowPopup( true );
    }

    private void InitTextFieldPopup( string infoText, string placeholderText, string buttonTextCancel, string buttonTextValidate, Action callbackOnCancel, Action<string> callbackOnValidate ) {
        TextFieldPopup popup = (TextFieldPopup)GetFirstPopupOfType( PopupType.TextFieldPopup );
        popup.gameObject.SetActive( true );
        popup.InitPopup( infoText, placeholderText, buttonTextCancel, buttonTextValidate );
        if( callbackOnCancel != null ) {
            // The cancel callback is subscribed to both the close and the cancel event, so either
            // button runs it once.
            AbstractPopup.OnCloseEvent += callbackOnCancel;
        }
        if( callbackOnCancel != null ) {
            AbstractPopup.OnCancelEvent += callbackOnCancel;
        }
        if( callbackOnValidate != null ) {
            AbstractPopup.OnValidateWithStringEvent += callbackOnValidate;
        }

        popup.ShowPopup( true );
    }

    private void InitAskPopup( string text, string textCancelBtn, string textOkButton, Action callbackOnValidate, Action callbackOnClose ) {
        AskPopup popup = (AskPopup)GetFirstPopupOfType( PopupType.AskPopup );
        popup.gameObject.SetActive( true );
        popup.InitPopup( text, textCancelBtn, textOkButton  );
        if( callbackOnValidate != null ) {
            AbstractPopup.OnValidateEvent += callbackOnValidate;
        }
        if( callbackOnClose != null ) {
            // Cancel and close share one callback, so dismissing the question either way is
            // reported alike.
            AbstractPopup.OnCancelEvent += callbackOnClose;
            AbstractPopup.OnCloseEvent += callbackOnClose;
        }

        popup.ShowPopup( true );
    }

    private void CloseAllPopups() {
        // Deactivation through ClearPopup raises no events and leaves existing subscriptions in
        // place.
        BlurScreen(false);

        foreach( var p in popups ) {
            p.ClearPopup();
        }
    }

    /// <summary>
    /// Returns the first match in list order, or null when no popup has that type; the Init methods
    /// then fail on their first use of the popup.
    /// </summary>
    private AbstractPopup GetFirstPopupOfType( PopupType pt ) {
        foreach( var p in popups ) {
            if( p.type == pt ) {
                return p;
            }
        }
        return null;
    }

    private void BlurScreen(bool blur) {
        if( CameraEffectMng.Instance != null ) {
            CameraEffectMng.Instance.Blur( blur, false );
        }
    }
}
