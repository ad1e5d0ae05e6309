/*
 * Runs the room information panel, which has a rules tab and optional presets and rankings tabs.
 * OpenPanel reads the current room's battle rule id and asks RoomsInfoProperties to load the
 * rules. That singleton calls back DisplayRules, DisplayPresets, DisplayLadders, EnablePresets and
 * EnableLadders as data arrives or is found in its cache. Tab clicks go through the same load step
 * and highlight the chosen tab, while the Display methods switch the visible panel and fill it.
 * The presets and rankings tabs each have up to four sub-buttons that pick a list by slot 0 to 3,
 * and ClosePanel, also run on disable, clears every view, the cache and the optional buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RoomsInfo : MonoBehaviour
{
    public Button rulesButton;
    public Button presetsButton;
    public Button laddersButton;
    /// <summary>
    /// enabledButton and disabledButton mark the chosen tab; yellowBtn and greyBtn mark the chosen
    /// sub-button.
    /// </summary>
    public Sprite enabledButton;
    public Sprite disabledButton;
    public Sprite yellowBtn;
    public Sprite greyBtn;
    public GameObject panel;
    public GameObject rulesPanel;
    public GameObject presetsPanel;
    public GameObject laddersPanel;
    public RoomSelection roomSelection;
    public LadderUI ladderUI;
    public PresetsUI presetsUI;
    public RulesUI rulesUI;
    public Button firstLadderBtn;
    public Button secondLadderBtn;
    public Button thirdLadderBtn;
    public Button fourthLadderBtn;
    public Button firstPresetsBtn;
    public Button secondPresetsBtn;
    public Button thirdPresetsBtn;
    public Button fourthPresetsBtn;

    /// <summary>
    /// ButtonList names the three tabs; LadderButtonList and PresetsButtonList each name one of
    /// four sub-buttons, which the Display methods below map to slots 0 to 3.
    /// </summary>
    public enum ButtonList { RULES, PRESETS, LADDERS}
    public enum LadderButtonList { FIRST, SECOND, THIRD, FOURTH}
    public enum PresetsButtonList { FIRST, SECOND, THIRD, FOURTH }
    /// <summary>
    /// Battle rule id read in OpenPanel and reused by every later tab load and by DisplayRules.
    /// </summary>
    private long currentModeId;

    void OnDisable()
    {
        // Disabling the object by any route runs the full teardown, so a reopened panel starts
        // empty.
        ClosePanel();
    }

    public void OpenPanel()
    {
        // The id must be stored before LoadContent, because LoadContent can call DisplayRules at
        // once, and DisplayRules reads currentModeId.
        currentModeId = roomSelection.GetCurrentMode().CurrentRoom.GetBattleRule().GetId();
        // The panel is activated before loading, since the rules may be displayed synchronously
        // inside the same call.
        gameObject.SetActive(true);
        // The tab name "description" selects the rules content; "presets" and "rankings" select
        // the other two tabs.
        RoomsInfoProperties.instance.LoadContent(this, currentModeId, "description");
        rulesButton.GetComponentInChildren<TextMeshProUGUI>().SetText(Loc.I._("Rules and prizes"));
        HighlightButton(ButtonList.RULES);
    }

    public void ClosePanel()
    {
        // When reached from OnDisable the object is already inactive, so this call changes nothing
        // there.
        gameObject.SetActive(false);
        rulesUI.ClearRules();
        ladderUI.DestroyRanks();
        presetsUI.DestroyPresets();
        // Clearing the cache makes the next OpenPanel request every tab again.
        RoomsInfoProperties.instance.ClearInfos();

        //set panel elements that aren't all time visible
        presetsButton.gameObject.SetActive(false);
        laddersButton.gameObject.SetActive(false);
        firstLadderBtn.gameObject.SetActive(false);
        secondLadderBtn.gameObject.SetActive(false);
        thirdLadderBtn.gameObject.SetActive(false);
        fourthLadderBtn.gameObject.SetActive(false);
        firstPresetsBtn.gameObject.SetActive(false);
        secondPresetsBtn.gameObject.SetActive(false);
        thirdPresetsBtn.gameObject.SetActive(false);
        fourthPresetsBtn.gameObject.SetActive(false);

        // All three content panels start hidden; EnablePanel shows one once a Display method runs.
        rulesPanel.SetActive(false);
        presetsPanel.SetActive(false);
        laddersPanel.SetActive(false);
    }

    public void OnRulesClick()
    {
        // Goes through the cache, so only the first click per opening sends a request.
        RoomsInfoProperties.instance.LoadContent(this, currentModeId, "description");
        HighlightButton(ButtonList.RULES);
    }

    public void DisplayRules()
    {
        EnablePanel(ButtonList.RULES);
        // Unlike the other tabs, the rules view is handed the rule id rather than cached data.
        rulesUI.LoadRules(currentModeId);
    }

    public void OnPresetsClick()
    {
        RoomsInfoProperties.instance.LoadContent(this, currentModeId, "presets");
        // The highlight changes at once, while the panel switches only when DisplayPresets is
        // called back.
        HighlightButton(ButtonList.PRESETS);
    }

    public void DisplayPresets()
    {
        EnablePanel(ButtonList.PRESETS);
        // List 0 is shown before the selector buttons are set up, so a tab with a single list
        // shows it with no buttons.
        DisplayFirstPreset();
        string[] presetsNames = RoomsInfoProperties.instance.GetPresetsNames();

        // The first and second buttons appear together only when a second list exists. Example:
        // names {A, B, null, null} show two buttons, while {A, null, null, null} show none and
        // list A alone.
        if (presetsNames[1] != null)
        {
            firstPresetsBtn.gameObject.SetActive(true);
            firstPresetsBtn.GetComponentInChildren<TextMeshProUGUI>().SetText(presetsNames[0]);
            secondPresetsBtn.gameObject.SetActive(true);
            secondPresetsBtn.GetComponentInChildren<TextMeshProUGUI>().SetText(presetsNames[1]);
        }
        // Slots are filled in order, so a third name implies the first two buttons are already
        // shown.
        if (presetsNames[2] != null)
        {
            thirdPresetsBtn.gameObject.SetActive(true);
            thirdPresetsBtn.GetComponentInChildren<TextMeshProUGUI>().SetText(presetsNames[2]);
        }
        if (presetsNames[3] != null)
        {
            fourthPresetsBtn.gameObject.SetActive(true);
            fourthPresetsBtn.GetComponentInChildren<TextMeshProUGUI>().SetText(presetsNames[3]);
        }
    }

    public void OnLaddersClick()
    {
        RoomsInfoProperties.instance.LoadContent(this, currentModeId, "rankings");
        HighlightButton(ButtonList.LADDERS);
    }

    public void DisplayLadders()
    {
        EnablePanel(ButtonList.LADDERS);
        DisplayFirstLadder();
        string[] rankingNames = RoomsInfoProperties.instance.GetRankingNames();

        // Same rule as for presets: a single ranking is displayed without selector buttons.
        if (rankingNames[1] != null)
        {
            firstLadderBtn.gameObject.SetActive(true);
            firstLadderBtn.GetComponentInChildren<TextMeshProUGUI>().SetText(rankingNames[0]);
            secondLadderBtn.gameObject.SetActive(true);
            secondLadderBtn.GetComponentInChildren<TextMeshProUGUI>().SetText(rankingNames[1]);
        }
        if (rankingNames[2] != null)
        {
            thirdLadderBtn.gameObject.SetActive(true);
            thirdLadderBtn.GetComponentInChildren<TextMeshProUGUI>().SetText(rankingNames[2]);
        }
        if(rankingNames[3] != null)
        {
            fourthLadderBtn.gameObject.SetActive(true);
            fourthLadderBtn.GetComponentInChildren<TextMeshProUGUI>().SetText(rankingNames[3]);
        }
    }

    public void EnableLadders()
    {
        laddersButton.gameObject.SetActive(true);
        // Called from SetSpecificProperty when the server's contents flag for rankings is true;
        // the button stays hidden otherwise.
        laddersButton.GetComponentInChildren<TextMeshProUGUI>().SetText(Loc.I._("Rankings"));
    }

    public void EnablePresets()
    {
        presetsButton.gameObject.SetActive(true);
        // Same pattern for the presets flag.
        presetsButton.GetComponentInChildren<TextMeshProUGUI>().SetText(Loc.I._("list of Presets"));
    }

    public void EnablePanel(ButtonList btn)
    {
        // Exactly one of the three panels is left active; a value outside the enum changes
        // nothing.
        switch (btn)
        {
            case ButtonList.RULES:
                rulesPanel.SetActive(true);
                presetsPanel.SetActive(false);
                laddersPanel.SetActive(false);
                break;
            case ButtonList.PRESETS:
                rulesPanel.SetActive(false);
                presetsPanel.SetActive(true);
                laddersPanel.SetActive(false);
                break;
            case ButtonList.LADDERS:
                rulesPanel.SetActive(false);
                presetsPanel.SetActive(false);
                laddersPanel.SetActive(true);
                break;
        }
    }

    public void HighlightButton(ButtonList btn)
    {
        // Only sprites change here; the panels are switched separately by EnablePanel once content
        // is ready.
        switch (btn)
        {
            case ButtonList.RULES:
                rulesButton.GetComponent<Image>().sprite = enabledButton;
                presetsButton.GetComponent<Image>().sprite = disabledButton;
                laddersButton.GetComponent<Image>().sprite = disabledButton;
                break;
            case ButtonList.PRESETS:
                rulesButton.GetComponent<Image>().sprite = disabledButton;
                presetsButton.GetComponent<Image>().sprite = enabledButton;
                laddersButton.GetComponent<Image>().sprite = disabledButton;
                break;
            case ButtonList.LADDERS:
                rulesButton.GetComponent<Image>().sprite = disabledButton;
                presetsButton.GetComponent<Image>().sprite = disabledButton;
                laddersButton.GetComponent<Image>().sprite = enabledButton;
                break;
        }
    }

    public void HighlightLadderButton(LadderButtonList btn)
    {
        // The selected sub-button turns yellow and the other three grey, including any that are
        // hidden.
        switch (btn)
        {
            case LadderButtonList.FIRST:
                firstLadderBtn.GetComponent<Image>().sprite = yellowBtn;
                secondLadderBtn.GetComponent<Image>().sprite = greyBtn;
                thirdLadderBtn.GetComponent<Image>().sprite = greyBtn;
                fourthLadderBtn.GetComponent<Image>().sprite = greyBtn;
                break;
            case LadderButtonList.SECOND:
                firstLadderBtn.GetComponent<Image>().sprite = greyBtn;
                secondLadderBtn.GetComponent<Image>().sprite = yellowBtn;
                thirdLadderBtn.GetComponent<Image>().sprite = greyBtn;
                fourthLadderBtn.GetComponent<Image>().sprite = greyBtn;
                break;
            case LadderButtonList.THIRD:
                firstLadderBtn.GetComponent<Image>().sprite = greyBtn;
                secondLadderBtn.GetComponent<Image>().sprite = greyBtn;
                thirdLadderBtn.GetComponent<Image>().sprite = yellowBtn;
                fourthLadderBtn.GetComponent<Image>().sprite = greyBtn;
                break;
            case LadderButtonList.FOURTH:
                firstLadderBtn.GetComponent<Image>().sprite = greyBtn;
                secondLadderBtn.GetComponent<Image>().sprite = greyBtn;
                thirdLadderBtn.GetComponent<Image>().sprite = greyBtn;
                fourthLadderBtn.GetComponent<Image>().sprite = yellowBtn;
                break;
        }
    }

    public void HighlightPresetsButton(PresetsButtonList btn)
    {
        // Mirrors HighlightLadderButton for the preset sub-buttons.
        switch (btn)
        {
            case PresetsButtonList.FIRST:
                firstPresetsBtn.GetComponent<Image>().sprite = yellowBtn;
                secondPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                thirdPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                fourthPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                break;
            case PresetsButtonList.SECOND:
                firstPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                secondPresetsBtn.GetComponent<Image>().sprite = yellowBtn;
                thirdPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                fourthPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                break;
            case PresetsButtonList.THIRD:
                firstPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                secondPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                thirdPresetsBtn.GetComponent<Image>().sprite = yellowBtn;
                fourthPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                break;
            case PresetsButtonList.FOURTH:
                firstPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                secondPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                thirdPresetsBtn.GetComponent<Image>().sprite = greyBtn;
                fourthPresetsBtn.GetComponent<Image>().sprite = yellowBtn;
                break;
        }
    }

    public void DisplayFirstLadder()
    {
        HighlightLadderButton(LadderButtonList.FIRST);
        // GetRanking(0) returns null when no ranking is stored.
        ladderUI.DisplayLadder(RoomsInfoProperties.instance.GetRanking(0));
    }

    public void DisplaySecondLadder()
    {
        HighlightLadderButton(LadderButtonList.SECOND);
        // Each ladder method pairs one LadderButtonList value with the matching slot index.
        ladderUI.DisplayLadder(RoomsInfoProperties.instance.GetRanking(1));
    }

    public void DisplayThirdLadder()
    {
        HighlightLadderButton(LadderButtonList.THIRD);
        ladderUI.DisplayLadder(RoomsInfoProperties.instance.GetRanking(2));
    }

    public void DisplayFourthLadder()
    {
        HighlightLadderButton(LadderButtonList.FOURTH);
        ladderUI.DisplayLadder(RoomsInfoProperties.instance.GetRanking(3));
    }

    public void DisplayFirstPreset()
    {
        HighlightPresetsButton(PresetsButtonList.FIRST);
        // A null result, from an empty slot or no stored lists, makes PresetsUI show its empty
        // message.
        presetsUI.DisplayPresets(RoomsInfoProperties.instance.GetPresets(0));
    }

    public void DisplaySecondPreset()
    {
        HighlightPresetsButton(PresetsButtonList.SECOND);
        presetsUI.DisplayPresets(RoomsInfoProperties.instance.GetPresets(1));
    }

    public void DisplayThirdPreset()
    {
        HighlightPresetsButton(PresetsButtonList.THIRD);
        presetsUI.DisplayPresets(RoomsInfoProperties.instance.GetPresets(2));
    }

    public void DisplayFourthPreset()
    {
        HighlightPresetsButton(PresetsButtonList.FOURTH);
        // Slot 3 matches the fourth button, which is shown only when a fourth name exists.
        presetsUI.DisplayPresets(RoomsInfoProperties.instance.GetPresets(3));
    }

}
