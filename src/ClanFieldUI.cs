/*
 * Keeps the clans handed to it and, when drawn, shows each clan's name on a text label cloned from
 * a prefab under clansContent.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The clans of a deck, one label each.
/// </summary>
public class ClanFieldUI : MonoBehaviour
{
    public TextMeshProUGUI clanPrefab;
    public Transform clansContent;

    private List<Clan> _clans = new List<Clan>();

    public void AddClans(List<Clan> clans)
    {
        _clans.AddRange(clans);
    }

    public void DrawClans()
    {
        foreach (Clan clan in _clans)
        {
            TextMeshProUGUI label = Instantiate(clanPrefab);
            label.transform.SetParent(clansContent, false);
            // A clone takes the prefab's active state, so this makes labels cloned from an
            // inactive prefab visible.
            label.gameObject.SetActive(true);
            label.text = clan.Name;
        }
    }
}
