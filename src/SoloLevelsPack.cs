/*
 * A pack of solo levels. The level rooms come from the room registry's ReceiveRoomsList, and the
 * codename arriving triggers the immediate creation of six images whose URLs are built from that
 * codename. Completion and gold status are derived by scanning the level rooms, so they need the
 * levels to have been received.
 */
using System;
using System.Collections.Generic;
using Selravex.Vendetta;

public class SoloLevelsPack : URModel
	{
		private int id;
		private string codename = string.Empty;
		private string name = string.Empty;
		private string description = string.Empty;
		private int cost;
		private bool isUnlocked;
		private List<Room> _levels;

		public UrbanImage btnPictureUR;
		public UrbanImage illustrationPictureUR;
		public UrbanImage missionFinishPictUR;
		public UrbanImage missionLockPictUR;
		public UrbanImage missionUnlockPictUR;
		public UrbanImage backgroundSoloUR;
		
		public SoloLevelsPack(Properties properties)
		{
			SetProperties(properties);
		}
		
		/// <summary>
		/// levels and codename are handled here; other keys (id, name, cost...) go to the base
		/// handler.
		/// </summary>
		protected override bool SetSpecificProperty(string key, object value) {

			if (key.Equals ("levels")) {
				// The registry's returned list replaces any earlier level list.
				_levels = UrbanRooms.Instance.ReceiveRoomsList(new Items(value as List<object>));
			} else if (key.Equals ("codename")){
					// The codename must be stored before the images are created, because every URL
					// getter reads it. For example, a codename of abc gives STATICS_HOST +
					// "/urimages/illustration/solo/abc_btn.png" for the button image.
					codename = (string)value;
					btnPictureUR = new UrbanImage(GetBtnPictureURL(), true, true);
					missionFinishPictUR =  new UrbanImage(GetMissionFinishPictureURL(), true, true);
					missionLockPictUR =    new UrbanImage(GetMissionLockPictureURL(), true, true);
					missionUnlockPictUR = new UrbanImage(GetMissionUnlockPictureURL(), true, true);
					backgroundSoloUR = new UrbanImage(GetBackgroundSoloURL(), false, true);
					illustrationPictureUR = new UrbanImage(GetIllustrationPictureURL(), false, true);
					
			} else {
				return base.SetSpecificProperty(key, value);
			}

			// Keys handled here return true without reaching the base handler.
			return true;
		}

		public int GetId(){
			return id ;
		}
		
		public int GetCost() {
			return cost;
		}
		
		public string GetName() {
			return name;
		}
		
		public string GetDescription() {
			return description;
		}
		
		public bool Unlocked() {
			return isUnlocked;
		}
		
		public string GetCodeName() {
			return codename;
		}
		
		public List<Room> GetLevels() {
			return _levels;
		}
		
		public string GetBtnPictureURL() {
			return UrbanImageLoader.STATICS_HOST + "/urimages/illustration/solo/" + codename + "_btn.png";
		}

		public string GetIllustrationPictureURL() {
			return UrbanImageLoader.STATICS_HOST + "/urimages/illustration/solo/" + codename + "_vig.jpg";
		}

		private string GetMissionFinishPictureURL() {
			return UrbanImageLoader.STATICS_HOST + "/urimages/illustration/solo/" + codename + "_mission_finish.png";
		}
		
		private string GetMissionLockPictureURL() {
			return UrbanImageLoader.STATICS_HOST + "/urimages/illustration/solo/" + codename + "_mission_lock.png";
		}
		
		private string GetMissionUnlockPictureURL() {
			return UrbanImageLoader.STATICS_HOST + "/urimages/illustration/solo/" + codename + "_mission_unlock.png";
		}

		private string GetBackgroundSoloURL() {
			return UrbanImageLoader.STATICS_HOST + "/urimages/illustration/solo/" + codename + "_solo_level_bg.png";
		}

		/// <summary>
		/// Counts the rooms whose IsCompleted holds, meaning solo rooms with enough victories;
		/// _levels is null until "levels" arrives.
		/// </summary>
		public int GetCompletedLevelsCount() {
			int count = 0;
			foreach (Room level in _levels) {
				if (level.IsCompleted()) {
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// An empty level list counts as full gold.
		/// </summary>
		public bool IsFullGold() {
			foreach (Room level in _levels) {
				if (!level.IsGold()) {
					return false;
				}
			}
			return true;
		}

		public int GetLevelsCount() {
			// Count of rooms received for the pack.
			return _levels.Count;
		}
	}
