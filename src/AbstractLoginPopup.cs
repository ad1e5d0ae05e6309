using UnityEngine;

/// <summary>
/// Base of the login screen's popups, which the screen only shows.
/// </summary>
public abstract class AbstractLoginPopup : MonoBehaviour
{
}
