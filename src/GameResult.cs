/*
 * Holds a finished game's outcome and rewards as read from server properties. The "room" key
 * builds a Room with 0 as its first argument. The "pointsDetails" key keeps a raw dictionary that
 * GetPointsDetails and GetPointsDetailsN read by keys such as the PTS_ constants. The outcome
 * flags are derived from the gameResult string.
 */
using System.Collections.Generic;

		public class GameResult : URModel {
			public Room 							gameRoom;
			public string							gameResult;
			public string							gameRuleName;
			public string							gameRuleScore;
			
			public int 								gameRuleScoreDiff;
			public bool 							byKO;
			public bool 							hasLevelUp;
			public int 								bClintz;
			public int 								bTokens;
			public int 								bCredits;
			public int 								bPoints;
			
			public int 								playerEndingLife;
			public int 								opponentEndingLife;
			public int 								playerEndingPillz;
			public int 								opponentEndingPillz;
			public int								level;
			public int 								points;
			public int 								currentLevelPoints;
			public int 								nextLevelPoints;
			public int 								clintz;

			private bool _hasWon;
			private bool _hasLost;
			private bool _isDraw;


			public static string PTS_ROUNDS = "rounds";
			public static string PTS_VICTORY = "victory";
			public static string PTS_KO = "ko";
			public static string PTS_LEVELUP = "levelup";
			public static string PTS_GUILD = "guildXP";
			public static string PTS_TIME = "time";
			private Dictionary<string, object> _ptsDetails;

			public GameResult(Properties properties) {
				if (properties != null) {
					this.SetProperties(properties);
				}
			}

			public bool HasWon {
				get {
					// gameResult must be set; it is compared exactly with "win".
					return this.gameResult.Equals("win");
				}
			}

			public bool HasLost {
				get {
					return this.gameResult.Equals("lose");
				}
			}

			public bool IsDraw {
				get {
					// Any gameResult other than "win" or "lose" counts as a draw.
					return !this.HasWon  && !this.HasLost;
				}
			}

			protected override bool SetSpecificProperty (string key, object value)
			{
				if (key.Equals ("room")) {
					this.gameRoom = new Room (0, new Properties (value));
					// Returning true keeps these two keys away from the base handler.
					return true;
				} else if (key.Equals ("pointsDetails")) {
					this._ptsDetails = new Properties (value).properties;
					return true;
				}

				return base.SetSpecificProperty (key, value);
			}

			public string GetPointsDetails(string key) {
				if (this._ptsDetails != null && this._ptsDetails.ContainsKey(key)) {
					return this._ptsDetails[key].ToString();
				}

				// Empty when no details were received or the key is absent.
				return string.Empty;
			}

			public int GetPointsDetailsN(string key) {
				int result = -1;
				if (this._ptsDetails != null && this._ptsDetails.ContainsKey(key)) {
					// Absent keys give -1. A value that fails to parse gives 0, because TryParse
					// sets its out value to 0 on failure. For example, "12" gives 12 and "abc"
					// gives 0.
					int.TryParse (this._ptsDetails [key].ToString (), out result);
				}
				
				return result;
			}
		}
