/*
 * Persistent manager that passes missions to the completed or in-progress notifier and forwards
 * reward opening to the reward manager.
 */
using UnityEngine;

public class  MissionsStatusMng : MonoBehaviour
{
    private static MissionsStatusMng _instance;

    public CompletedMissionNotifier completedMissionNotifier;
    public InProgressMissionNotifier inProgressMissionNotifier;

    public static MissionsStatusMng Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake () {
        // Only the first instance registers and survives scene loads; a later copy leaves Instance
        // unchanged.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void ShowMissionCompleted(PlayerMission mission)
    {
        // The mission is set before the notifier is activated and toggled, so it is shown with
        // current data.
        this.completedMissionNotifier.SetMission(mission);
        this.completedMissionNotifier.gameObject.SetActive(true);
        this.completedMissionNotifier.OpenOrClose();
    }

    public void ShowMissionInProgress(PlayerMission mission)
    {
        this.inProgressMissionNotifier.SetMission(mission);
        this.inProgressMissionNotifier.gameObject.SetActive(true);
        this.inProgressMissionNotifier.OpenOrClose();
    }

    /// <summary>
    /// Passes only the mission's prize to the reward manager.
    /// </summary>
    public void OpenReward(PlayerMission mission)
    {
        RewardMng.Instance.MissionReward(mission.MissionPrize);
    }
}
