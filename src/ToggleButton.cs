using UnityEngine.UI;

/// <summary>
/// A toggle used as a button in a toggle group (rooms, decks).
/// </summary>
public class ToggleButton : Toggle
{
}
