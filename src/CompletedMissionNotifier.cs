/// <summary>
/// Shows a completed mission with its points text. Clicking to see the reward asks the status
/// manager to open that mission's reward, then toggles this notifier.
/// </summary>
public class CompletedMissionNotifier : AbstractMissionNotifier {

    public TMPro.TextMeshProUGUI pointsTxt;

    public void OnSeeRewardClick()
    {
        MissionsStatusMng.Instance.OpenReward(this._mission);
        OpenOrClose();
    }

    protected override void UpdateDisplay()
    {
        base.UpdateDisplay();
        pointsTxt.text = this._mission.Mission.points + Loc.I._("Pts");
    }
    
    public override void OnEndClose()
    {
        base.OnEndClose();
    }
}
