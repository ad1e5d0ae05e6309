using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Game root: the game state, the local player's data from the server, the current battle, and
/// the network error and loading displays.
/// </summary>
public class UrbanGame : MonoBehaviour
{
    private static UrbanGame _instance;

    public MenuController MenuController;

    /// <summary>
    /// True while a request is loading (set by UrbanAPIClient for requests that are not muted).
    /// </summary>
    public bool IsNetworkLoading;

    /// <summary>
    /// Context and items of the last battle status received.
    /// </summary>
    public Properties battleStatus;
    public Items battleStatusItems;

    // 0 until a battle is created; -1 blocks quick battle launches.
    private long _battleID = 0;

    public static UrbanGame Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public Player GetPlayer()
    {
        return UrbanPlayers.Instance.Player;
    }

    public long GetBattleID()
    {
        return _battleID;
    }

    public void SetBattleID(long battleID)
    {
        _battleID = battleID;
    }

    public bool IsInBattle()
    {
        return _battleID > 0;
    }

    /// <summary>
    /// Loading the hub data requests the local player; a transport failure offers to retry.
    /// </summary>
    public void GoToState(GameState state)
    {
        if (state == GameState.LOADING_HUB_GAME_DATA)
        {
            APIRequest request = new APIRequest();
            request.AddApiCall(new APICall("general.getPlayer", null, ReceivedPlayerData, () => ShowNetworkError(() => GoToState(state))));
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);
        }
    }

    /// <summary>
    /// The context of a general.getPlayer reply is the local player's record.
    /// </summary>
    public void ReceivedPlayerData(Properties context, Items items)
    {
        if (context.Get<bool>("error"))
        {
            PopupMng.Instance.ShowPopup(false, context.Get<string>("errorMsg"), null, null, "Ok");
            return;
        }
        UrbanPlayers.Instance.Player.SetProperties(context);
    }

    public void ReceivedGetStatus(Properties context, Items items)
    {
        battleStatus = context;
        battleStatusItems = items;
    }

    /// <summary>
    /// An error popup; with a retry action its button is "Retry" and runs it.
    /// </summary>
    public void ShowNetworkError(Action retry = null)
    {
        PopupMng.Instance.ShowPopup(false, Loc.I._("Network error, please check your connection and try again."), null, retry,
            retry != null ? Loc.I._("Retry") : "Ok");
    }

    /// <summary>
    /// The second flag has no meaning of its own here.
    /// </summary>
    public void ShowNetworkLoading(bool show, bool second)
    {
        IsNetworkLoading = show;
    }

    /// <summary>
    /// Runs a coroutine for code that is not a MonoBehaviour; stop it with StopCoroutine.
    /// </summary>
    public Coroutine StartChildCoroutine(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }
}
