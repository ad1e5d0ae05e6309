using TMPro;
using UnityEngine;

/// <summary>
/// Badge showing a count; hidden when there is nothing to notify.
/// </summary>
public class NotificationIcon : MonoBehaviour
{
    public TextMeshProUGUI countTxt;

    public void Show(int count)
    {
        gameObject.SetActive(true);
        countTxt.text = count.ToString();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
