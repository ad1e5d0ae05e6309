/*
 * Four-tab menu of the shop. Each toggle's handler opens the sub-view whose GameObject name
 * matches that tab's constant, and every enable returns to the packs tab. The Go methods with
 * forceToggle set also switch the toggle group to their tab, for navigation started from code,
 * such as the credits store's back-to-shop popup.
 */
using UnityEngine.UI;

public class SubMenuShop : SubMenuView
{
    /// <summary>
    /// These names must equal the sub-views' GameObject names; a name with no match shows nothing.
    /// </summary>
    public static string PACKS_SVIEW = "PacksView";
    public static string CLINTZ_SVIEW = "ClintzView";
    public static string CREDITS_SVIEW = "CreditsView";
    public static string TOKENZ_SVIEW = "TokenzView";

    public ToggleGroup toggleGroup;
    public Toggle packsBtnToggle;
    public Toggle clintzBtnToggle;
    public Toggle creditsBtnToggle;
    public Toggle tokenzBtnToggle;

    void OnEnable()
    {
        GoPacks(true);
    }

    /// <summary>
    /// Handlers ignore the false call sent when a toggle is turned off, so only the newly selected
    /// tab opens a view.
    /// </summary>
    public void OnPacks(bool selected)
    {
        if (selected)
            GoPacks();
    }

    public void OnClintz(bool selected)
    {
        if (selected)
            GoClintz();
    }

    public void OnCredits(bool selected)
    {
        if (selected)
            GoCredits();
    }

    public void OnTokenz(bool selected)
    {
        if(selected)
            GoTokenz();
    }

    public void GoPacks(bool forceToggle = false)
    {
        // Without forceToggle, or with the toggle already on, the toggles are left as they are.
        if (!packsBtnToggle.isOn && forceToggle)
        {
            toggleGroup.SetAllTogglesOff();
            packsBtnToggle.isOn = true;
        }
        
        ShowView(PACKS_SVIEW);
    }

    public void GoClintz(bool forceToggle = false)
    {
        if (!clintzBtnToggle.isOn && forceToggle)
        {
            toggleGroup.SetAllTogglesOff();
            clintzBtnToggle.isOn = true;
        }

        ShowView(CLINTZ_SVIEW);
    }

    public void GoCredits(bool forceToggle = false)
    {
        if (!creditsBtnToggle.isOn && forceToggle)
        {
            toggleGroup.SetAllTogglesOff();
            creditsBtnToggle.isOn = true;
        }

        ShowView(CREDITS_SVIEW);
    }

    public void GoTokenz(bool forceToggle = false)
    {
        if (!tokenzBtnToggle.isOn && forceToggle)
        {
            toggleGroup.SetAllTogglesOff();
            tokenzBtnToggle.isOn = true;
        }

        ShowView(TOKENZ_SVIEW);
    }
}
