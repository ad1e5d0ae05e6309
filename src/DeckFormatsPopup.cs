/*
 * Shows the criteria of one deck format as a list of rows in an opening popup. SetDeckFormatItem
 * builds one row per criterion from a prefab under the content transform and hands each criterion
 * to the row's CriteriaUI. The row list is kept between calls so that the old rows can be
 * destroyed when another format is shown. Enabling the object plays the opening tween and sets the
 * camera blur, and OnEndOfExit deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeckFormatsPopup : MonoBehaviour
{
    public Transform criteriaContent;
    public GameObject criteriasItem;
    public EasyTween oppeningTween;

    /// <summary>
    /// Stays null until the first SetDeckFormatItem call creates it.
    /// </summary>
    private List<GameObject> _criteriaRows;

    private void OnEnable()
    {
        OpenOrClose();
    }

    public void OnEndOfExit ()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Previous rows are destroyed and dropped from the list before the new format's criteria are
    /// added.
    /// </summary>
    public void SetDeckFormatItem (DeckFormat deckFormat)
    {
        if(_criteriaRows != null) {
            foreach (GameObject row in _criteriaRows) {
                Destroy(row);
            }
            _criteriaRows.Clear();
        } else {
            _criteriaRows = new List<GameObject>();
        }

        foreach (Criteria criteria in deckFormat.GetAllCriterias()) {
            GameObject criteriaRow = Instantiate(criteriasItem);
            // Passing false keeps the prefab's local layout instead of its world position.
            criteriaRow.transform.SetParent(criteriaContent, false);
            CriteriaUI criteriaUI = criteriaRow.GetComponent<CriteriaUI>();
            if (criteriaUI != null) {
                criteriaUI.SetCriteria(criteria);
            }
            _criteriaRows.Add(criteriaRow);
        }
    }

    public void OpenOrClose ()
    {
        // Blur is requested when the tween does not report being opened and removed when it does;
        // the state is read before the animation call is made.
        CameraEffectMng.Instance.Blur(!oppeningTween.IsObjectOpened(), false, string.Empty);
        oppeningTween.OpenCloseObjectAnimation();
    }
}
