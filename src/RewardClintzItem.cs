/// <summary>
/// Reward item that shows an amount with a plus prefix, taken from a RewardValue's value or from a
/// plain integer, refreshed on each setup.
/// </summary>
public class RewardClintzItem : AbstractRewardItem {
    public TMPro.TextMeshProUGUI value;

    private RewardValue _rewardValue;
    private int _value;

    public void SetupReward(RewardValue rewardValue)
    {
        this._rewardValue = rewardValue;
        this._value = _rewardValue.value;
        UpdateItem();
    }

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
