using TMPro;
using UnityEngine;

/// <summary>
/// Friend row of the friends list: name, level and online state.
/// </summary>
public class FriendInListPrefabUI : MonoBehaviour
{
    public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI levelTxt;
    public TextMeshProUGUI onlineTxt;

    private Player _player;

    public void UpdatePlayer(Player player, ProfilePopup profilePopup)
    {
        _player = player;

        nameTxt.text = player.Name;
        levelTxt.text = player.Level.ToString();
        onlineTxt.text = player.IsOnline ? Loc.I._("Online") : Loc.I._("Offline");
    }

    public Player GetPlayer()
    {
        return _player;
    }
}
