/*
 * Drives one quick-battle request. Launch sends a battles.quickChallenge call when none is in
 * flight. The result callback then either shows an error with retry, passes an included battle
 * status to UrbanGame, or starts a ReCheck coroutine. _isEnabled marks a request in flight and
 * blocks further Launch calls until cleared, _wasEnabled records that one was started, and _ready
 * marks a received result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Selravex.Vendetta;

public class QuickBattleModel : URModel {
	private bool _debug;
	private bool _ready;
	private bool _isEnabled;
	private bool _wasEnabled;
	private DateTime _secondsCounter;
	private Coroutine _timeoutCoroutine;

	public QuickBattleModel() {
		_debug = false;
		_secondsCounter = new DateTime();
		_isEnabled = false;
		_wasEnabled = false;
	}
	
	public void SetDebug(bool debug) {
		_debug = debug;
	}
	
	public bool IsEnabled() {
		return _isEnabled;
	}

	public void SetWasEnabled(bool wasEnabled) {
		_wasEnabled = wasEnabled;
	}
	
	public bool WasEnabled() {
		return _wasEnabled;
	}
	
	public bool IsReady() {
		return _ready;
	}

	public void ReceiveQuickBattleResult(Properties context, Items items) {
		if(_timeoutCoroutine != null) {
			UrbanGame.Instance.StopCoroutine(_timeoutCoroutine);
		}
		long battleID = context.Get<long>("battleID");
		// The error path runs only when the error flag is true and no positive battle ID came
		// back; choosing Retry calls Launch again.
		if(context.Exist("error") && context.Get<bool>("error") && battleID <= 0) {
			_isEnabled = false;
			PopupMng.Instance.ShowAskPopup(context.Get<string>("errorMsg"),
				Loc.I._("Cancel"),
				Loc.I._("Retry"),
				() => this.Launch(),
				null);
			RaiseChangeEvent();
			return;
		}

		_ready = true;
		UrbanGame.Instance.SetBattleID(battleID);
		
		// When the status arrives with the result, it is applied immediately and the request ends;
		// otherwise ReCheck runs as a coroutine.
		if(context.Exist("battleStatus")) {
			_isEnabled = false;
			UrbanGame.Instance.ReceivedGetStatus(context.GetProperties("battleStatus").GetProperties("context"),
			                                     new Items(context.GetProperties("battleStatus")["items"] as List<object>));
		} else {
			_timeoutCoroutine = UrbanGame.Instance.StartChildCoroutine(ReCheck());
		}
		RaiseChangeEvent();
	}
	
	public void ReceiveQuickBattleFailed() {
		_isEnabled = false;
		SetWasEnabled(false);
		RaiseChangeEvent();
		// Both flags are cleared before the popup, so its Retry can launch again.
		PopupMng.Instance.ShowPopup(true, Loc.I._("Quickbattle system is currently down, please retry in few seconds"), null, () => this.Launch(), Loc.I._("Retry"));
	}

	private IEnumerator ReCheck() {
		// Yields so that the rest of the routine runs on a later frame rather than inside the
		// result callback.
		yield return new WaitForSeconds(0);
		if(_timeoutCoroutine != null) {
			UrbanGame.Instance.StopCoroutine(_timeoutCoroutine);
		}
		_isEnabled = false;
		// Sends a request with no calls added and clears _isEnabled, reopening Launch.
		APIRequest apiRequest = new APIRequest(null, null);
		apiRequest.SetMuted(false, true);
		UrbanAPIClient.Instance.DoAPIRequestWithDelay(apiRequest, 0);
	}

	public void Launch() {
		// Requires no request in flight and a battle ID other than -1.
		if(_isEnabled == false && UrbanGame.Instance.GetBattleID() != -1) {
			_isEnabled = true;
			SetWasEnabled(true);
			_ready = false;
			APIRequest apiRequest = new APIRequest(null, null);
			APICall call = new APICall("battles.quickChallenge",
				new Dictionary<string, object>{
					{ "getBattleStatus", true },
					{ "imageSize", "medium" }
				},
				ReceiveQuickBattleResult,
				ReceiveQuickBattleFailed);
			apiRequest.AddApiCall(call);
			UrbanAPIClient.Instance.DoAPIRequestWithDelay(apiRequest, 0);
		}
	}
}
