using TMPro;
using UnityEngine;

/// <summary>
/// Experience bar of the profile: points in the current level out of the points of the next one.
/// </summary>
public class XPBar : MonoBehaviour
{
    public TextMeshProUGUI valueTxt;

    public void SetValue(long current, long next)
    {
        valueTxt.text = current + " / " + next;
    }
}
