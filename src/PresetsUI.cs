/*
 * Shows the rows of one PresetsList under this object, replacing any earlier rows, or an empty
 * message when given null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PresetsUI : MonoBehaviour
{
    public GameObject PresetLine;
    public ScrollRect scrollRect;
    public TextMeshProUGUI empty;
    
    private List<GameObject> presetsList;
    private bool isLoaded;

    void Awake()
    {
        presetsList = new List<GameObject>();
    }

    public void DisplayPresets(PresetsList presets)
    {
        DestroyPresets();
        // GetPresets returns null when the chosen slot holds no list.
        if (presets == null)
        {
            empty.gameObject.SetActive(true);
            empty.SetText(Loc.I._("No item to display"));
        }
        else
        {
            empty.gameObject.SetActive(false);

            if (!isLoaded)
            {
                foreach (Preset _preset in presets.presetList)
                {
                    AddPresetLine(_preset);
                }

                isLoaded = true;
            }

            // A normalized position of 1 scrolls the list back to its top.
            scrollRect.verticalNormalizedPosition = 1;
        }
    }

    public void AddPresetLine(Preset preset)
    {
        var presetLine = Instantiate(PresetLine);
        presetLine.transform.SetParent(this.transform, false);
        presetLine.GetComponent<PresetLineUI>().FillLine(preset);
        presetsList.Add(presetLine);
    }

    public void DestroyPresets()
    {
        // presetsList is null until Awake runs, which happens only once this object has been
        // active, yet ClosePanel can call this method earlier.
        if(presetsList != null)
        {
            foreach (GameObject _presetLine in presetsList)
            {
                // Expansion rows are siblings, not children, of each row, so they must be
                // destroyed separately.
                _presetLine.GetComponent<PresetLineUI>().DestroyMoreLine();
                Destroy(_presetLine);
            }
            presetsList.Clear();
            isLoaded = false;
        }
    }
}
