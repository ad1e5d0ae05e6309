using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Friend entry of the friend chooser; a click chooses that player.
/// </summary>
public class FriendListItem : MonoBehaviour
{
    public TextMeshProUGUI nameTxt;

    private Player _player;

    public event Action<Player> OnChoosePlayer;

    public void SetPlayerItem(Player player)
    {
        _player = player;
        nameTxt.text = player.Name;
    }

    public void OnClick()
    {
        if (OnChoosePlayer != null)
        {
            OnChoosePlayer(_player);
        }
    }
}
