using UnityEngine;

/// <summary>
/// Shows the rewards the player gets: the reward animation plays, and once it is opened one reward
/// item per reward appears under the container, in place of the previous reward's items.
/// Reward items are {"type": "clintz" or "credits", "value": amount}.
/// </summary>
public class RewardMng : MonoBehaviour
{
    private static RewardMng _instance;

    public enum SpecialRewardType
    {
        FIRST_PURCHASE
    }

    [Header("Animations")]
    public DailyBoxAnimation dailyBoxAnimation;
    public MissionRewardAnimation missionRewardAnimation;

    [Header("Reward items")]
    public RewardClintzItem clintzItemPrefab;
    public RewardCreditsItem creditsItemPrefab;
    public Transform rewardsContainer;

    public static RewardMng Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// No special reward is shown on the client; the check is only logged.
    /// </summary>
    public void CheckForSpecialRewards(SpecialRewardType type)
    {
        Debug.Log("CheckForSpecialRewards " + type);
    }

    /// <summary>
    /// The prize appears when the mission reward animation is opened (MissionRewardAnimation.OpenReward).
    /// </summary>
    public void MissionReward(MissionPrize prize)
    {
        ClearRewards();
        missionRewardAnimation.gameObject.SetActive(true);
        missionRewardAnimation.StartAnimation(() => ShowReward(prize.KindOfPrize, prize.IdOrQuantity));
    }

    /// <summary>
    /// The rewards appear when the box is opened (DailyBoxAnimation.OpenBox).
    /// </summary>
    public void RewardsDailyBox(Items items)
    {
        ClearRewards();
        dailyBoxAnimation.gameObject.SetActive(true);
        dailyBoxAnimation.StartAnimation(() =>
        {
            foreach (Properties reward in items.allProperties)
            {
                ShowReward(reward.Get<string>("type"), reward.Get<int>("value"));
            }
        });
    }

    /// <summary>
    /// A Clintz or Credits item "+amount"; other kinds (cards) have no item here.
    /// </summary>
    private void ShowReward(string kind, int amount)
    {
        if (kind == "clintz")
        {
            NewItem(clintzItemPrefab).SetupReward(amount);
        }
        else if (kind == "credits")
        {
            NewItem(creditsItemPrefab).SetupReward(amount);
        }
        else
        {
            Debug.Log("Reward " + kind + " " + amount);
        }
    }

    private void ClearRewards()
    {
        foreach (Transform item in rewardsContainer)
        {
            Destroy(item.gameObject);
        }
    }

    private T NewItem<T>(T prefab) where T : Component
    {
        T item = Instantiate(prefab);
        item.transform.SetParent(rewardsContainer, false);
        item.gameObject.SetActive(true);
        return item;
    }
}
