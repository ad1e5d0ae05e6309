/*
 * Drives one row of a preset list. FillLine writes a Preset's name, creator, sums and clans into
 * the row's fields and keeps its characters, copy flag, missing characters and id. A press and
 * release that move less than 5 units count as a click, which toggles an expansion row built from
 * MoreLine and filled with the kept data. The expansion row is placed in the same parent rather
 * than under this row, so it must be removed through DestroyMoreLine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class PresetLineUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public ClanFieldUI clanFieldUI;
    public GameObject MoreLine;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI separator;
    public TextMeshProUGUI creator;
    public TextMeshProUGUI starCount;
    public TextMeshProUGUI powerCount;
    public TextMeshProUGUI damagesCount;
    public TextMeshProUGUI scoreCount;
    public TextMeshProUGUI charsCount;
    public Image CanCopy;
    public Sprite CanCopyImg;
    public Sprite CantCopyImg;

    private Vector2 firstClickPos;
    private GameObject moreLineInstance;
    private List<InCollectionCard> cardList;
    private bool canCopy;
    private List<long> missingCharacters;
    private int presetID;
    private PresetCopy presetCopy;

    public void OnPointerDown(PointerEventData data)
    {
        firstClickPos = data.pressPosition;
    }

    public void OnPointerUp(PointerEventData data)
    {
        // Example: a press at (100,200) and a release at (103,204) are exactly 5 apart, which is
        // not below 5, so this counts as a drag and not a click.
        if (Vector2.Distance(firstClickPos, data.position) < 5)
        {
            OnSimpleClick();
        }
    }

    public void OnSimpleClick()
    {
        if (MoreLine != null && moreLineInstance == null)
        {
            moreLineInstance = Instantiate(MoreLine);
            moreLineInstance.transform.SetParent(this.transform.parent, false);
            // Sibling index plus one puts the expansion directly after this row in the parent's
            // child order.
            moreLineInstance.transform.SetSiblingIndex(this.transform.GetSiblingIndex() + 1);
            moreLineInstance.GetComponent<MorePresetLine>().UpdateMoreList(cardList, canCopy, missingCharacters, presetID);
        }
        else
        {
            // Also reached when MoreLine is unset; DestroyMoreLine then does nothing because no
            // instance exists.
            DestroyMoreLine();
        }
    }

    public void DestroyMoreLine()
    {
        if (moreLineInstance != null)
        {
            Destroy(moreLineInstance);
            moreLineInstance = null;
        }
    }

    public void FillLine(Preset preset)
    {
        nameText.SetText(preset.name);
        separator.SetText(Loc.I._("by"));
        creator.SetText(preset.player.Name);
        starCount.SetText(preset.starSum.ToString());
        powerCount.SetText(preset.powerSum.ToString());
        damagesCount.SetText(preset.damageSum.ToString());
        clanFieldUI.AddClans(preset.clans);
        clanFieldUI.DrawClans();
        scoreCount.SetText(preset.score.ToString());
        charsCount.SetText(preset.totalCharacters.ToString());
        // The lists are kept by reference and handed to the expansion row on click, so FillLine
        // must run before the first click.
        cardList = preset.characters;
        canCopy = preset.canCopy;

        if (canCopy)
        {
            CanCopy.sprite = CanCopyImg;
            CanCopy.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else
        {
            CanCopy.sprite = CantCopyImg;
            CanCopy.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        missingCharacters = preset.missingCharacters;
        presetID = preset.id;
    }
}
