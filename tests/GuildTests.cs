/*
 * Tests guild screens and guild data. Covered are creation with field checks and confirmation, the
 * admin champions tab, leaving a guild, the bonus point button, and building a guild from player
 * data. Scene() builds the game root with a hidden guild menu, sound, popups and the local player.
 * Popup<T>() then picks popups out of the shared manager by type. The flow tests register replies
 * just before validating an ask popup, because the request is only sent on validation. They then
 * poll for the resulting info or error popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GuildTests : GameTest
{
    private PopupMng popups;
    /// <summary>
    /// Captured from the menu controller and hidden in Scene(), so the tests can check it is
    /// reopened after creating or leaving a guild.
    /// </summary>
    private GameObject guildMenu;

    private T Popup<T>() where T : AbstractPopup
    {
        // Returns the first popup of type T in the manager's list, whether or not it is shown.
        // First throws if the list has none.
        return (T)popups.popups.First(p => p is T);
    }

    /// <summary>
    /// By default the player belongs to guild 9 with grade 5. Callers pass other JSON for a player
    /// with no guild.
    /// </summary>
    private void Scene(string player = "{\"id\":1,\"name\":\"Rex\",\"guild\":{\"id\":9,\"name\":\"Owls\",\"grade\":5}}")
    {
        Make<UrbanGame>(setup: g => g.MenuController = Make<MenuController>(setup: m => (guildMenu = m.guildMenu).SetActive(false)));
        Make<SoundManager>();
        popups = SceneBuilder.MakePopups();
        LocalPlayer(player);
    }

    private static Items List(string json)
    {
        // Decode must yield a List<object> for a JSON array. Any other shape makes the cast throw.
        return new Items((List<object>)Decode(json));
    }

    [Fact]
    public void CreatingAGuildChecksTheFieldsAsksAndJoinsTheNewGuild()
    {
        Scene("{\"id\":1,\"name\":\"Rex\"}");
        CreateGuildSubView view = Make<CreateGuildSubView>();
        view.OnCreateGuild();
        // Validation checks the name before the description. Each error popup returns focus to the
        // field at fault, whether it is validated or closed.
        Assert.Equal("You must provide a name to set up a guild", Popup<ErrorPopup>().errorText.text);
        Popup<ErrorPopup>().OnValidation();
        Assert.True(view.guildName.isFocused);
        view.guildName.text = "Owls";
        view.OnCreateGuild();
        Assert.Equal("You must write a description to set up a guild", Popup<ErrorPopup>().errorText.text);
        Popup<ErrorPopup>().OnClose();
        Assert.True(view.guildDescritpion.isFocused);

        view.guildDescritpion.text = "Night birds";
        view.OnCreateGuild();
        // The confirmation only appears once both fields are filled, and it quotes the guild name.
        Assert.Equal("Do you want to set up guild Owls", Popup<AskPopup>().askText.text);
        Reply("guilds.createGuild", "{}");
        Reply("general.getPlayer", "{\"id\":1,\"guild\":{\"id\":9,\"name\":\"Owls\",\"grade\":5}}");
        Popup<AskPopup>().OnValidation();
        Until(() => Popup<InfoPopup>().gameObject.activeSelf);
        Assert.Equal("You have successfully set up your guild", Popup<InfoPopup>().infoText.text);
        // Creation is followed by a player refresh. The guild the player ends up with comes from
        // that refresh reply, and the description is sent as a request parameter.
        Assert.Equal(new[] { "guilds.createGuild", "general.getPlayer" }, Server.Calls.Select(c => c.name));
        Assert.Equal("Night birds", (string)Server.Calls[0].parameters["description"]);
        Assert.Equal("Owls", UrbanPlayers.Instance.Player.GetGuild().GetName());
        Assert.True(guildMenu.activeSelf);

        // A second attempt with a server error shows the server's message. The short run checks
        // that no success popup appears afterwards.
        Reply("guilds.createGuild", "{\"error\":true,\"errorMsg\":\"Name taken\"}");
        view.OnCreateGuild();
        Popup<AskPopup>().OnValidation();
        Until(() => Popup<ErrorPopup>().errorText.text == "Name taken");
        Run(0.2f);
        Assert.True(Popup<ErrorPopup>().gameObject.activeSelf && !Popup<InfoPopup>().gameObject.activeSelf);
    }

    [Fact]
    public void AdminChampionsTabListsTheChampionsOfEachModeAndValidateSaves()
    {
        Scene();
        // Each battle rule adds a mode, and the tab lists one row per mode in the order added.
        UrbanRooms.Instance.AddBattleRule(Json("{\"id\":3,\"name\":\"Arcade\"}"));
        UrbanRooms.Instance.AddBattleRule(Json("{\"id\":4,\"name\":\"Duel\"}"));
        // With the modes at ids 3 and 4, mode 3 has two current champions and mode 4 none. The
        // next-champion lists put the first member on both modes and the second on none.
        UrbanPlayers.Instance.Player.GetGuild().SetMembers(List("[{\"id\":2,\"name\":\"Kate\",\"currentChampionModes\":[3],\"nextChampionModes\":[3,4]},"
            + "{\"id\":3,\"name\":\"Max\",\"currentChampionModes\":[3],\"nextChampionModes\":[]}]"));
        // The row prefab is inactive, so rows are read with includeInactive true.
        AdminChampionsTab tab = Make<AdminChampionsTab>(setup: t => t.gameModeChampsItemPrefab = Make<GameModeChampsItem>(active: false).gameObject);
        AdminGuildSubView view = Make<AdminGuildSubView>(setup: v => v.startingTab = v.championsTab = tab);
        Assert.True(tab.tabToggle.isOn);
        Assert.False(view.validateChangesButton.interactable);
        view.SelectTab(tab);
        Frames.Step(0.02f);
        GameModeChampsItem[] rows = tab.gameModeChampsContainer.GetComponentsInChildren<GameModeChampsItem>(true);
        Assert.Equal(new[] { "Arcade", "Duel" }, rows.Select(r => r.gameModeTxt.text));
        // Current champions are joined with ", ", and a mode with nobody shows "None".
        Assert.Equal(new[] { "Kate, Max", "None" }, rows.Select(r => r.currentChampionsTxt.text));
        Assert.Equal(new[] { "Kate", "Kate" }, rows.Select(r => r.nextChamionsTxt.text));
        view.OnChangeOption();
        // The validate button is enabled only after an option changes. Saving disables it again.
        Assert.True(view.validateChangesButton.interactable);
        view.ValidateChanges();
        Assert.False(view.validateChangesButton.interactable);
    }

    [Fact]
    public void LeavingTheGuildAsksSendsAndClearsItUnlessTheServerRefuses()
    {
        Scene();
        AdminGuildSubView view = Make<AdminGuildSubView>(setup: v => v.startingTab = Make<AdminChampionsTab>());
        Player player = UrbanPlayers.Instance.Player;
        // A refusal shows the server message and leaves the player's guild in place.
        Reply("guilds.leaveGuild", "{\"error\":true,\"errorMsg\":\"Founders stay\"}");
        view.LeaveGuild();
        Assert.Equal("Are you sure you want to leave this guild?", Popup<AskPopup>().askText.text);
        Popup<AskPopup>().OnValidation();
        Until(() => Popup<ErrorPopup>().errorText.text == "Founders stay");
        Assert.NotNull(player.GetGuild());

        Reply("guilds.leaveGuild", "{}");
        view.LeaveGuild();
        Popup<AskPopup>().OnValidation();
        Until(() => Popup<InfoPopup>().gameObject.activeSelf);
        Assert.Equal("You have successfully left your Guild", Popup<InfoPopup>().infoText.text);
        Assert.Null(player.GetGuild());
        // After a successful leave, the guild is cleared, the grade drops to -1, and the guild
        // menu is shown again.
        Assert.Equal(-1, player.GuildGrade);
        Assert.True(guildMenu.activeSelf);
    }

    [Fact]
    public void BonusButtonCountsPointsUpToTheMaximum()
    {
        GuildBonusButton button = Make<GuildBonusButton>();
        button.SetBonus(new GuildBonus(Json("{\"id\":7,\"currentLevel\":2,\"maxLevel\":5,\"pictureURL\":\"http://img/xp.png\"}")));
        // The loaded sprite is named after the picture URL, which lets the test check which
        // picture was requested.
        Assert.Equal("http://img/xp.png", button.bonusPicture.sprite.name);
        Assert.Equal("2/5", button.scoreText.text);
        // AddOne returns true while a point could be added. It goes from 2/5 to 3/5 and on to 5/5,
        // and returns false once at the maximum, where the count stays.
        Assert.True(button.AddOne());
        Assert.Equal("3/5", button.scoreText.text);
        button.AddOne();
        Assert.True(button.AddOne());
        Assert.False(button.AddOne());
        Assert.Equal("5/5", button.scoreText.text);
        // Reset goes to zero, not back to the starting level.
        button.Reset();
        Assert.Equal("0/5", button.scoreText.text);
    }

    [Fact]
    public void GuildFromServerDataGivesRightsMembersFounderBonusesAndDate()
    {
        // gradesRights maps a grade, written as a string key, to its right names. Grade 4 may kick
        // and edit; grade 5 may edit bonuses.
        Player player = LocalPlayer("{\"id\":1,\"guild\":{\"id\":9,\"grade\":4,\"dateCreation\":1500033600,"
            + "\"gradesRights\":{\"4\":[\"kick\",\"edit\"],\"5\":[\"bonuses\"]},\"bonusTypesList\":[{\"id\":1,\"title\":\"XP\",\"maxLevel\":5}]}}");
        Guild guild = player.GetGuild();
        // Adding properties for a guild id that already exists returns the same instance and fills
        // in the name.
        Assert.Same(guild, UrbanGuilds.Instance.AddGuildByProperties(Json("{\"id\":9,\"name\":\"Owls\"}")));
        Assert.Equal("Owls", guild.GetName());
        Assert.True(player.HasGuildRight(Guild.GRADE_RIGHT_KICK_MEMBERS));
        Assert.False(player.HasGuildRight(Guild.GRADE_RIGHT_EDIT_BONUSES));
        // The creation timestamp is formatted as day/month/year.
        Assert.Equal("14/07/2017", guild.GetDateCreation());
        Assert.Equal("XP", guild.GetBonuses().Single().title);

        guild.SetMembers(List("[{\"id\":2,\"name\":\"Kate\",\"guild\":{\"id\":9,\"grade\":3}},{\"id\":3,\"name\":\"Max\",\"guild\":{\"id\":9,\"grade\":5}}]"));
        // The founder is the member with grade 5.
        Assert.Equal("Max", guild.GetFounder().Name);
        // Each member's rights follow that member's own grade. Grade 3 has no entry, so it has no
        // rights.
        Assert.False(guild.GetMembers()[0].HasGuildRight(Guild.GRADE_RIGHT_KICK_MEMBERS));
        Assert.True(guild.GetMembers()[1].HasGuildRight(Guild.GRADE_RIGHT_EDIT_BONUSES));

        // Rights are looked up from the current grade, so lowering it removes kick. After
        // CleanGuild the player has no rights at all.
        player.GuildGrade = 1;
        Assert.False(player.HasGuildRight(Guild.GRADE_RIGHT_KICK_MEMBERS));
        player.CleanGuild();
        Assert.False(player.HasGuildRight(Guild.GRADE_RIGHT_KICK_MEMBERS));
    }
}
