/*
 * Lazily created singleton that fetches and caches a battle rule's room information and drives the
 * RoomsInfo panel with it. LoadContent either shows the rules at once, sends a
 * battles.getBattleRuleDescription request for a tab not yet requested, or redisplays the cached
 * tab. The reply passes through SetProperties into SetSpecificProperty. That method stores rules,
 * rankings and preset lists, fills the four-slot name arrays, and calls back into the RoomsInfo
 * given to LoadContent. The cache is not keyed by rule id, so ClearInfos must run before another
 * rule's data is loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomsInfoProperties : URModel
{
    static RoomsInfoProperties _instance;

    private RoomsInfo roomsInfo;
    private List<Ladder> rankings;
    private string[] rankingNames;
    private List<PresetsList> presetsList;
    private string[] presetsNames;
    private Rules rules;
    private List<string> loadedContent;
    private string tabName;

    public static RoomsInfoProperties instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RoomsInfoProperties();
            }

            return _instance;
        }
    }

    public RoomsInfoProperties()
    {
        rankings = new List<Ladder>();
        rankingNames = new string[4];
        presetsList = new List<PresetsList>();
        presetsNames = new string[4];
        loadedContent = new List<string>();
    }

    public void LoadContent(RoomsInfo infos, long modeId, string tab)
    {
        roomsInfo = infos;
        tabName = tab;

        // These two rule ids skip the request and show the rules tab directly, whichever tab was
        // asked for.
        if(modeId == 2 || modeId == 18)
        {
            roomsInfo.DisplayRules();
        }
        else if (!loadedContent.Contains(tab))
        {
            APIRequest _request = new APIRequest();

            _request.AddApiCall(
            new APICall(
                 "battles.getBattleRuleDescription",
                 new Dictionary<string, object>
                 {
                     {"battleRuleID", modeId},
                     {"content", tabName }
                 }
                 , OnReceivedInfosSuccess,
                 OnReceivedInfosFailed
                 )
            );

            UrbanAPIClient.Instance.DoAPIRequestWithDelay(_request);
            // The tab is recorded when the request is sent, not when it answers. A repeat click
            // before the reply therefore takes the cached branch and shows whatever is already
            // stored.
            loadedContent.Add(tab);
        }
        else
        {
            if (tabName.Equals("description"))
            {
                roomsInfo.DisplayRules();
            }
            else if (tabName.Equals("presets"))
            {
                roomsInfo.DisplayPresets();
            }
            else if (tabName.Equals("rankings"))
            {
                roomsInfo.DisplayLadders();
            }
        }
    }

    public void OnReceivedInfosSuccess(Properties context, Items items)
    {
        // tabName is the tab of the latest LoadContent call. When the reply lacks that tab's key,
        // the tab is shown here with whatever is stored, since SetSpecificProperty will not reach
        // its display call.
        if(tabName.Equals("rankings") && !context.Exist("rankings"))
        {
            roomsInfo.DisplayLadders();
        }
        else if (tabName.Equals("presets") && !context.Exist("presets"))
        {
            roomsInfo.DisplayPresets();
        }

        SetProperties(context);
    }

    public void OnReceivedInfosFailed()
    {
        Debug.Log("API Call Error");
    }

    protected override bool SetSpecificProperty(string key, object value)
    {
        if (key.Equals("rulesData"))
        {
            rules = new Rules(new Properties(value));
            roomsInfo.DisplayRules();
        }
        else if (key.Equals("contents"))
        {
            foreach (KeyValuePair<string, object> item in (value as Dictionary<string, object>))
            {
                if (item.Key.Equals("rankings"))
                {

                    // Each flag reveals its tab button only when true; otherwise the button stays
                    // as ClosePanel left it, hidden.
                    if (Convert.ToBoolean(item.Value))
                    {
                        roomsInfo.EnableLadders();
                    }
                }
                else if (item.Key.Equals("presets"))
                {
                    if (Convert.ToBoolean(item.Value))
                    {
                        roomsInfo.EnablePresets();
                    }
                }
            }
        }
        else if (key.Equals("rankings"))
        {
            int i = 0;
            foreach (object item in (value as List<object>))
            {
                // The name is read from one parsed copy while a second copy of the same item is
                // stored, so the names match and GetRanking finds the stored one.
                Ladder _ranking = new Ladder(new Properties(item));
                rankings.Add(new Ladder(new Properties(item)));
                // There are four slots, so a fifth ranking makes this index throw
                // IndexOutOfRangeException.
                rankingNames[i] = _ranking.name;
                i++;
            }

            roomsInfo.DisplayLadders();
        }
        else if (key.Equals("presets"))
        {
            int i = 0;

            // The presets value may be a dictionary, whose keys are ignored and whose values are
            // parsed, or a plain list.
            if(!(value is List<object>))//if not a List 
            {
                foreach (KeyValuePair<string, object> item in (value as Dictionary<string, object>))
                {
                    PresetsList _presetsList = new PresetsList(new Properties(item.Value));
                    presetsList.Add(_presetsList);
                    presetsNames[i] = _presetsList.name;
                    i++;
                }
            } else
            {
                foreach (object item in (value as List<object>))
                {
                    PresetsList _presetsList = new PresetsList(new Properties(item));
                    presetsList.Add(_presetsList);
                    presetsNames[i] = _presetsList.name;
                    i++;
                }
            }

            roomsInfo.DisplayPresets();
        }
        return base.SetSpecificProperty(key, value);
    }

    public Ladder GetRanking(int index)
    {
        foreach (Ladder _ranking in rankings)
        {
            // Returns the first ranking whose name matches the slot, so duplicate names resolve to
            // the earliest; an empty slot matches nothing and gives null.
            if (_ranking.name.Equals(rankingNames[index]))
            {
                return _ranking;
            }
        }

        return null;
    }

    public string[] GetRankingNames()
    {
        return rankingNames;
    }

    public long RankLineCount(int index)
    {
        // The index must name a filled slot, since a null ranking here is dereferenced.
        return GetRanking(index).ranking.Count;
    }

    public PresetsList GetPresets(int index)
    {
        foreach (PresetsList _presets in presetsList)
        {
            if (_presets.name.Equals(presetsNames[index]))
            {
                return _presets;
            }
        }

        return null;
    }

    public string[] GetPresetsNames()
    {
        return presetsNames;
    }

    public long PresetsLineCount(int index)
    {
        // Same precondition as RankLineCount: the slot must hold a stored list's name.
        return GetPresets(index).presetList.Count;
    }

    public Rules GetRules()
    {
        return rules;
    }

    public RoomsInfo GetRoomsInfo()
    {
        return roomsInfo;
    }

    /// <summary>
    /// New name arrays are created rather than cleared, because callers keep the old arrays from
    /// GetRankingNames and GetPresetsNames.
    /// </summary>
    public void ClearInfos()
    {
        rankings.Clear();
        presetsList.Clear();
        loadedContent.Clear();

        rankingNames = new string[4];
        presetsNames = new string[4];
    }

}
