/// <summary>
/// A mail message read from properties. The "otherPlayer" value is registered through UrbanPlayers
/// and kept as the message's player. GetDate treats messageTimestamp as seconds since the Unix
/// epoch in UTC, converts it to local time and formats it with the "f" pattern (full date, short
/// time); for example, 86400 is one day after the epoch, shown in the local zone.
/// </summary>
public class Mail : URModel {
    private int 	 messageID;

    private string   messageType = string.Empty;
    private string 	 messageSubject = string.Empty;
    private string 	 messageBody = string.Empty;
    private int 	 messageTimestamp;

    private bool 	 isReaded;
    private Player 	 _player;

    public Mail(Properties properties) {
        if (properties != null) {
            this.SetProperties(properties);
        }
    }

	public int Id {
		get {
			return this.messageID;
		}
	}

    protected override bool SetSpecificProperty(string key ,object value) {
        switch(key) {
            case "otherPlayer":
			        Player otherPlayer = UrbanPlayers.Instance.AddPlayerByProperties(new Properties(value));
                    // It returns true only when the player changes; otherwise the base handler runs.
                    if (otherPlayer != this._player) {
                        this._player = otherPlayer;
                        return true;
                    }			        	
                    break;
        }

        return base.SetSpecificProperty(key, value);
    }

    public string GetSubject() {
        return this.messageSubject;
    }

    public string GetMessageBody() {
        return this.messageBody;
    }

    public bool IsReaded() {
        return this.isReaded;
    }

    public Player GetPlayer() {
        return this._player;
    }

    public string GetDate() {
        System.DateTime messageDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        messageDate = messageDate.AddSeconds(this.messageTimestamp).ToLocalTime();
        return messageDate.ToString("f");
    }
}
