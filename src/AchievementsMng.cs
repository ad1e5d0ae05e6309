using UnityEngine;

/// <summary>
/// Achievements unlocked by game actions; an unlock is only logged on the client.
/// </summary>
public class AchievementsMng : MonoBehaviour
{
    private static AchievementsMng _instance;

    public static AchievementsMng Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// The achievement is an int id or a BaseAchievement.TypeAchievement; 100 percent = unlocked.
    /// </summary>
    public void UnlockAchievement(object achievement, double percent)
    {
        Debug.Log("UnlockAchievement " + achievement + " " + percent);
    }
}
