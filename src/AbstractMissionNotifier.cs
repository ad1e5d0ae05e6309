using TMPro;
using UnityEngine;

/// <summary>
/// Mission pop-up opened and closed with its tween; it shows the mission's name, description and
/// progress, and hides once closed.
/// </summary>
public abstract class AbstractMissionNotifier : MonoBehaviour
{
    public EasyTween tween;
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI descriptionTxt;
    public TextMeshProUGUI percentageTxt;

    protected PlayerMission _mission;

    public void SetMission(PlayerMission mission)
    {
        _mission = mission;
        UpdateDisplay();
    }

    public void OpenOrClose()
    {
        tween.OpenCloseObjectAnimation();
    }

    protected virtual void UpdateDisplay()
    {
        nameTxt.text = _mission.Mission.name;
        descriptionTxt.text = _mission.Mission.description;
        percentageTxt.text = _mission.percentage + "%";
    }

    /// <summary>
    /// Called at the end of the closing tween.
    /// </summary>
    public virtual void OnEndClose()
    {
        gameObject.SetActive(false);
    }
}
