/*
 * Covers reward presentation: mission notifiers leading to the mission reward, the level-up
 * request and popup, daily and arcade reward boxes, mission ordering, and level changes kept until
 * a level-up manager exists. Helpers build managers with EasyTween parts; Box and Check use
 * dynamic so both box animations are reached through the same field names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using Selravex.Vendetta;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
    private static RewardMng Rewards()
    {
        return Make<RewardMng>(setup: r =>
        {
            r.missionRewardAnimation = Make<MissionRewardAnimation>(null, r.transform, a => a.apparitionTween = Make<EasyTween>(), false);
            r.dailyBoxAnimation = Box<DailyBoxAnimation>(r.transform);
            r.clintzItemPrefab = Make<RewardClintzItem>(null, null, i => i.apparitionTween = Make<EasyTween>(parent: i.transform), false);
            r.creditsItemPrefab = Make<RewardCreditsItem>(null, null, i => i.apparitionTween = Make<EasyTween>(parent: i.transform), false);
        });
    }

    /// <summary>
    /// The appear tween starts the closed box at (0, -400) and half scale, the pose Check expects
    /// after Reset; the open box gets an Image so its alpha can be checked.
    /// </summary>
    private static T Box<T>(Transform parent = null) where T : AbstractAnimation
    {
        return Make<T>(null, parent, a =>
        {
            dynamic box = a;
            RectTransform close = box.closeBoxRectTransform, open = box.openBoxRectTransform;
            open.gameObject.AddComponent<Image>();
            box.openBoxTween = Make<EasyTween>("open", a.transform, null, false);
            box.apparitionBoxTween = Make<EasyTween>("appear", a.transform, t =>
            {
                t.rectTransform = close;
                t.animationParts.PositionPropetiesAnim = new UITween.PositionPropetiesAnim { Active = true, StartPos = new Vector3(0, -400, 0) };
                t.animationParts.ScalePropetiesAnim = new UITween.ScalePropetiesAnim { Active = true, StartScale = new Vector3(0.5f, 0.5f, 1) };
            });
        }, false);
    }

    /// <summary>
    /// more is appended inside the outer object, so it must start with a comma; every mission is
    /// worth 30 points and 200 clintz.
    /// </summary>
    private static PlayerMission Mission(string more)
    {
        return new PlayerMission(Json("{\"mission\":{\"name\":\"Win 3\",\"description\":\"Win three battles\",\"points\":30},"
            + "\"missionPrize\":{\"kind_of_prize\":\"clintz\",\"id_or_quantity\":200}" + more + "}"));
    }

    private static T Notifier<T>() where T : AbstractMissionNotifier
    {
        // The close tween's end calls OnEndClose, after which the test expects the notifier to be
        // inactive.
        return Make<T>(null, null, n => (n.tween = n.gameObject.AddComponent<EasyTween>()).onExitEnd.AddListener(n.OnEndClose), false);
    }

    [Fact]
    public void MissionNotifiersShowTheMissionAndSeeRewardOpensTheMissionReward()
    {
        RewardMng rewards = Rewards();
        MissionsStatusMng mng = Make<MissionsStatusMng>(setup: m =>
        {
            m.completedMissionNotifier = Notifier<CompletedMissionNotifier>();
            m.inProgressMissionNotifier = Notifier<InProgressMissionNotifier>();
        });
        CompletedMissionNotifier done = mng.completedMissionNotifier;
        // Percentage 100 goes to the completed notifier, which opens its tween and shows the
        // points as 30Pts.
        mng.ShowMissionCompleted(Mission(",\"percentage\":100"));
        Assert.True(done.gameObject.activeSelf && done.tween.IsObjectOpened());
        Assert.Equal("30Pts", done.pointsTxt.text);
        Assert.Equal("Win 3", done.nameTxt.text);
        // Half a second lets the opening tween finish before the button is used.
        Run(0.5f);

        done.OnSeeRewardClick();
        Assert.True(rewards.missionRewardAnimation.gameObject.activeSelf && rewards.missionRewardAnimation.apparitionTween.IsObjectOpened());
        // Opening the reward adds a clintz item showing +200 to the manager's rewards container.
        rewards.missionRewardAnimation.OpenReward();
        RewardClintzItem item = rewards.rewardsContainer.GetComponentInChildren<RewardClintzItem>();
        Assert.Equal("+200", item.value.text);
        Run(0.5f);
        Assert.False(done.gameObject.activeSelf);

        // A partial mission goes to the in-progress notifier, which shows the percentage.
        mng.ShowMissionInProgress(Mission(",\"percentage\":45"));
        Assert.True(mng.inProgressMissionNotifier.gameObject.activeSelf && mng.inProgressMissionNotifier.tween.IsObjectOpened());
        Assert.Equal("45%", mng.inProgressMissionNotifier.percentageTxt.text);
    }

    [Fact]
    public void LevelUpAsksTheRewardsOfTheLevelsGainedAndShowsThePopup()
    {
        Player player = LocalPlayer("{\"id\":1,\"level\":4}");
        LevelUpPopup popup = LevelUp();
        Reply("players.getLevelUpRewards", "{}", "[{\"type\":\"clintz\",\"value\":200},{\"type\":\"credits\",\"value\":5}]");
        // Receiving level 6 for a level-4 player logs one ACHIEVED_LEVEL event and sends a single
        // request with oldLevel 4 and newLevel 6.
        UrbanGame.Instance.ReceivedPlayerData(Json("{\"level\":6}"), new Items(null));
        Until(() => popup.gameObject.activeSelf);
        Assert.Equal("ACHIEVED_LEVEL", FB.LoggedEvents.Single().Name);
        Assert.Equal(4L, (long)Server.Calls.Single().parameters["oldLevel"]);
        Assert.Equal(6L, (long)Server.Calls[0].parameters["newLevel"]);
        Assert.Equal("4", popup.previousLevelTxt.text);
        Assert.Equal("6", popup.newLevelTxt.text);
        // Each reward is written as a plus sign, its value and its type.
        Assert.Equal(new[] { "+200 clintz", "+5 credits" }, popup.rewardsContent.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text));
    }

    private static LevelUpPopup LevelUp()
    {
        LevelUpPopup popup = Make<LevelUpPopup>(active: false);
        // The popup is stored in the non-public lvlUpPopup field through reflection.
        Make<LevelUpMng>(setup: m => typeof(LevelUpMng).GetField("lvlUpPopup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m, popup));
        return popup;
    }

    [Fact]
    public void RewardBoxesShowTheirItemsOnceWhenOpenedAndResetToTheStartPose()
    {
        RewardMng rewards = Rewards();
        Items items = new Items((List<object>)Decode("[{\"type\":\"clintz\",\"value\":150},{\"type\":\"credits\",\"value\":3}]"));
        rewards.RewardsDailyBox(items);
        DailyBoxAnimation daily = rewards.dailyBoxAnimation;
        // Check opens the box twice and expects exactly two items, one per reward.
        Check(daily, () => rewards.rewardsContainer.childCount);
        Assert.Equal("+150", rewards.rewardsContainer.GetComponentInChildren<RewardClintzItem>().value.text);
        RewardCreditsItem credits = rewards.rewardsContainer.GetComponentInChildren<RewardCreditsItem>();
        Assert.Equal("+3", credits.value.text);
        Assert.True(credits.apparitionTween.IsObjectOpened());
        // Starting the daily box again clears the container within a frame.
        rewards.RewardsDailyBox(items);
        Frames.Step(0.02f);
        Assert.Equal(0, rewards.rewardsContainer.childCount);

        int ends = 0;
        ArcadeRewardBoxAnim arcade = Box<ArcadeRewardBoxAnim>();
        arcade.gameObject.SetActive(true);
        arcade.StartAnimation(() => ends++);
        // ends is doubled so that a single end callback for two OpenBox calls meets Check's
        // expected 2.
        Check(arcade, () => ends * 2);
    }

    private static void Check(dynamic box, Func<int> shown)
    {
        EasyTween appear = box.apparitionBoxTween, open = box.openBoxTween;
        RectTransform close = box.closeBoxRectTransform;
        Assert.True(close.gameObject.activeSelf && appear.IsObjectOpened());
        Run(0.5f);
        // Opening twice must not repeat the effect: shown() is expected to stay at 2.
        box.OpenBox();
        box.OpenBox();
        Assert.True(open.gameObject.activeSelf);
        Assert.Equal(2, shown());
        // Reset puts the closed box back at the appear tween's start pose, clears the open image's
        // alpha and deactivates every part.
        box.Reset();
        Assert.Equal(new Vector2(0, -400), close.anchoredPosition);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), close.localScale);
        Assert.Equal(0f, ((RectTransform)box.openBoxRectTransform).GetComponent<Image>().color.a);
        Assert.False(close.gameObject.activeSelf || open.gameObject.activeSelf || ((Component)box).gameObject.activeSelf || appear.IsObjectOpened());
    }

    [Fact]
    public void MissionsSortDoneThenNewThenThisBattleThenByPercentage()
    {
        // Missions sort done first, then new, then the one last updated in the current battle 12,
        // then by percentage from high to low.
        Make<UrbanGame>().SetBattleID(12);
        PlayerMission low = Mission(",\"percentage\":10"), high = Mission(",\"percentage\":90"), battle = Mission(",\"percentage\":50,\"lastUpdateBattleID\":12");
        PlayerMission isNew = Mission(",\"isNew\":true"), done = Mission(",\"isDone\":true");
        List<PlayerMission> list = new List<PlayerMission> { high, low, battle, isNew, done };
        list.Sort();
        Assert.Equal(new[] { done, isNew, battle, high, low }, list);
        // With battle id 0 the battle mission keeps only its 50 percent and falls between 90 and
        // 10.
        UrbanGame.Instance.SetBattleID(0);
        list.Sort();
        Assert.Equal(new[] { done, isNew, high, battle, low }, list);
        // Equal percentages compare as 0.
        Assert.Equal(0, low.CompareTo(Mission(",\"percentage\":10")));
    }

    [Fact]
    public void LevelUpsWithoutAManagerAreKeptAndReportedFromTheEarliestLevel()
    {
        Player player = LocalPlayer("{\"id\":1,\"level\":4}");
        // With no LevelUpMng yet, no request is sent; TestPlayerLevelUp reports the kept change
        // once.
        player.Level = 5L;
        player.Level = 6L;
        Assert.True(player.TestPlayerLevelUp());
        Assert.False(player.TestPlayerLevelUp());
        player.Level = 7L;
        LevelUp();
        // The first TestPlayerLevelUp used up the change from 4, so the request runs from 6 and
        // folds 7 and 8 into one call.
        player.Level = 8L;
        Until(() => Server.Calls.Count == 1);
        Assert.Equal(6L, (long)Server.Calls[0].parameters["oldLevel"]);
        Assert.Equal(8L, (long)Server.Calls[0].parameters["newLevel"]);
        Assert.False(player.TestPlayerLevelUp());
    }
}
