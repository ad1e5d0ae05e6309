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

    public void SetPopup(long previousLevel, long newLevel, Items rewards)
    {
        previousLevelTxt.text = previousLevel.ToString();
        newLevelTxt.text = newLevel.ToString();

        foreach (Transform reward in rewardsContent)
        {
            Destroy(reward.gameObject);
        }

        foreach (Properties rewardProperties in rewards.allProperties)
        {
            TextMeshProUGUI reward = Instantiate(rewardPrefab);
            reward.transform.SetParent(rewardsContent, false);
            reward.gameObject.SetActive(true);
            reward.text = "+" + rewardProperties.Get<int>("value") + " " + rewardProperties.Get<string>("type");
        }
    }

    public void ShowPopup(bool show)
    {
        gameObject.SetActive(show);
    }
}
