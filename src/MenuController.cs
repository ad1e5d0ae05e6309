using UnityEngine;

/// <summary>
/// Opens the menus of the hub.
/// </summary>
public class MenuController : MonoBehaviour
{
    public GameObject guildMenu;

    /// <summary>
    /// Reopens the guild menu, so it is rebuilt from the current guild data.
    /// </summary>
    public void ShowGuild()
    {
        guildMenu.SetActive(false);
        guildMenu.SetActive(true);
    }
}
