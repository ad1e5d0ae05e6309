using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Level-up popup: the old and new levels and one line per reward received, e.g. "+200 clintz"
/// for the reward {"type": "clintz", "value": 200}.
/// </summary>
public class LevelUpPopup : MonoBehaviour
{
    public TextMeshProUGUI previousLevelTxt;
    public TextMeshProUGUI newLevelTxt;
    public TextMeshProUGUI rewardPrefab;
    public Transform rewardsContent;

    private List<TextMeshProUGUI> _rewards = new List<TextMeshProUGUI>();

    public void SetPopup(long previousLevel, long newLevel, Items rewards)
    {
        previousLevelTxt.text = previousLevel.ToString();
        newLevelTxt.text = newLevel.ToString();

        foreach (TextMeshProUGUI reward in _rewards)
        {
            Destroy(reward.gameObject);
        }
        _rewards.Clear();

        foreach (Properties rewardProperties in rewards.allProperties)
        {
            TextMeshProUGUI reward = Instantiate(rewardPrefab);
            reward.transform.SetParent(rewardsContent, false);
            reward.gameObject.SetActive(true);
            reward.text = "+" + rewardProperties.Get<int>("value") + " " + rewardProperties.Get<string>("type");
            _rewards.Add(reward);
        }
    }

    public void ShowPopup(bool show)
    {
        gameObject.SetActive(show);
    }
}
