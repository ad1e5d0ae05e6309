/*
 * A friend-activity entry built from server properties. The "player" key is registered through
 * UrbanPlayers and kept, "new" sets the new flag, and "text/plain" is a list of URL-escaped
 * strings: the first is the title and the rest form the body. Entries sort newest day first, with
 * dates compared only down to the day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class FriendFlow : URModel, IComparable <FriendFlow> {

    private long id; 
    private Player _player; 
    private bool _isNew; 
    private List<string> _text = null;
    private string date;

    public FriendFlow(Properties properties) {
        // Properties is passed on without a null check.
        this.SetProperties(properties);
    }

    protected override bool SetSpecificProperty(string key, object value) {
        if (key.Equals("player")) {
			Properties playerProperty = new Properties(value);
			this._player = UrbanPlayers.Instance.AddPlayerByProperties(playerProperty);
        }
        
        else if (key.Equals("new")) {
			this._isNew = (bool) value;
		}

		else if (key.Equals ("text/plain")) {
            this._text = new List<string> ();
            List<object> texts = (List < object > )value;
            // Each element is cast to string as it is enumerated, so a non-string element throws.
            foreach (string text in texts) {
                this._text.Add (text);
            }
        }
        
        // Every key, including the three handled above, is also passed to the base handler.
        return base.SetSpecificProperty(key, value);
	}

    public UrbanImage GetPlayerIcon() {
        if (this._player == null) {
            return null;
        }
        return this._player.playerPictUI;
    }

    public string GetTitle() {
        if (this._text == null) {
            return string.Empty;
        }

        // The first text entry is the title, unescaped.
        return UnityEngine.WWW.UnEscapeURL(this._text[0]);
    }

    public string GetText() {
        if (this._text == null) {
            return string.Empty;
        }
        
        StringBuilder resultText = new StringBuilder (string.Empty);
        // For example, ["T", "a", "b"] gives "a. b"; a list holding only the title gives an empty
        // string.
        for (int i = 1; i < this._text.Count; i++) {
            resultText.Append (UnityEngine.WWW.UnEscapeURL (this._text [i]));
            if (i + 1 < this._text.Count) {
                resultText.Append (". ");
            }
        }

        return resultText.ToString();
    }

    public string GetDate() {
        return this.date;
    }

    public string GetPlayerName() {
		// Requires a player to have been set.
		return this._player.Name;
	}

    public Player GetPlayer() {
        return this._player;
    }

    public DateTime GetDateTime() {
        return TimeTool.ConvertToDateTime(this.date);
    }


    #region IComparable implementation

    /// <summary>
    /// Time of day is ignored: two entries on the same calendar day return 0. A later date returns
    /// -1, so it sorts first; for example, 2 March comes before 1 March.
    /// </summary>
    public int CompareTo (FriendFlow other)
    {
        DateTime thisDate = this.GetDateTime();
        DateTime otherDate = other.GetDateTime();
        if (thisDate.Year == otherDate.Year) {
            if (thisDate.Month == otherDate.Month) {
                if (thisDate.Day == otherDate.Day) {
                    return 0;
                } else {
                    return thisDate.Day > otherDate.Day ? -1 : 1;
                }
            } else {
                return thisDate.Month > otherDate.Month ? -1 : 1;
            }
        } else {
            return thisDate.Year > otherDate.Year ? -1 : 1;
        }
    }
    #endregion
}
