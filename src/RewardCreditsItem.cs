/*
 * Shows a credit reward amount with a plus prefix, set from a RewardValue or directly from an
 * integer.
 */
using UnityEngine;

public class RewardCreditsItem : AbstractRewardItem {
    public TMPro.TextMeshProUGUI value;

    RewardValue _rewardValue;
    int _value;

    public void SetupReward(RewardValue rewardValue)
    {
        this._rewardValue = rewardValue;
        this._value = rewardValue.value;
        UpdateItem();
    }

    /// <summary>
    /// This overload leaves any stored RewardValue unchanged.
    /// </summary>
    public void SetupReward(int value)
    {
        this._value = value;
        UpdateItem();
    }

    public void UpdateItem()
    {
        this.value.text = "+" + _value;
    }
}
