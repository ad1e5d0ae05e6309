/*
 * Tests the friends view and the invite popup against canned server replies. They cover filtering
 * and search, the empty-list placeholder with its reward text, and how a completed, rewardless or
 * cancelled invitation changes the player. Friends() registers the getFriends reply before
 * building the view, then waits for the loaded state, where exactly one of the placeholder and the
 * filter bar is active. Several tests count Server.Calls to prove that re-enabling a view or
 * cancelling an invite sends no new request.
 */
using System.Linq;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using Xunit;

public class FriendsTests : SceneTest
{
    /// <summary>
    /// Base invite text. Once the reward is known, the tests expect the reward sentence appended
    /// after a blank line.
    /// </summary>
    private const string Lines = "Play together!\nChallenge your friends and compare collections, decks and scores!";

    private FriendsView Friends(string items)
    {
        // The second argument is the reply header, which carries the reward label. The third is
        // the friends array. The reply must be registered before Make, because the request is
        // answered from whatever is registered when it arrives.
        Reply("players.getFriends", "{\"invitationReward\":\"100 Clintz\"}", items);
        FriendsView view = Make<FriendsView>(setup: v =>
        {
            // The row prefab and the filter label are attached inside setup so they exist before
            // the view fills its list and writes the filter name.
            v.friendInListPrefab = Make<FriendInListPrefabUI>("Row").gameObject;
            Make<TextMeshProUGUI>("Label", v.filterBtn.transform);
        });
        // Waits until the placeholder and the filter bar disagree, which means the reply has been
        // applied whichever way the list turned out.
        Until(() => view.kate.activeSelf != view.filters.activeSelf);
        return view;
    }

    [Fact]
    public void TheFriendsListFiltersByStateAndName()
    {
        FriendsView view = Friends("[{\"id\":2,\"name\":\"Alice\",\"isOnline\":true},{\"id\":3,\"name\":\"alan\",\"isOnline\":true},{\"id\":4,\"name\":\"Bob\"}]");
        // Only active rows are found, so rows hidden by a filter or search are left out of the
        // joined names.
        string Shown() => string.Join(",", view.layout.GetComponentsInChildren<FriendInListPrefabUI>().Select(f => f.nameTxt.text));
        string Filter() => view.filterBtn.GetComponentInChildren<TextMeshProUGUI>().text;
        Assert.False(view.kate.activeSelf);
        // The filter starts at All. Each click moves All to Online to Offline and back to All.
        // With two friends flagged online and one without the flag, Online shows two rows and
        // Offline one, so a missing flag counts as offline.
        Assert.Equal("All Alice,alan,Bob", Filter() + " " + Shown());
        view.OnFilterClick();
        Assert.Equal("Online Alice,alan", Filter() + " " + Shown());
        view.OnFilterClick();
        Assert.Equal("Offline Bob", Filter() + " " + Shown());
        view.OnFilterClick();
        // The third click returns to All. The search "AL" keeps both names that begin with those
        // letters in any case, so the match ignores case.
        view.OnSearch("AL");
        Assert.Equal("All Alice,alan", Filter() + " " + Shown());
        view.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        // Re-enabling the view and waiting half a second still leaves the single getFriends call,
        // so the list is not fetched again on enable.
        Run(0.5f);
        Assert.Single(Server.Calls);
        view.OnSearch("");
        view.DestroyFriendList();
        view.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        // Clearing the search, destroying the rows and re-enabling rebuilds all three rows within
        // one frame with no request, which shows the friend data is kept after the rows are
        // destroyed.
        Frames.Step(0.02f);
        Assert.Equal("Alice,alan,Bob", Shown());
    }

    [Fact]
    public void AnEmptyFriendsListShowsKateAndTheInviteReward()
    {
        FriendsView view = Friends("[]");
        Assert.False(view.filters.activeSelf);
        // With no friends, the placeholder stays up, the filter bar stays hidden, and the reward
        // sentence is appended to the base text.
        Assert.Equal(Lines + "\n\nInvite your friends and get 100 Clintz!", view.inviteText.text);
    }

    [Fact]
    public void AFacebookInvitationIsRewarded()
    {
        Player player = LocalPlayer("{\"id\":1,\"name\":\"Rex\",\"clintz\":500,\"credits\":3}");
        // The reward manager needs a box animation with a tween, built inactive, so the test can
        // see it activate when the reward is granted.
        RewardMng rewards = Make<RewardMng>(setup: r => r.dailyBoxAnimation = Make<DailyBoxAnimation>("Box", r.transform, b => b.apparitionBoxTween = Tween(b), false));
        Reply("players.getFriends", "{\"invitationReward\":\"100 Clintz\"}");
        // The header holds the balances after the reward. The array lists the granted items. The
        // popup takes both from this reply.
        Reply("general.getInvitationReward", "{\"clintzLeft\":900,\"creditsLeft\":12}", "[{\"type\":\"clintz\",\"value\":50},{\"type\":\"credits\",\"value\":2}]");
        Reply("general.getPlayer", "{\"id\":1,\"name\":\"Rex\",\"clintz\":900,\"credits\":12,\"level\":4}");
        InviteFriendPopup popup = Make<InviteFriendPopup>();
        Assert.Equal(Lines, popup.inviteText.text);
        // Opening the popup blurs the camera at once, before any reply arrives. Closing it removes
        // the blur.
        Assert.True(CameraEffectMng.Instance.IsBlurred);
        Until(() => popup.inviteText.text == Lines + "\n\nInvite your friends and get 100 Clintz!");
        FB.Mobile.InviteAnswer = AppInviteAnswer.Completed;
        popup.InviteFacebook();
        Until(() => !popup.gameObject.activeSelf);
        Assert.False(CameraEffectMng.Instance.IsBlurred);
        // The balances equal clintzLeft and creditsLeft from the reply. They are not the start
        // values plus the listed rewards (500+50 and 3+2).
        Assert.Equal("900 12", player.Clintz + " " + player.Credits);
        Assert.True(rewards.dailyBoxAnimation.gameObject.activeSelf);
        Frames.Step(0.02f);
        Assert.False(UrbanGame.Instance.IsNetworkLoading);
        // The level only changes once the later getPlayer refresh is applied, so it is polled
        // separately.
        Until(() => player.Level == 4);
    }

    [Fact]
    public void AnInviteWithoutRewardOrCancelledChangesNothing()
    {
        Player player = LocalPlayer("{\"id\":1,\"name\":\"Rex\",\"clintz\":500}");
        // The reward reply has a header but no items array, which the popup treats as no reward.
        // It stays open and the balance stays at 500.
        Reply("general.getInvitationReward", "{\"clintzLeft\":900}");
        InviteFriendPopup popup = Make<InviteFriendPopup>();
        Until(() => popup.inviteText.text.Contains("Invite"));
        FB.Mobile.InviteAnswer = AppInviteAnswer.Completed;
        popup.InviteFacebook();
        // More than one call means the reward request went out after the popup's own startup
        // request.
        Until(() => Server.Calls.Count > 1 && !UrbanGame.Instance.IsNetworkLoading);
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(500, player.Clintz);
        FB.Mobile.InviteAnswer = AppInviteAnswer.Cancelled;
        popup.InviteFacebook();
        // A cancelled invite must send nothing. The run plus the thread sleep gives any stray
        // background request time to land before the count is checked.
        Run(0.5f);
        System.Threading.Thread.Sleep(200);
        Assert.Equal(2, Server.Calls.Count);
    }
}
