using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Multiplayer lobby: the local player's decks for the room (one DeckLine each), the players in
/// the room and the fight button.
/// </summary>
public class MultiPlayersListView : MonoBehaviour
{
    public DeckLine deckLinePrefab;
    public Transform decksContent;
    public Button fightButton;
    public TextMeshProUGUI playersTxt;

    /// <summary>
    /// Shown: the local player's room gets the player's decks (when it has none) and the local
    /// player among its players, then the rows and players are displayed.
    /// </summary>
    private void OnEnable()
    {
        Player player = UrbanPlayers.Instance.Player;
        Room room = player.GetRoom();
        if (room.Decks == null || room.Decks.Count == 0)
        {
            room.Decks = UrbanCollections.Instance.GetDecks();
        }
        if (!room.Players.Contains(player))
        {
            room.Players.Add(player);
        }
        DisplayDecks();
        UpdatePlayers();
    }

    /// <summary>
    /// Rebuilds one row per deck of the local player's room.
    /// </summary>
    public void DisplayDecks()
    {
        foreach (Transform line in decksContent)
        {
            Destroy(line.gameObject);
        }

        foreach (Deck deck in UrbanPlayers.Instance.Player.GetRoom().Decks)
        {
            DeckLine line = Instantiate(deckLinePrefab);
            line.transform.SetParent(decksContent, false);
            line.gameObject.SetActive(true);
            line.UpdateLine(deck, this);
        }
    }

    public void EnableFight()
    {
        fightButton.interactable = true;
    }

    /// <summary>
    /// Lists the names of the players in the local player's room, one a line.
    /// </summary>
    public void UpdatePlayers()
    {
        List<string> names = new List<string>();
        foreach (Player player in UrbanPlayers.Instance.Player.GetRoom().Players)
        {
            names.Add(player.Name);
        }
        playersTxt.text = string.Join("\n", names);
    }
}
