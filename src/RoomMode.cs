/// <summary>
/// The mode picked in RoomSelection: the room it plays in.
/// </summary>
public class RoomMode
{
    public Room CurrentRoom;
}
