/*
 * Builds model objects from JSON through the inherited Json helper and checks what their getters
 * work out. Nested player and room objects go through the shared UrbanPlayers and UrbanRooms
 * registries, so Assert.Same shows that one id yields one registered instance. Room access is
 * judged against the local player made by LocalPlayer.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class ModelTests : GameTest
{
    [Fact]
    public void RoomReadsItsRuleKindAccessAndCharacters()
    {
        // Level 9 sits inside the tutorial room's min_level 5 and max_level 10.
        Player me = LocalPlayer("{\"id\":1,\"level\":9}");
        Room solo = new Room(3, Json("{\"battleRule\":{\"id\":20,\"name\":\"Solo\"},\"victories\":1,\"characters\":[{\"id\":5},{\"id\":5}],\"npc\":{\"id\":40,\"name\":\"Bot\"}}"));
        // SetProperties replaces the character list: the duplicate 5,5 from construction becomes
        // 5,6.
        solo.SetProperties(Json("{\"characters\":[{\"id\":5},{\"id\":6}]}"));
        // One victory completes this solo room, while the ELO room with three does not, so
        // completion depends on the rule kind and not on the count alone.
        Assert.True(solo.IsSolo() && solo.IsCompleted() && !solo.IsHidden());
        Assert.Equal(new long[] { 5, 6 }, solo.GetCharacters().ConvertAll(c => c.GetID()));
        Assert.Same(UrbanPlayers.Instance.GetPlayerByID(40), solo.GetNPC());
        // The flat id_battle_rule and name_battle_rule keys are read like the nested battleRule
        // object.
        Room tutorial = new Room(4, Json("{\"id_battle_rule\":21,\"name_battle_rule\":\"Tutorial\",\"min_level\":5,\"max_level\":10}"));
        Assert.True(tutorial.IsTutorial() && tutorial.IsHidden() && tutorial.IsAccessible());
        Room elo = new Room(5, Json("{\"id_battle_rule\":22,\"name_battle_rule\":\"ELO\",\"victories\":3}"));
        Assert.True(elo.IsELO() && !elo.IsCompleted() && !elo.IsArcade());
        Assert.True(new Room(6, Json("{\"battleRule\":{\"id\":23,\"name\":\"arcade\"}}")).IsArcade());
        Assert.True(new Room(7, Json("{\"battleRule\":{\"id\":24,\"name\":\"Tourney\"}}")).IsTourney());
        // Access is checked at call time: level 10 fails the tutorial's max_level of 10, while the
        // ELO room, with no range, stays open.
        me.Level = 10;
        Assert.False(tutorial.IsAccessible());
        Assert.True(elo.IsAccessible());
    }

    [Fact]
    public void GameResultReadsOutcomeRoomAndPoints()
    {
        GameResult won = new GameResult(Json("{\"gameResult\":\"win\",\"bClintz\":15,\"room\":{\"id\":9,\"name\":\"Arena\"},\"pointsDetails\":{\"victory\":30,\"ko\":\"x\"}}"));
        Assert.True(won.HasWon && !won.HasLost && !won.IsDraw);
        Assert.Equal((15, "Arena"), (won.bClintz, won.gameRoom.GetName()));
        // The non-numeric ko value x reads as 0, while an absent key below gives an empty string
        // and -1.
        Assert.Equal(("30", 30, 0), (won.GetPointsDetails("victory"), won.GetPointsDetailsN("victory"), won.GetPointsDetailsN("ko")));
        Assert.Equal(("", -1), (won.GetPointsDetails("time"), won.GetPointsDetailsN("time")));
        Assert.True(new GameResult(Json("{\"gameResult\":\"lose\"}")).HasLost);
        Assert.True(new GameResult(Json("{\"gameResult\":\"draw\"}")).IsDraw);
    }

    [Fact]
    public void FriendFlowReadsPlayerTextsAndSortsNewestDayFirst()
    {
        // Name and texts are URL-decoded; the first text/plain entry is the title and the rest are
        // joined with a full stop and a space, giving a. b!.
        FriendFlow older = new FriendFlow(Json("{\"player\":{\"id\":12,\"name\":\"Ann%20B\"},\"new\":true,\"date\":\"2020-03-04 23:00:00\",\"text/plain\":[\"Big%20win\",\"a\",\"b%21\"]}"));
        // A lone text entry leaves GetText empty.
        FriendFlow newer = new FriendFlow(Json("{\"player\":{\"id\":12},\"date\":\"2020-03-05 01:00:00\",\"text/plain\":[\"T\"]}"));
        Assert.Same(older.GetPlayer(), newer.GetPlayer());
        Assert.Equal(("Ann B", "Big win", "a. b!", ""), (older.GetPlayerName(), older.GetTitle(), older.GetText(), newer.GetText()));
        List<FriendFlow> flows = new List<FriendFlow> { older, newer };
        // The entry with the later timestamp sorts first.
        flows.Sort();
        Assert.Same(newer, flows[0]);
    }

    [Fact]
    public void SoloLevelsPackReadsLevelsAndPictures()
    {
        SoloLevelsPack pack = new SoloLevelsPack(Json("{\"id\":7,\"name\":\"Docks\",\"cost\":50,\"isUnlocked\":true,\"codename\":\"abc\",\"levels\":[{\"id\":31,\"battleRule\":{\"id\":20,\"name\":\"solo\"},\"victories\":2,\"gold\":true},{\"id\":32,\"battleRule\":{\"id\":20,\"name\":\"solo\"}}]}"));
        // AddRoom with a known id returns the room the pack already registered as its second
        // level.
        Assert.Same(UrbanRooms.Instance.AddRoom(Json("{\"id\":32}"), false), pack.GetLevels()[1]);
        Assert.Equal((7, "Docks", 50, true), (pack.GetId(), pack.GetName(), pack.GetCost(), pack.Unlocked()));
        Assert.Equal(UrbanImageLoader.STATICS_HOST + "/urimages/illustration/solo/abc_btn.png", pack.GetBtnPictureURL());
        Assert.Equal(UrbanImageLoader.STATICS_HOST + "/urimages/illustration/solo/abc_vig.jpg", pack.GetIllustrationPictureURL());
        // Only level 31 has victories and gold, so one level counts as completed and the pack is
        // not full gold.
        Assert.Equal((2, 1, false), (pack.GetLevelsCount(), pack.GetCompletedLevelsCount(), pack.IsFullGold()));
        // IsFullGold is worked out on each call, so setting gold on the level flips it.
        pack.GetLevels()[1].gold = true;
        Assert.True(pack.IsFullGold());
    }

    [Fact]
    public void PlayerInBattleTakesTheRegisteredGuildAndKeepsDisplayedValuesAboveZero()
    {
        Player known = UrbanPlayers.Instance.AddPlayerByProperties(Json("{\"id\":50,\"guild\":{\"id\":6,\"name\":\"Owls\"}}"));
        PlayerInBattle fighter = new PlayerInBattle(Json("{\"player\":{\"id\":50,\"name\":\"Zed\",\"level\":4}}"), 1, 10);
        // Name and level come from the fighter's own data, the guild from the registered player
        // 50.
        Assert.Equal(("Zed", 4L, "Owls"), (fighter.Name, fighter.Level, fighter.GetGuild().GetName()));
        Assert.Same(known.GetGuild(), fighter.GetGuild());
        fighter.UsedPillz = 3;
        // The expected 7 is the constructor's 10 less the 3 pillz used.
        Assert.Equal(7, fighter.DisplayedPillz);
        fighter.DisplayedPillz = 0;
        fighter.DisplayedLife = 1;
        // Both decreases stop at 0: life 1 lowered twice and pillz 0 lowered once.
        fighter.DecreaseDisplayedLife();
        fighter.DecreaseDisplayedLife();
        fighter.DecreaseDisplayedPillz();
        Assert.Equal((0, 0), (fighter.DisplayedLife, fighter.DisplayedPillz));
    }

    [Fact]
    public void PlayerReadsItsRecord()
    {
        Player p = new Player(Json("{\"id\":60,\"name\":\"Jo%20Jo\",\"bio\":\"Hi%21\",\"currentChampionModes\":[\"elo\"],\"nextChampionModes\":[],\"bronzeTokenz\":2,\"unchallengeable_counter\":2,\"dailyReward\":{\"nb_rounds_won\":1},\"xpReserve\":{\"value\":5,\"max\":10}}"));
        Assert.Equal(("Jo Jo", "Hi!"), (p.Name, p.Bio));
        Assert.Equal(new[] { "elo" }, p.CurrentChampionsModes);
        Assert.Empty(p.NextChampionsModes);
        p.SetTokenz(4, TOKENZ_TYPE.gold);
        // Silver was never set and reads as -1.
        Assert.Equal((2, 4, -1), (p.GetTokenz(TOKENZ_TYPE.bronze), p.GetTokenz(TOKENZ_TYPE.gold), p.GetTokenz(TOKENZ_TYPE.silver)));
        // Each call counts down: from unchallengeable_counter 2 it answers false, false, then
        // true.
        Assert.Equal(new[] { false, false, true }, new[] { p.IsChallengeableCounter(), p.IsChallengeableCounter(), p.IsChallengeableCounter() });
        Assert.True(p.HasDailyReward());
        Assert.Equal(1, p.DailyPlayerReward.NbRoundsWon);
        XPReserve reserve = p.GetXPReserve();
        // SetProperties updates the existing XPReserve in place, so the earlier reference sees 7.
        p.SetProperties(Json("{\"xpReserve\":{\"value\":7,\"max\":10}}"));
        Assert.Same(reserve, p.GetXPReserve());
        Assert.Equal((7, 10), (reserve.Value, reserve.Max));
    }

    [Fact]
    public void ModelsWithTheirOwnHandlingReadTheirData()
    {
        News news = new News(Json("{\"title\":\"T\",\"pictureURL\":\"http://x/p.png\"}"));
        Assert.Equal(("http://x/p.png", ""), (news.pictureURL, news.title));
        Assert.NotNull(news.GetPicture());
        MissionPrize prize = new MissionPrize(Json("{\"name\":\"Card\",\"kind_of_prize\":\"character\",\"id_or_quantity\":3,\"character\":{\"id\":77,\"name\":\"Kit\"}}"));
        Assert.Equal(("Card", "character", 3, "Kit"), (prize.Name, prize.KindOfPrize, prize.IdOrQuantity, prize.Character.GetName()));
        RewardCard card = new RewardCard(Json("{\"type\":\"card\",\"id_perso\":4,\"character\":{\"name\":\"Kit\"}}"));
        Assert.Equal(("card", 4L, "Kit"), (card.type, card.id_perso, card.GetCard().GetName()));
        Assert.Null(new RewardCard().GetCard());
        Mail mail = new Mail(Json("{\"messageID\":3,\"messageSubject\":\"Hi\",\"messageTimestamp\":3600,\"isReaded\":true,\"otherPlayer\":{\"id\":70,\"name\":\"Al\"}}"));
        Assert.Equal((3, "Hi", true), (mail.Id, mail.GetSubject(), mail.IsReaded()));
        // messageTimestamp is Unix seconds: 3600 is one hour after the epoch, shown in local time
        // with the "f" pattern.
        Assert.Equal(new DateTime(1970, 1, 1, 1, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("f"), mail.GetDate());
        Assert.Same(UrbanPlayers.Instance.GetPlayerByID(70), mail.GetPlayer());
        // IsOpen is false with only round data, and true when dailyRewardNextTime or is_open is
        // set.
        Assert.False(new DailyPlayerReward(Json("{\"nb_rounds_won\":2}")).IsOpen());
        Assert.True(new DailyPlayerReward(Json("{\"dailyRewardNextTime\":5}")).IsOpen());
        Assert.True(new DailyPlayerReward(Json("{\"is_open\":true}")).IsOpen());
    }
}
