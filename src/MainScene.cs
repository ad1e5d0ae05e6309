using UnityEngine;

/// <summary>
/// The hub scene; remembers the sub menu that showed a view last.
/// </summary>
public class MainScene : MonoBehaviour
{
    private static MainScene _instance;

    public SubMenuView currentNavigator;

    public static MainScene Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }
}
