using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UnityEngine.EventSystems;

/* Attach this script as a parent of the GameObject that needs the info popup. Every child element
needs to be active in the scene. Changing a disabled child's active to true
will result as a invisible popup. */
public class HelpPopup : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public GameObject popupPrefab;
    public PopupPosition popupPos = PopupPosition.TOP_LEFT;
    public string contentID = "NULL";
    public float holdTime;
    public float animationDuration = 0.15f;
    private bool isPressed;
    private bool isLongPressed;
    private bool isInstantiated;
    private GameObject popupPrefabInstantiated;
    private Canvas canvas;
    private bool isAppearing;
    private bool shouldBeDestroyed;
    private Coroutine longPressTimer;
    private Vector2 touchPosition;
    private RectTransform prefabRect;
    private RectTransform canvasRect;
    private float offsetX;
    private float offsetY;

    public enum PopupPosition {
        CENTER, TOP_LEFT, TOP_RIGHT, BOTTOM_RIGHT, BOTTOM_LEFT
    }
    /* Finds a Canvas component to get the rect and check the sizes. If there is no Graphic component, adds a
    text component to the object to prevent problem with OnPointer Interface. Sets the offsets for the popup position. */
    private void Start() {

        if (GetComponent<RectTransform>() == null) {
            Debug.LogWarning("This script needs a RectTransform attached to the GameObject to work !");
            return;
        }

        //If the object needs the Canvas Component it sets as the parent object's one :
        if (GetComponent<Canvas>() == null) {
            canvas = gameObject.GetComponentInParent<Canvas>();
        }
        else { //If the object has its own Canvas, uses that one.
            canvas = gameObject.GetComponent<Canvas>();
        }

        if (canvas != null) {
            if (!gameObject.GetComponent<Graphic>()) { // To be able to use OnPointer Interfaces on said GameObject
                gameObject.AddComponent<Text>().text = string.Empty; }

            canvasRect = canvas.GetComponent<RectTransform>();
        }

        offsetX = 50;
        offsetY = 50;
    }

    /// <summary>
    /// Empty, but it still makes Unity call Update every frame.
    /// </summary>
    private void Update() {
    }

    //The next three functions are to do the long press checks.
    public void OnPointerDown(PointerEventData data) {
        // The isPressed guard stops a second finger from starting another long-press timer.
        if (canvas != null && !isPressed) {
            isPressed = true;
            // Stores the press point in canvas-local coordinates for SetPopupPos.
            WorldToScreenPosition(data.pressPosition);
            longPressTimer = StartCoroutine(StartLongPress());
        }
    }
    public void OnPointerUp(PointerEventData data) {
        if (isPressed) {
            isPressed = false;
            StopCoroutine(longPressTimer);
        }
        if (isLongPressed) {
            isLongPressed = false;
        }
        if (isInstantiated) {
            MakePopupDisappear();
        }
    }
    /// <summary>
    /// The popup is shown only if the pointer is still down after holdTime seconds.
    /// </summary>
    IEnumerator StartLongPress() {
        yield return new WaitForSeconds(holdTime);
        if (isPressed && !isLongPressed) {
            isLongPressed = true;
            // A popup still shrinking from an earlier press is destroyed now, and its pending
            // delayed destroy is disarmed.
            if (isInstantiated) {
                shouldBeDestroyed = false;
                DestroyPopup();
            }
            InstantiatePopup();
        }
    }
    /* Instantiates the prefab, on top of the parent object and sets it as a UI Prefab by resetting it's scale and rotation. */
    public void InstantiatePopup () {
        
        if (canvas != null) {
            // A new instance is created on each long press and parented to the canvas, not to this
            // object.
            popupPrefabInstantiated = Instantiate (popupPrefab);
            // Required if you want to see the popup instead of putting it far far away on screen.
            popupPrefabInstantiated.transform.SetParent (canvas.transform, false);
            prefabRect = popupPrefabInstantiated.GetComponent<RectTransform>();

            // Text is set before positioning, and the position uses the prefab's sizeDelta.
            SetPopupText(popupPrefabInstantiated.transform);

            SetPopupPos();
            
            AnimatedAppearingPopup();
            isInstantiated = true;
        }
    }

    /* Sets the position of the hint panel the nearest possible from the touched Vector2 in the determined direction at Start for that object. */
    public void SetPopupPos () {
        Vector2 sizeDelta = prefabRect.sizeDelta;
        // The offset puts the popup beside the touch. Example: a 200x100 popup at TOP_LEFT is
        // shifted by (-150, 100) with the 50 offsets.
        popupPrefabInstantiated.transform.position = canvas.transform.TransformPoint(touchPosition + SelectPopupPosition(popupPos, sizeDelta));
        AdjustPopupIfOutsideOfCanvas();
    }

    public void WorldToScreenPosition(Vector2 pos) {
        // Uses canvas.worldCamera, which is null for overlay canvases, as this utility expects.
        RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas.transform as RectTransform,
            pos, canvas.worldCamera, out touchPosition);
    }
    public Vector2 SelectPopupPosition(PopupPosition pos, Vector2 size) {
        switch (pos)
        {
            case PopupPosition.CENTER:
                return Vector2.zero;
            case PopupPosition.TOP_LEFT:
                return new Vector2(-size.x/2f - offsetX, size.y/2f + offsetY);
            case PopupPosition.TOP_RIGHT:
                return new Vector2(size.x/2f + offsetX, size.y/2f + offsetY);
            case PopupPosition.BOTTOM_RIGHT:
                return new Vector2(size.x/2f + offsetX, -size.y/2f - offsetY);
            case PopupPosition.BOTTOM_LEFT:
                return new Vector2(-size.x/2f - offsetX, -size.y/2f - offsetY);
            default:
                return Vector2.zero;
        }
    }
    /* Sets the text to the children of the prefab. */
    public void SetPopupText(Transform popup) {
        // The text is localized with contentID as the key. The default "NULL" is not null, so it
        // is still looked up.
        if( Loc.I != null && contentID != null ) {
            popup.GetComponentInChildren<TextMeshProUGUI>().SetText(Loc.I._(contentID, null, true));
        }
    }

    /// <summary>
    /// Clamps the popup inside the canvas, assuming centred anchors and pivot. The left and bottom
    /// edges win when the popup is larger than the canvas.
    /// </summary>
    public void AdjustPopupIfOutsideOfCanvas() {
        Vector2 anchoredPos = prefabRect.anchoredPosition;
        Vector2 sizeDelt = prefabRect.sizeDelta;

        // Check so that the popup stays within the canvas
        if (anchoredPos.x - sizeDelt.x / 2 < -canvasRect.sizeDelta.x / 2) {
            anchoredPos.x = -canvasRect.sizeDelta.x / 2 + sizeDelt.x / 2; }
        else if (anchoredPos.x + sizeDelt.x / 2 > canvasRect.sizeDelta.x / 2)
            anchoredPos.x = canvasRect.sizeDelta.x / 2 - sizeDelt.x / 2;

        if (anchoredPos.y - sizeDelt.y / 2 < -canvasRect.sizeDelta.y / 2)
            anchoredPos.y = -canvasRect.sizeDelta.y / 2 + sizeDelt.y / 2;
        else if (anchoredPos.y + sizeDelt.y / 2 > canvasRect.sizeDelta.y / 2)
            anchoredPos.y = canvasRect.sizeDelta.y / 2 - sizeDelt.y / 2;

        prefabRect.anchoredPosition = anchoredPos;
    }

    public void AnimatedAppearingPopup() {
        popupPrefabInstantiated.transform.localScale = Vector3.zero;
        LeanTween.scale( popupPrefabInstantiated, Vector3.one, animationDuration );
    }
    
    /// <summary>
    /// Flags the popup for destruction after the shrink. A new long press in the meantime clears
    /// the flag.
    /// </summary>
    public void MakePopupDisappear() {
        LeanTween.scale( popupPrefabInstantiated, Vector3.zero, animationDuration );
        shouldBeDestroyed = true;
        StartCoroutine(WaitToDestroyPopup());
    }

    IEnumerator WaitToDestroyPopup() {
		yield return new WaitForSeconds(animationDuration);
        if (shouldBeDestroyed) {
			DestroyPopup();
		}
	}
    /* Destroys the instantiated popup. */
    public void DestroyPopup () {
        Destroy (popupPrefabInstantiated);
        isInstantiated = false;
    }
}
