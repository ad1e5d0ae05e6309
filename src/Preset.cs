/*
 * Parses server data for public presets into models and copies one into the player's collection.
 * Preset reads its plain fields through SetProperties, and its SetSpecificProperty override turns
 * the nested player, clans, characters and missing-character entries into objects. Every key is
 * still passed on to the base handler. PresetCopy sends the collections.copyPublicPreset call. Its
 * success handler loads the reply into error, errorMsg and successMsg, then shows a popup with the
 * matching message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Preset : URModel
{
    public int id;
    public Player player;
    public string url;
    public string name;
    public string description;
    public string date_created;
    public bool is_fully_evolved;
    public int starSum;
    public int powerSum;
    public int damageSum;
    public int totalCharacters;
    public int score;
    public DeckFormat format;
    public List<Clan> clans;
    public List<InCollectionCard> characters;
    public bool canCopy;
    public List<long> missingCharacters;

    public Preset(Properties properties)
    {
        // The lists are created before SetProperties runs because SetSpecificProperty only appends
        // to them.
        clans = new List<Clan>();
        characters = new List<InCollectionCard>();
        missingCharacters = new List<long>();

        SetProperties(properties);
    }

    protected override bool SetSpecificProperty(string key, object value)
    {
        if (key.Equals("player"))
        {
            player = new Player(new Properties(value));
        }
        else if (key.Equals("clans"))
        {
            // value must be a List<object>: any other type makes the as cast yield null and the
            // loop throw.
            foreach (object item in (value as List<object>))
            {
                clans.Add(new Clan(new Properties(item)));
            }
        }
        else if (key.Equals("characters"))
        {
            foreach (object item in (value as List<object>))
            {
                InCollectionCard _card = new InCollectionCard(new Properties(item));
                characters.Add(_card);
            }
        }
        else if (key.Equals("missingCharacters"))
        {
            foreach(object item in (value as List<object>))
            {
                // Convert.ToInt64 accepts whichever boxed numeric type the parser produced, such
                // as int, long or double.
                missingCharacters.Add(Convert.ToInt64(item));
            }
        }

        return base.SetSpecificProperty(key, value);
    }
}

public class PresetCopy : URModel
{
    public bool error;
    public string errorMsg;
    public string successMsg;

    public PresetCopy(Properties properties)
    {
        SetProperties(properties);
    }

    /// <summary>
    /// The request is sent with a delay, and onSuccess is handed to the APIRequest constructor.
    /// </summary>
    public void CopyOk(string name, int presetID, bool setAsDeck = false, Action onSuccess = null)
    {
        APIRequest _request = new APIRequest(onSuccess);

        _request.AddApiCall(
            new APICall("collections.copyPublicPreset", new Dictionary<string, object> { { "publicPresetID", presetID }, { "presetName", name }, {"setAsDeck", setAsDeck } },
                CopySuccess,
                CopyFailed
            )
        );

        UrbanAPIClient.Instance.DoAPIRequestWithDelay(_request);
    }

    public void CopyFailed()
    {
        Debug.Log("API Call Error");
    }

    public void CopySuccess(Properties context, Items items)
    {
        SetProperties(context);

        // ShowPopup's first argument is the reverse of error, so it is true with the success
        // message and false with the error one.
        if (error)
            PopupMng.Instance.ShowPopup(!error, errorMsg);
        else
            PopupMng.Instance.ShowPopup(!error, successMsg);
    }
}
