using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Game mode entry of the filters: the deck format's name and whether the current deck is valid
/// for it; a click calls back with the format.
/// </summary>
public class DeckFormatItem : MonoBehaviour
{
    public TextMeshProUGUI nameTxt;
    public GameObject validIcon;

    private DeckFormat _deckFormat;
    private Action<DeckFormat> _onSelect;

    public void SetDeckFormatItem(DeckFormat deckFormat, Action<DeckFormat> onSelect)
    {
        _onSelect = onSelect;
        UpdateInfos(deckFormat);
    }

    public void UpdateInfos(DeckFormat deckFormat)
    {
        _deckFormat = deckFormat;
        nameTxt.text = deckFormat.name;
        validIcon.SetActive(deckFormat.valid);
    }

    public void OnClick()
    {
        if (_onSelect != null)
        {
            _onSelect(_deckFormat);
        }
    }
}
