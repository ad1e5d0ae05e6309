using TMPro;
using UnityEngine;

/// <summary>
/// The bar at the top of the hub, showing the local player's name.
/// </summary>
public class TopMenuBar : MonoBehaviour
{
    private static TopMenuBar _instance;

    public TextMeshProUGUI pseudoTxt;

    public static TopMenuBar Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }
}
