/*
 * Holds the collection screen's filter state and drives its filter panels. Toggle handlers store
 * owned, missing, rarity and star choices and raise OnFiltersChange, and the getters turn that
 * state into a clan id, flags and arrays for the caller. A clan choice first refreshes the
 * collection for that clan through UrbanCollections; the clan is recorded and the change raised
 * only on success. Game-mode items are built from the collection's deck formats on enable and
 * whenever the current deck changes. Picking a game mode opens the deck format popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FiltersMng : MonoBehaviour {

    [Header("Filters category's list")]
    public GameObject clansFilters;
    public GameObject othersFilters;
    public GameObject gamemodeFilters;

    [Header("Filters Category Buttons")]
    public SpriteOnOff clansCtgBtnSprite;
    public SpriteOnOff othersCtfBtnSprite;
    public SpriteOnOff gamemodeBtnSprite;

    [Header("Clans")]
    public ToggleGroup clansTogglesGroup;
    public GameObject prefabClanFilterBtn;
    public Transform clansFilterContainer;

    [Header("Gamemode")]
    public DeckFormatsPopup deckFormatPopup;
    public Transform deckformatItemsContainer;
    public GameObject deckFormatItemPrefab;

    /// <summary>
    /// A value of -1 means no clan filter; Reset restores it.
    /// </summary>
    private int _clanIdSelected = -1;
    private Toggle _currentClanToggleOn;

    /// <summary>
    /// Keyed by format name so that reloads update existing items instead of adding new ones.
    /// </summary>
    private Dictionary<string, DeckFormatItem> _deckFormatItems = new Dictionary<string, DeckFormatItem>();

    public event Action OnFiltersChange;

    /// <summary>
    /// Owned starts on and missing off; every rarity and every star level starts selected.
    /// </summary>
    private bool _owned = true;
    private bool _missing = false;

    private bool _common = true;
    private bool _uncommon = true;
    private bool _rare = true;
    private bool _rebirth = true;
    private bool _collector = true;
    private bool _legendary = true;

    private bool _star1 = true;
    private bool _star2 = true;
    private bool _star3 = true;
    private bool _star4 = true;
    private bool _star5 = true;

    private void OnEnable() {
        UrbanCollections.UpdateCurrentDeckEvent += LoadGameModes;

        // Loaded at once as well, since the event only covers later changes.
        LoadGameModes();
    }

    private void OnDisable() {
        UrbanCollections.UpdateCurrentDeckEvent -= LoadGameModes;
    }

    public void Reset() {
        _clanIdSelected = -1;
        if (_currentClanToggleOn != null) {
            // Turning off the recorded toggle clears the clan shown as selected.
            _currentClanToggleOn.isOn = false;
        }
    }

    public void OnClansCtgBtnClicked() {
        // activeInHierarchy is read after SetActive, so the button sprite gets the opposite of the
        // panel's new state; a panel under an inactive parent reads as inactive either way.
        clansFilters.SetActive(!clansFilters.activeInHierarchy);
        clansCtgBtnSprite.SetValue(!clansFilters.activeInHierarchy);
    }

    public void OnOthersCtgBtnClicked() {
        othersFilters.SetActive(!othersFilters.activeInHierarchy);
        othersCtfBtnSprite.SetValue(!othersFilters.activeInHierarchy);
    }

    public void OnGameModeCtgBtnClicked() {
        gamemodeFilters.SetActive(!gamemodeFilters.activeInHierarchy);
        gamemodeBtnSprite.SetValue(!gamemodeFilters.activeInHierarchy);
    }

    public void LoadClansFilter() {
        List<Clan> clansList = UrbanClans.Instance.GetClans();

        foreach(Clan clan in clansList) {
            // The collection's owned and total counts are fed from each clan as its button is
            // built.
            UrbanCollections.Instance.AddOwnedCardCount(clan.TotalOwnedDistinct);
            UrbanCollections.Instance.AddTotalCardCount(clan.TotalCharacters);

            GameObject clanFilterItem = Instantiate(prefabClanFilterBtn);
            clanFilterItem.transform.SetParent(clansFilterContainer, false);
            ClanFilterBtn clanComponent = clanFilterItem.GetComponent<ClanFilterBtn>();

            // The clan named leader, in any letter case, is moved to the top of the container.
            if (clan.Name.ToLower() == "leader") {
                clanFilterItem.transform.SetAsFirstSibling();
            }

            if (clanComponent != null) {
                // The handler is subscribed before the button is set up with its clan and toggle
                // group.
                clanComponent.OnSelect += SelectClanAsFilter;
                clanComponent.SetClanFilter(clan, clansTogglesGroup);
            }
        }
    }

    private void LoadGameModes() {
        List<DeckFormat> deckFormatsList = UrbanCollections.Instance.GetDeckFormatsList();

        // A null list leaves existing items untouched.
        if (deckFormatsList != null) {
            foreach(DeckFormat deckFormat in deckFormatsList) {
                // A known name refreshes its item in place; a new name gets an item built from the
                // prefab.
                if (_deckFormatItems.ContainsKey(deckFormat.name)) {
                    _deckFormatItems[deckFormat.name].UpdateInfos(deckFormat);
                } else {
                    GameObject deckFormatItem = Instantiate(deckFormatItemPrefab);
                    DeckFormatItem deckFormatItemComponent = deckFormatItem.GetComponent<DeckFormatItem>();

                    if (deckFormatItemComponent != null) {
                        deckFormatItem.transform.SetParent(deckformatItemsContainer, false);
                        deckFormatItemComponent.SetDeckFormatItem(deckFormat, SelectGameMode);

                        _deckFormatItems.Add(deckFormat.name, deckFormatItemComponent);
                    }
                }
            }

        }
    }

    private void SelectClanAsFilter(Clan clan, Toggle toggle) {
        // Clan id and toggle are stored only in the success callback, so a failed refresh keeps
        // the previous filter and shows a network error.
        UrbanCollections.Instance.RefreshCollectionsAndPlayersDeck(clan.Id,
            () => {
                _clanIdSelected = clan.Id;
                _currentClanToggleOn = toggle;
                RaiseChangeEvent();
            },
            () => {
                UrbanGame.Instance.ShowNetworkError();
            });
    }

    private void SelectGameMode(DeckFormat format) {
        // The popup is filled before activation, so its OnEnable opening runs with the new rows in
        // place.
        deckFormatPopup.SetDeckFormatItem(format);
        deckFormatPopup.gameObject.SetActive(true);
    }

    public void OnOwnedToggle(bool value) {
        _owned = value;
        // Only switching owned on raises the change; turning it off just updates the flag, and
        // missing behaves the same way.
        if(_owned) {
            RaiseChangeEvent();
        }
    }

    public void OnMissingToggle(bool value) {
        _missing = value;
        if (_missing) {
            RaiseChangeEvent();
        }
    }

    /// <summary>
    /// The rarity and star toggles raise the change when switched either way.
    /// </summary>
    public void OnCommonToggle(bool value) {
        _common = value;
        RaiseChangeEvent();
    }

    public void OnUncommonToggle(bool value) {
        _uncommon = value;
        RaiseChangeEvent();
    }

    public void OnRareToggle(bool value) {
        _rare = value;
        RaiseChangeEvent();
    }

    public void OnCollectorToggle(bool value) {
        _collector = value;
        RaiseChangeEvent();
    }

    public void OnRebirthToggle(bool value) {
        _rebirth = value;
        RaiseChangeEvent();
    }

    public void OnLegendaryToggle(bool value) {
        _legendary = value;
        RaiseChangeEvent();
    }

    public void OnStar1Toggle(bool value) {
        _star1 = value;
        RaiseChangeEvent();
    }

    public void OnStar2Toggle(bool value) {
        _star2 = value;
        RaiseChangeEvent();
    }

    public void OnStar3Toggle(bool value) {
        _star3 = value;
        RaiseChangeEvent();
    }

    public void OnStar4Toggle(bool value) {
        _star4 = value;
        RaiseChangeEvent();
    }

    public void OnStar5Toggle(bool value) {
        _star5 = value;
        RaiseChangeEvent();
    }

    public int GetSelectedClan() {
        return _clanIdSelected;
    }

    public bool GetOwnedFilter() {
        return _owned;
    }

    public bool GetMissingFilter() {
        return _missing;
    }

    public string[] GetRarityFilters() {
        List<string> filters = new List<string>();

        // leader is always included whatever the rarity toggles say: with only common selected the
        // result is [leader, common].
        filters.Add("leader");

        if(_common) {
            filters.Add("common");
        }
        if (_uncommon) {
            filters.Add("uncommon");
        }
        if (_rare) {
            filters.Add("rare");
        }
        if (_rebirth) {
            filters.Add("rebirth");
        }
        if (_collector) {
            filters.Add("collector");
        }
        if (_legendary) {
            filters.Add("legendary");
        }

        return filters.ToArray();
    }

    public int[] GetStarsFilters() {
        List<int> filters = new List<int>();

        // Stars come out in ascending order: with 2 and 4 off the result is [1, 3, 5], and with
        // all off it is an empty array.
        if (_star1) {
            filters.Add(1);
        }
        if (_star2) {
            filters.Add(2);
        }
        if (_star3) {
            filters.Add(3);
        }
        if (_star4) {
            filters.Add(4);
        }
        if (_star5) {
            filters.Add(5);
        }

        return filters.ToArray();
    }

    private void RaiseChangeEvent() {
        // The null check skips raising the event when nobody listens.
        if (OnFiltersChange != null) {
            OnFiltersChange();
        }
    }

}
