/*
 * Shows the local player's profile and lets them edit their nickname and bio. Each enable requests
 * the profile from the API, and UpdatePlayerInfo then fills performances, rankings, collection,
 * picture, name, level, bio and guild from the response. Editing swaps a label for an input field.
 * Ending an edit sends the new value only when it changed; on success or no change, the label, the
 * local Player and, for the name, the top bar are updated from the field text.
 */
using MyUtil;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileSubViews : View
{
    /// <summary>
    /// Set to the local player on enable so the request carries its ID, then replaced by the player
    /// built from the response. The edit methods read Name and Bio from it.
    /// </summary>
    private Player _targetPlayer;

    /// <summary>
    /// Stands for an empty bio in both directions: it is shown when Bio is empty and saved as an
    /// empty string when left in the field.
    /// </summary>
    private const string NO_BIO_TEXT = "[No description]";

    [Header("Top Band")]
    [Header("Profil Info")]
    public Image profilPicture;
    public TextMeshProUGUI pseudoTxt;
    public TextMeshProUGUI gradeTxt;
    public TextMeshProUGUI levelTxt;
    public TextMeshProUGUI bioText;
    public XPBar xpBar;

    [Header("Guild Info")]
    public GameObject guildBand;
    public TextMeshProUGUI guildName;

    [Header("Input Field")]
    public TMP_InputField pseudoInputField;
    public Button confirmChangePseudoButton;
    public TMP_InputField bioInputField;
    public Button confirmChangeBioButton;

    [Header("Bottom Band")]
    [Header("Performances")]
    public TextMeshProUGUI battlePointsTxt;
    public TextMeshProUGUI victoriesTxt;
    public TextMeshProUGUI missionsPointsTxt;
    public TextMeshProUGUI missionsDoneTxt;

    [Header("Daily Rankings")]
    public RectTransform gameModesContent;
    public GameObject gameModePrefab;

    [Header("Collection")]
    public TextMeshProUGUI collectionCompletion;
    public TextMeshProUGUI collectionPercentageTxt;

    public override void Load()
    {
        // Only counts this view's loading element down; profile data is loaded on each enable
        // instead.
        DecreaseElementLoading();
    }

    void OnEnable()
    {
        _targetPlayer = UrbanPlayers.Instance.Player;
        APIRequest request = new APIRequest();
        request.AddApiCall(new APICall("players.getPlayerProfile", new Dictionary<string, object> { { "playerID", _targetPlayer.Id}}, UpdatePlayerInfo));
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);
    }

    public void UpdatePlayerInfo(Properties context, Items items)
    {
        // The returned player is the one used below for the picture, name, level, bio and guild.
        _targetPlayer = UrbanPlayers.Instance.AddPlayerByProperties(context.GetProperties("player"));

        Properties playerProfile = context.GetProperties("playerProfile");
        Properties playerMissions = playerProfile.GetProperties("missions");

        // Update performances
        battlePointsTxt.text = playerProfile.Get<string>("battlePoints");
        victoriesTxt.text = playerProfile.Get<string>("fights");
        missionsDoneTxt.text = playerMissions.Get<string>("completion");
        missionsPointsTxt.text = playerMissions.Get<string>("points");

        // Game modes
        Properties rankings = playerProfile.GetProperties("rankings");
        // The previous profile's rankings are removed; a profile with no rankings leaves the list
        // empty.
        foreach (Transform gameModeItem in gameModesContent)
            Destroy(gameModeItem.gameObject);
        // Destroy takes effect at the end of the frame, so the old items are still children while
        // the new ones are added.
        if (rankings.properties != null)
        {
            // Items follow the dictionary's key order. "general" adds two items, international
            // then national, from its "overall" entry; "elo" adds its value as text; "survivor"
            // and any other key add none.
            foreach (KeyValuePair<string, object> item in rankings.properties)
            {
                Properties rankingProperties = rankings.GetProperties(item.Key);
                switch (item.Key)
                {
                    case "general":
                            rankingProperties = rankingProperties.GetProperties("overall");
                            InstantiateGameModeItem(rankingProperties.Get<string>("international"));
                            InstantiateGameModeItem(rankingProperties.Get<string>("national"));
                        break;
                    case "survivor":
                        break;
                    case "elo":
                            // The raw value is used as the text, so it has to be a string; the
                            // cast throws otherwise.
                            InstantiateGameModeItem((string)item.Value);
                        break;
                }
            }
        }

        // Collection Update
        collectionCompletion.text = playerProfile.Get<string>("collectionCompletion");
        collectionPercentageTxt.text = playerProfile.Get<string>("collectionCompletionPercentage");

        // Update profile picture
        _targetPlayer.playerPictUI.FillImage(profilPicture);

        // Update profil infos
        pseudoTxt.text = InteractibleTextFormatter.FormatInteractibleText(_targetPlayer.Name, "blue");

        gradeTxt.text = _targetPlayer.Grade;
        levelTxt.text = _targetPlayer.Level.ToString();
        xpBar.SetValue(_targetPlayer.CurrentLevelPoints, _targetPlayer.NextLevelPoints);

        // An empty bio shows the placeholder, which is also formatted as interactive text.
        string bit = _targetPlayer.Bio.Length > 0 ? _targetPlayer.Bio : NO_BIO_TEXT;
        bioText.text = InteractibleTextFormatter.FormatInteractibleText(bit, "blue");

        Guild guild = _targetPlayer.GetGuild();

        if (guild != null)
        {
            guildBand.SetActive(true);
            guildName.text = guild.GetName();
        }
        else
        {
            guildBand.SetActive(false);
        }
    }

    public void OnEditProfilPicture()
    {
        Debug.Log("Edit profile picture");
    }

    public void OnEndEditProfilPicture()
    {
    }

    /// <summary>
    /// A null context is ignored. Only a response flagged with error shows its message, and Exist
    /// is checked first, so a response without the key counts as success.
    /// </summary>
    public void OnSuccessEditProfilPicture(Properties context, Items items)
    {
        if (context == null)
            return;
        
        if (context.Exist("error") && context.Get<bool>("error"))
            PopupMng.Instance.ShowPopup(false, context.Get<string>("errorMsg"), null, null, Loc.I._("Ok"));
    }

    /// <summary>
    /// Works as a toggle: a second press while the field is shown ends the edit instead.
    /// </summary>
    public void OnEditPseudo()
    {
        if (pseudoInputField.gameObject.activeInHierarchy)
        {
            OnEndEditPseudo();
            return;
        }

        // The label and the field are both reset to the stored name, so OnEndEditPseudo can detect
        // a change by comparing the field with the label.
        pseudoInputField.text = pseudoTxt.text = _targetPlayer.Name;
        pseudoTxt.gameObject.SetActive(false);
        pseudoInputField.gameObject.SetActive(true);
        confirmChangePseudoButton.gameObject.SetActive(true);
    }

    public void OnEndEditPseudo()
    {
        string currentPseudo = pseudoInputField.text;
        confirmChangePseudoButton.gameObject.SetActive(false);

        // An unchanged name sends no request and only restores the label.
        if (pseudoTxt.text != currentPseudo)
        {
            APIRequest request = new APIRequest();
            request.AddApiCall(new APICall("players.setNickname", new Dictionary<string, object> {{"nickname", currentPseudo}}, ChangePseudoSuccess));
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);
        }
        else
        {
            UpdatePseudo();
        }
    }

    /// <summary>
    /// On error, the field stays shown and neither the name nor the label changes.
    /// </summary>
    public void ChangePseudoSuccess(Properties context, Items items)
    {
        if (context.Exist("error") && context.Get<bool>("error"))
            PopupMng.Instance.ShowPopup(false, context.Get<string>("errorMsg"), null, null, Loc.I._("Ok"));
        else
            UpdatePseudo();
    }

    private void UpdatePseudo()
    {
        pseudoTxt.gameObject.SetActive(true);
        pseudoInputField.gameObject.SetActive(false);

        // The local model and the top bar take the field text, not a value from the response.
        UrbanPlayers.Instance.Player.Name = pseudoInputField.text;

        pseudoTxt.text = TopMenuBar.Instance.pseudoTxt.text = pseudoInputField.text;
    }

    /// <summary>
    /// Unlike the nickname, this does not toggle; the field opens with the bio or, if it is empty,
    /// the placeholder.
    /// </summary>
    public void OnEditBio()
    {
        bioInputField.text = _targetPlayer.Bio.Length > 0 ? _targetPlayer.Bio : NO_BIO_TEXT;

        bioText.gameObject.SetActive(false);
        bioInputField.gameObject.SetActive(true);
        confirmChangeBioButton.gameObject.SetActive(true);
    }

    public void OnEndEditBio()
    {
        string currentBio;

        confirmChangeBioButton.gameObject.SetActive(false);

        // Example: a field left at the placeholder gives an empty bio, which matches an empty
        // stored Bio, so no request is sent.
        if (bioInputField.text != NO_BIO_TEXT)
            currentBio = bioInputField.text;
        else
            currentBio = string.Empty;

        if (currentBio != UrbanPlayers.Instance.Player.Bio)
        {
            APIRequest request = new APIRequest();
            request.AddApiCall(new APICall("players.setBio", new Dictionary<string, object> {{"bio", currentBio}}, ChangeBioSuccess));
            request.SetMuted(true);
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);
        }
        else
        {
            UpdateBio();
        }
    }

    public void ChangeBioSuccess(Properties context, Items items)
    {
        if (context.Exist("error") && context.Get<bool>("error"))
            PopupMng.Instance.ShowPopup(false, context.Get<string>("errorMsg"), null, null, Loc.I._("Ok"));
        else
            UpdateBio();
    }

    /// <summary>
    /// The prefab root must carry a TextMeshProUGUI, which receives the ranking text.
    /// </summary>
    private void InstantiateGameModeItem(string text)
    {
        GameObject gameMode = Instantiate(gameModePrefab);

        gameMode.transform.SetParent(gameModesContent, false);

        TextMeshProUGUI txt = gameMode.GetComponent<TextMeshProUGUI>();
        txt.text = text;
    }

    /// <summary>
    /// Runs both for an unchanged bio and after the server accepts a new one.
    /// </summary>
    private void UpdateBio()
    {
        bioText.gameObject.SetActive(true);
        bioInputField.gameObject.SetActive(false);

        Player player = UrbanPlayers.Instance.Player;
        // The raw input is shown; the placeholder is kept as an empty bio.
        string bio = bioInputField.text;

        bioText.text = bio;

        player.Bio = bio != NO_BIO_TEXT ? bio : string.Empty;
    }
}
