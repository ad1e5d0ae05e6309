/*
 * Fills the Clintz section of the shop with one card per Clintz pack from UrbanShopPacks, picking
 * a small, medium or big prefab by the pack's Clintz amount. Cards are created only while none are
 * displayed, so the catalog must be loaded before the first call that finds packs. An empty
 * catalog leaves the list empty, and a later call tries again.
 */
using MyUtil;
using System.Collections.Generic;
using UnityEngine;

public class ClintzView : View
{
    public RectTransform contentPanel;

    [Space(10)]
    public GameObject prefabBigClintzPack;
    public GameObject prefabMediumClintzPack;
    public GameObject prefabSmallClintzPack;

    private List<GameObject> _displayedPacks;

    public override void Load()
    {
        base.Load();

        DecreaseElementLoading();
    }

    public void UpdateClintzView()
    {
        // Packs are built once; later calls do nothing while the list holds packs.
        if (_displayedPacks != null && _displayedPacks.Count > 0)
            return;

        _displayedPacks = new List<GameObject>();

        List<ClintzPack> packs = UrbanShopPacks.Instance.GetClintzPacks();
        foreach (var pack in packs)
        {
            GameObject goPack = null;
            int nbClintz = pack.GetNbClintz();

            // The thresholds are inclusive: 7999 gives the small prefab, 8000 to 14999 the medium
            // one, and 15000 or more the big one.
            if (nbClintz <= 7999)
            {
                goPack = Instantiate(prefabSmallClintzPack);
            }
            else if (nbClintz <= 14999)
            {
                goPack = Instantiate(prefabMediumClintzPack);
            }
            else
            {
                goPack = Instantiate(prefabBigClintzPack);
            }

            goPack.transform.SetParent(contentPanel, false);
            _displayedPacks.Add(goPack);

            // Each new card moves to the top, so the last pack in the catalog is shown first.
            goPack.transform.SetAsFirstSibling();

            // Set card pack UI
            ClintzPackUI clintzUi = goPack.GetComponent<ClintzPackUI>();
            if (clintzUi != null)
            {
                clintzUi.SetPack(pack);
            }
        }
    }
}
