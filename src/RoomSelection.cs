using UnityEngine;

/// <summary>
/// Room and mode picker; the info panel reads the current room's battle rule from it. The current
/// mode's room is the local player's room.
/// </summary>
public class RoomSelection : MonoBehaviour
{
    public RoomMode GetCurrentMode()
    {
        return new RoomMode { CurrentRoom = UrbanGame.Instance.GetPlayer().GetRoom() };
    }
}
