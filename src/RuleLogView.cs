/*
 * Shows a text summary for a room's battle rule: the player's standing under that rule, followed
 * by recent battle history. When the rule differs from the last one loaded, RequestInfos fetches
 * both in one API request. The two call handlers store the history and the rule infos, and the
 * request callback InfosReceived records the rule and calls InfosReady. InfosReady builds the text
 * with GetStandardLogs and sets whether the more-info button is usable. For the same rule, the
 * cached data are shown again without a request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text;

public class RuleLogView : MonoBehaviour {
    public TextMeshProUGUI logTxt;
    public Button moreInfoButton;
    private BattleRule _currentBattleRule;
    /// <summary>
    /// Rule whose data are cached; set only when a request completes, and reset by Clear.
    /// </summary>
    private BattleRule _lastBattleRule;
    private object _infos = null;
    private Properties _infosProp = null;
    private bool _hasInfos = false;
    private Items _logs = null;
    /// <summary>
    /// True from sending a request until InfosReceived; InfosReady does nothing in the meantime.
    /// </summary>
    private bool _infoBeingRequested = false;

    public void RequestInfos(Room room) {

        _currentBattleRule = room.GetBattleRule() ;
        if (_currentBattleRule == null) return;
        // Compares rule ids, so a different rule object with the same id reuses the cache.
        if (_lastBattleRule == null || _lastBattleRule.GetId() != _currentBattleRule.GetId()) {
            Clear();
            // Clearing first means a history handler that returns on error leaves _logs null
            // rather than holding the previous rule's logs.
            _infoBeingRequested = true;
            var request = new APIRequest(InfosReceived, null);
            request.SetMuted(true);
            // First page of 25 battles, filtered to this rule.
            request.AddApiCall(new APICall(
                "players.getBattleHistoryPage",
                new Dictionary<string, object>() {
                    { "page", 0 },
                    { "nbPerPage", 25 },
                    { "battleRuleID", _currentBattleRule.GetId() }
                },
                ReceivedBattleHistory
                )
            );

            request.AddApiCall(new APICall(
                "players.getBattleRuleInfos",
                new Dictionary<string, object>() {
                    { "battleRuleID", _currentBattleRule.GetId() }
                },
                ReceivedBattleRuleInfos
                )
            );

            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);
        } else {
            InfosReady();
        }
    }

    void ReceivedBattleHistory(Properties context, Items items) {
        // On an error flag the history stays null, and only the infos can be shown.
        if (context.Exist("error") && context.Get<bool>("error")) {
            Debug.Log("Error while receiving logs from history battle for rule : " + _currentBattleRule.GetName());
            return;
        }
        _logs = items;
    }

    void ReceivedBattleRuleInfos(Properties context, Items items) {
        // The raw value is kept for the tourney list. The Properties form may throw, and then
        // _infosProp stays null, as set by Clear.
        _infos = context["infos"];
        try {
            _infosProp = context.GetProperties("infos");
        } catch (System.Exception) {
        }
    }

    public void InfosReceived() {
        _infoBeingRequested = false;
        _lastBattleRule = _currentBattleRule;
        InfosReady();
    }

    public void InfosReady() {
        if (_infoBeingRequested) return;
        // With no logs, infos count if the raw value is set or the parsed form has at least one
        // property; any non-empty log list is enough on its own.
        _hasInfos = (_logs == null || _logs.allProperties.Length == 0) ? _infos != null || (_infosProp != null && _infosProp.properties != null && _infosProp.properties.Count > 0) : true;
        if (_hasInfos) {
            var result = GetStandardLogs();
            logTxt.text = result;
            // The text must exceed 35 characters, markup tags and header included, to enable the
            // button.
            if (moreInfoButton != null)
                moreInfoButton.interactable = result.Length > 35;
        } else {
            // Without infos, the text is left unchanged.
            if (moreInfoButton != null)
                moreInfoButton.interactable = false;
        }
    }

    /// <summary>
    /// Builds rich text: a bold header with the rule name, a section chosen by the lowercased rule
    /// name, a blank line, then one line per battle. It reads _lastBattleRule, which InfosReceived
    /// sets before calling InfosReady.
    /// </summary>
    private string GetStandardLogs() {
        var output = new StringBuilder(string.Empty);
        output.Append("<b>");
        output.Append(Loc.I._("Infos"));
        output.Append(" " + _lastBattleRule.GetName());
        output.Append(" :</b>\n");

        // Switch by rule name
        switch( _lastBattleRule.GetName().ToLower() ) {
        case "elo":
            if (_infosProp == null) break;
            output.Append(Loc.I._("Current") + " : " + _infosProp["elo"] + " ELO");
            output.Append("\n");
            if (_infosProp.Exist("halloffame")) {
                Properties halloffame = _infosProp.GetProperties("halloffame");
                output.Append(Loc.I._("Best") + " : " + halloffame["elo"] + " ELO " + halloffame["date"]);
                output.Append("\n");
            }
            break;
        case "normal":
            if (_infosProp == null || _infosProp.properties == null) break;

            foreach (var period in _infosProp.properties.Keys) {
                Properties periodProp = _infosProp.GetProperties(period);
                // Only the day and week periods are printed; the rank gets an e suffix and the
                // progress goes in parentheses.
                if (periodProp != null && (period == "day" || period == "week")) {
                    output.Append("<b>" + period + "</b> : " + periodProp.Get<long>("battle_points") + " " + Loc.I._("Pts") + " " + periodProp["national_rank_position"] + "e (" + periodProp["national_progress"] + ")");
                    output.Append("\n");
                }
            }
            break;
        case "survivor":
            if (_infosProp != null && _infosProp.Exist("score")) {
                int score = _infosProp.Get<int>("score");
                // The two keys differ by a final period, giving separate translations for more
                // than one victory and for one or none.
                if (score > 1) {
                    output.Append(Loc.I._("{0} victories in the current serie", score));
                } else {
                    output.Append(Loc.I._("{0} victories in the current serie.", score));
                }
                output.Append("\n");
            }
            break;
        case "tourney":
            // Reads the raw value as a list of period entries; any other shape prints nothing for
            // this rule.
            var periodList = _infos as List<object>;
            if (periodList != null) {
                foreach (var period in periodList) {
                    Properties periodProp = new Properties(period);
                    if (periodProp.Exist("score")) {
                        bool isCurrent = periodProp.Get<bool>("is_current");
                        if (isCurrent) output.Append("<b>");
                        // Substring(11, 5) takes the five characters starting at index 11, the
                        // HH:mm of a timestamp written as yyyy-MM-dd HH:mm:ss; a string shorter
                        // than 16 characters throws.
                        output.Append(
                            periodProp.Get<string>("date_start").Substring(11, 5) + "-"
                            + periodProp.Get<string>("date_end").Substring(11, 5) + " "
                            + periodProp.GetProperties("score")["score"] + Loc.I._("Pts")
                        );
                        output.Append(" (" + periodProp.GetProperties("score")["position"] + "e)");
                        if (isCurrent) output.Append("</b>");
                        output.Append("\n");
                    }
                }
            }
            break;
        default:
            break;
        }
        output.Append("\n");

        // History common to all rules
        if (_logs != null && _logs.allProperties.Length > 0) {
            output.Append("<b>" + Loc.I._("Battles history") + " :</b>\n");
            foreach (var logProp in _logs.allProperties) {
                // Each row also registers the opponent and the room with the shared player and
                // room stores.
                Player opponent = UrbanPlayers.Instance.AddPlayerByProperties(logProp.GetProperties("opponent"));
                Room battleRoom = UrbanRooms.Instance.AddRoom(logProp.GetProperties("room"), true);
                output.Append(logProp.Get<string>("date").Substring(11, 5) + " ");
                output.Append(opponent.Name + " ");
                long idPlayerWinner = logProp.Get<long>("id_player_winner");
                // Green marks a win and red a loss to another player id; a winner id of -1 gets no
                // color.
                if (idPlayerWinner == UrbanPlayers.Instance.Player.Id) {
                    output.Append("<color=#33FF33>");
                }
                else if (idPlayerWinner != -1) {
                    output.Append("<color=#FF3333>");
                }
                output.Append(logProp["life_player"] + "-" + logProp["life_opponent"]);
                output.Append("</color>");

                // Rule score display
                string currentBR = battleRoom.GetBattleRule().GetName().ToLower();
                // Checks that the rule name occurs inside one of these literals, so "elo" matches,
                // while "normal" falls through to the plain points branch.
                if ("survivor".IndexOf(currentBR) != -1 || "elo".IndexOf(currentBR) != -1 || "tourney".IndexOf(currentBR) != -1 || "deathmatch".IndexOf(currentBR) != -1) {

                    string ruleNamePlus = string.Empty;
                    string displayPts = string.Empty;
                    // Uses rule_score by default; tourney rows switch to points.
                    string pointsStr = logProp["rule_score"].ToString();

                    if (battleRoom.IsDeathmatch()) {
                        displayPts = " " + Loc.I._("Pts");
                    } else if (battleRoom.IsTourney()) {
                        pointsStr = logProp["points"].ToString();
                        // Tournament battles are shown in yellow, with a spaced Pts suffix.
                        if (logProp.Get<bool>("is_tournament")) {
                            ruleNamePlus = "<color=#CCCC00>";
                            displayPts = " " + Loc.I._("Pts") + "</color>";
                        } else {
                            displayPts = Loc.I._("Pts");
                        }
                    } else if (battleRoom.IsSurvivor()) {
                        ruleNamePlus = "Survivor ";
                    } else if (battleRoom.IsELO()) {
                        ruleNamePlus = "ELO ";
                    }
                    output.Append(" <b>" +
                        ruleNamePlus + pointsStr + displayPts + "</b>");
                } else {
                    output.Append(" <b>" + logProp["points"] + " " + Loc.I._("Pts") + "</b>");
                }
                output.Append("\n");
            }
        }

        return output.ToString();
    }

    public void Clear() {
        // Dropping the last rule forces the next RequestInfos to fetch again.
        _lastBattleRule = null;
        logTxt.text = string.Empty;
        _logs = null;
        _infos = null;
        _infosProp = null;
        if (moreInfoButton != null)
            moreInfoButton.interactable = false;
    }
}
