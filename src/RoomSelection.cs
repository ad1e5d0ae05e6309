using UnityEngine;

/// <summary>
/// Room and mode picker; the info panel reads the current room's battle rule from it.
/// </summary>
public class RoomSelection : MonoBehaviour
{
    public Room currentRoom;

    public RoomMode GetCurrentMode()
    {
        return new RoomMode { CurrentRoom = currentRoom };
    }
}
