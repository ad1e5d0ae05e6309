/*
 * Popup that lists the player's current friends and writes the chosen friend's name into an input
 * field. Enabling it plays the opening tween and rebuilds the rows from UrbanPlayers. Choosing a
 * row fills the field and plays the tween again to close, after which OnEndClose deactivates the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendListChooser : MonoBehaviour
{
    public GameObject prefabPlayerItem;
    public Transform contentList;
    public EasyTween oppeningTween;
    public InputField playerNameInputField;

    /// <summary>
    /// Stays null until the first PopulatePlayersList call creates it.
    /// </summary>
    private List<GameObject> _friendsList;

    private void OnEnable()
    {
        oppeningTween.OpenCloseObjectAnimation();
        PopulatePlayersList();
    }

    public void Close ()
    {
        oppeningTween.OpenCloseObjectAnimation();
    }

    public void OnEndClose()
    {
        gameObject.SetActive(false);
    }

    public void PopulatePlayersList ()
    {
        List<Player> allFriends = UrbanPlayers.Instance.GetCurrentFriends();

        if(_friendsList != null)
        {
            foreach (GameObject friendObject in _friendsList)
            {
                Destroy(friendObject);
            }
        }
        else
        {
            _friendsList = new List<GameObject>();
        }

        for (int i = 0; i < allFriends.Count; ++i)
        {
            GameObject friendObject = Instantiate(prefabPlayerItem);
            // Passing false keeps the prefab's local layout under the list content.
            friendObject.transform.SetParent(contentList, false);
            _friendsList.Add(friendObject);

            FriendListItem friendItem = friendObject.GetComponent<FriendListItem>();
            if(friendItem != null)
            {
                friendItem.SetPlayerItem(allFriends[i]);
                // Every row built here subscribes OnChoosePlayer, so a choice from any row closes
                // the popup.
                friendItem.OnChoosePlayer += OnChoosePlayer;
            }
        }
    }

    public void OnChoosePlayer (Player player)
    {
        // The choice is only written into the input field; no event is raised.
        playerNameInputField.text = player.Name;
        Close();
    }

}
