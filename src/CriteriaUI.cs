/*
 * Fills one criterion row with its localized description and a toggle that is checked when the
 * criterion reports no error.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CriteriaUI : MonoBehaviour
{
    public Toggle toggle;
    public TextMeshProUGUI deckFormatDescriptionTxt;

    public void SetCriteria (Criteria criteria)
    {
        toggle.isOn = !criteria.error;
        deckFormatDescriptionTxt.text = criteria.localizedDescription;
    }
}
