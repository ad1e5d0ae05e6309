using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Ranking tab: one line per ranking entry of a ladder, or the empty message when there is none.
/// </summary>
public class LadderUI : MonoBehaviour
{
    public TextMeshProUGUI rankLinePrefab;
    public Transform ranksContent;
    public TextMeshProUGUI empty;

    private List<TextMeshProUGUI> _ranks = new List<TextMeshProUGUI>();

    /// <summary>
    /// Replaces the lines with those of this ladder; null or an empty ladder shows the empty
    /// message.
    /// </summary>
    public void DisplayLadder(Ladder ladder)
    {
        DestroyRanks();

        if (ladder != null)
        {
            foreach (object line in ladder.ranking)
            {
                Properties lineProperties = new Properties(line);
                TextMeshProUGUI rank = Instantiate(rankLinePrefab);
                rank.transform.SetParent(ranksContent, false);
                rank.gameObject.SetActive(true);
                rank.SetText((_ranks.Count + 1) + ". " + lineProperties.Get<string>("name") + " " + lineProperties.Get<string>("score"));
                _ranks.Add(rank);
            }
        }

        empty.gameObject.SetActive(_ranks.Count == 0);
        empty.SetText(Loc.I._("No item to display"));
    }

    /// <summary>
    /// Safe to call twice in a row.
    /// </summary>
    public void DestroyRanks()
    {
        foreach (TextMeshProUGUI rank in _ranks)
        {
            Destroy(rank.gameObject);
        }
        _ranks.Clear();
    }
}
