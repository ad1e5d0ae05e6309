using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clan toggle of the collection filters; switching it on selects the clan.
/// </summary>
public class ClanFilterBtn : MonoBehaviour
{
    public Toggle toggle;
    public TextMeshProUGUI nameTxt;

    private Clan _clan;

    public event Action<Clan, Toggle> OnSelect;

    public void SetClanFilter(Clan clan, ToggleGroup group)
    {
        _clan = clan;
        nameTxt.text = clan.Name;
        toggle.group = group;
        toggle.onValueChanged.AddListener(OnToggle);
    }

    private void OnToggle(bool on)
    {
        if (on && OnSelect != null)
        {
            OnSelect(_clan, toggle);
        }
    }
}
