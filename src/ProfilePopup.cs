using UnityEngine;

/// <summary>
/// Player profile popup opened from a friend row.
/// </summary>
public class ProfilePopup : MonoBehaviour
{
}
