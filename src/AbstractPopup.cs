/*
 * Base for modal popups that scale in and out with LeanTween and report the user's choice through
 * static events. A caller subscribes to the events and then shows a popup. The button handlers
 * OnClose, OnValidation and OnCancel each raise their event, drop every subscriber, and animate
 * the popup closed, which ends by deactivating its GameObject. Because the events are static,
 * subscribers belong to whichever popup closes next, not to one instance.
 */
using System;
using UnityEngine;

public abstract class AbstractPopup : MonoBehaviour {
    public PopupMng.PopupType type = PopupMng.PopupType.InfoPopup;
    public RectTransform popupRectTrans = null;
    public float animationTime = 0.3f;

    protected string textToTransmit = string.Empty;

    public Vector3 openedScale = new Vector3( 0.75f, 0.75f, 0.75f );
    public Vector3 closedScale = new Vector3( 0.0f, 0.0f, 0.0f );

    public static event Action OnCloseEvent;
    public static event Action OnCancelEvent;
    public static event Action OnValidateEvent;
    public static event Action<string> OnValidateWithStringEvent;

    public virtual void ShowPopup(bool show) {
        if( show ) {
            SoundManager.Instance.PlayFx( "PopupInfo" );
            // Stops any unfinished close tween, whose completion would otherwise deactivate the
            // popup right after it reopens.
            LeanTween.cancel(popupRectTrans.gameObject,false);
            popupRectTrans.localScale = closedScale;
            LeanTween.scale( popupRectTrans.gameObject, openedScale, animationTime ).setEase( LeanTweenType.easeOutBack );
        }
        else {
            LeanTween.cancel(popupRectTrans.gameObject,false);
            LeanTween.scale( popupRectTrans.gameObject, closedScale, animationTime * 0.5f ).setEase( LeanTweenType.easeOutCubic ).setOnComplete(
                ()=> {
                    this.gameObject.SetActive( false );
                }
            );
            
        }

        // Both opening and closing turn blur off, so a caller that wants blur behind an open popup
        // must request it after this call.
        if( CameraEffectMng.Instance != null ) {
            CameraEffectMng.Instance.Blur(false, false);    
        }
    }

    public void ClearPopup() {
        this.gameObject.SetActive( false );
    }

    public virtual void OnClose() {
        if( OnCloseEvent != null) {
            OnCloseEvent();
        }

        ResetListeners();
		ShowPopup(false);
    }

    public virtual void OnValidation() {
        // Only one validate event is raised, and a string subscriber takes precedence;
        // textToTransmit starts non-null, so the string event fires whenever it has a subscriber.
        if( OnValidateWithStringEvent != null && textToTransmit != null ) {
            OnValidateWithStringEvent( textToTransmit );
        }
        else if( OnValidateEvent != null ) {
            OnValidateEvent();
        }

        ResetListeners();
		ShowPopup(false);
    }

    public virtual void OnCancel() {
        if( OnCancelEvent != null) {
            OnCancelEvent();
        }

        ResetListeners();
		ShowPopup(false);
    }

    private void ResetListeners() {
		OnCancelEvent = null;
		OnValidateEvent = null;
        OnValidateWithStringEvent = null;
		OnCloseEvent = null;
	}
}
