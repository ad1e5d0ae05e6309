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

    /// <summary>
    /// Replaces the lines with those of this ladder; null or an empty ladder shows the empty
    /// message.
    /// </summary>
    public void DisplayLadder(Ladder ladder)
    {
        DestroyRanks();

        int count = ladder != null ? ladder.ranking.Count : 0;
        for (int i = 0; i < count; i++)
        {
            Properties lineProperties = new Properties(ladder.ranking[i]);
            TextMeshProUGUI rank = Instantiate(rankLinePrefab);
            rank.transform.SetParent(ranksContent, false);
            rank.gameObject.SetActive(true);
            rank.SetText((i + 1) + ". " + lineProperties.Get<string>("name") + " " + lineProperties.Get<string>("score"));
        }

        empty.gameObject.SetActive(count == 0);
        empty.SetText(Loc.I._("No item to display"));
    }

    /// <summary>
    /// Safe to call twice in a row.
    /// </summary>
    public void DestroyRanks()
    {
        foreach (Transform rank in ranksContent)
        {
            Destroy(rank.gameObject);
        }
    }
}
