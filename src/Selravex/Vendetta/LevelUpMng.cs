/*
 * Shows the level-up popup, with rewards fetched from the server, whenever the player's level
 * rises. Awake registers the single instance and subscribes SetPreviousAndNewLevel to the player's
 * LevelUpEvent. That handler stores both levels, logs a Facebook app event and queues an API call.
 * The call's callback, LevelUpRewardsReceived, passes the stored levels and the returned items to
 * the popup. OnDestroy unsubscribes and clears the instance.
 */
namespace Selravex.Vendetta
{
	using System.Collections.Generic;
	using Facebook.Unity;
	using UnityEngine;

	public class LevelUpMng : MonoBehaviour 
	{
		//--------------------------------------
		// PRIVATE VARIABLES
		//--------------------------------------
		private static LevelUpMng _instance;

		[SerializeField]
		private LevelUpPopup lvlUpPopup;

		/// <summary>
		/// Kept in fields so the asynchronous reward callback can show the same levels; a second
		/// level-up before the response arrives overwrites them.
		/// </summary>
		private long _previousLevel;
		private long _newLevel;

		//--------------------------------------
		// GETTER / SETTER
		//--------------------------------------
		public static LevelUpMng Instance
		{
			get
			{
				return _instance;
			}
		}

		//--------------------------------------
		// UNITY CALLBACK
		//--------------------------------------
		private void Awake()
		{
			_instance = this;
			// Needs UrbanPlayers.Instance.Player to exist when this object awakes.
			UrbanPlayers.Instance.Player.LevelUpEvent += this.SetPreviousAndNewLevel;
		}

		private void OnDestroy()
		{
			UrbanPlayers.Instance.Player.LevelUpEvent -= this.SetPreviousAndNewLevel;
			_instance = null;
		}

		//--------------------------------------
		// PUBLIC METHODS
		//--------------------------------------
		public void SetPreviousAndNewLevel(long previousLevel, long newLevel)
		{
			this._previousLevel = previousLevel;
			this._newLevel = newLevel;

			// Track player's level
			FB.LogAppEvent("ACHIEVED_LEVEL", UrbanPlayers.Instance.Player.Level);
			
			// Using APIs, need to get the level up rewards
			APIRequest apiRequest = new APIRequest(null, null);
            apiRequest.AddApiCall(new APICall("players.getLevelUpRewards", new Dictionary<string, object>
            {
                { "oldLevel", this._previousLevel },
                { "newLevel", this._newLevel }
            }, this.LevelUpRewardsReceived));
			UrbanAPIClient.Instance.DoAPIRequestWithDelay (apiRequest,0);
		}

		public void LevelUpRewardsReceived(Properties context, Items items)
		{
			this.lvlUpPopup.SetPopup(this._previousLevel, this._newLevel, items);
			this.lvlUpPopup.ShowPopup(true);
		}
	}
} // namespace Selravex.Vendetta
