/// <summary>
/// Pop-up for a mission that progressed during the battle.
/// </summary>
public class InProgressMissionNotifier : AbstractMissionNotifier
{
}
