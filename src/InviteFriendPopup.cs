/*
 * Popup that invites friends through a Facebook app invite. Enabling it shows the base text, asks
 * the friends view to load the invite reward, and turns on a blur keyed "inviteFb", which
 * disabling turns off. A successful invite requests the invitation reward from the API. Receiving
 * a non-empty reward grants it, syncs the player's currencies and closes the popup.
 */
using Facebook.Unity;
using UnityEngine;
using TMPro;

public class InviteFriendPopup : MonoBehaviour {
    public TextMeshProUGUI inviteText;

    private void OnEnable() {
        UpdateText(false);
        FriendsViewProperties.instance.LoadReward(this);

        CameraEffectMng.Instance.Blur(true, true, "inviteFb");
    }

    private void OnDisable() {
        CameraEffectMng.Instance.Blur(false, true, "inviteFb");
    }

    /// <summary>
    /// The reward line is added only when rewardLoaded is true, two line breaks below the two fixed
    /// lines.
    /// </summary>
    public void UpdateText(bool rewardLoaded) {
		string text = Loc.I._("Play together!");
		text += "\n" + Loc.I._("Challenge your friends and compare collections, decks and scores!");
		if (rewardLoaded) {
			text += "\n\n" + Loc.I._("Invite your friends and get {0}!", FriendsViewProperties.instance.getRewardsInviting());
		}
        inviteText.SetText(text);
    }

    public void ShowPopup() {
        this.gameObject.SetActive( true );
    }

    public void ClosePopup() {
        this.gameObject.SetActive( false );
    }

    public void InviteFacebook() {
        FB.Mobile.AppInvite(
		    new System.Uri("https://fb.me/YOUR_APP_LINK_ID"),
            null,
            InviteResult
	    );
    }

    public void InviteResult(IAppInviteResult result) {
		// Only an invite that neither failed nor was cancelled asks the server for a reward.
		if( result.Error == null && !result.Cancelled) {
            APIRequest request = new APIRequest(null, null);
            request.AddApiCall(
                new APICall(
                    "general.getInvitationReward",
                    null,
                    OnRewardReceived
                )
            );
            UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);
		}
	}

    public void OnRewardReceived( Properties context, Items items ) {
        // An empty reward list leaves the popup open and the player unchanged.
        if( items.allProperties.Length <= 0 ) return;

        RewardMng.Instance.RewardsDailyBox( items );

        Player player = UrbanPlayers.Instance.Player;
        player.Clintz = context.Get<int>( "clintzLeft" );
        player.Credits = context.Get<int>( "creditsLeft" );

        APIRequest request = new APIRequest(null, null);
        UrbanPlayers.Instance.AppendUpdatePlayerRequest(request);
        request.SetMuted(true);
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request);

        ClosePopup();
    }
}
