using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the progress of achievements, by id or by type (100 = unlocked).
/// </summary>
public class AchievementsMng : MonoBehaviour
{
    private static AchievementsMng _instance;

    /// <summary>
    /// Percent reached, keyed by the int id or the BaseAchievement.TypeAchievement given.
    /// </summary>
    public Dictionary<object, double> progress = new Dictionary<object, double>();

    public static AchievementsMng Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void UnlockAchievement(int id, double percent)
    {
        progress[id] = percent;
    }

    public void UnlockAchievement(BaseAchievement.TypeAchievement type, double percent)
    {
        progress[type] = percent;
    }
}
