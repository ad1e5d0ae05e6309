/*
 * Checks the profile view against a canned players.getPlayerProfile reply, then nickname and bio
 * editing, and the login screen. The constructor makes a TopMenuBar and a local player with an
 * empty bio; the Profile helper queues the reply, builds the view and waits for the level text,
 * since loading is asynchronous.
 */
using Facebook.Unity;
using TMPro;
using UnityEngine;
using Xunit;

public class ProfileTests : SceneTest
{
    private readonly Player _player;

    public ProfileTests()
    {
        Make<TopMenuBar>();
        _player = LocalPlayer("{\"id\":1,\"name\":\"Rex\",\"bio\":\"\"}");
    }

    /// <summary>
    /// guild is spliced into the player object just before its closing brace, so a test can add a
    /// guild field or leave it out.
    /// </summary>
    private ProfileSubViews Profile(string guild = "")
    {
        Reply("players.getPlayerProfile", "{\"player\":{\"id\":1,\"name\":\"Rex\",\"grade\":\"Boss\",\"level\":12,\"currentLevelPoints\":30,\"nextLevelPoints\":100,\"pictureURL\":\"p.png\"" + guild
            + "},\"playerProfile\":{\"battlePoints\":700,\"fights\":41,\"missions\":{\"completion\":\"8/10\",\"points\":950},\"rankings\":{\"general\":{\"overall\":{\"international\":12,\"national\":3}},\"elo\":\"1500\"},"
            + "\"collectionCompletion\":\"25/120\",\"collectionCompletionPercentage\":\"21%\"}}");
        ProfileSubViews view = Make<ProfileSubViews>(setup: v =>
        {
            v.xpBar = Make<XPBar>("XPBar", v.transform);
            v.gameModePrefab = Make<TextMeshProUGUI>("GameMode").gameObject;
            // Both input fields start hidden, as they are shown only while editing.
            v.pseudoInputField.gameObject.SetActive(false);
            v.bioInputField.gameObject.SetActive(false);
        });
        Until(() => view.levelTxt.text == "12");
        return view;
    }

    [Fact]
    public void TheProfileShowsTheServerProfile()
    {
        ProfileSubViews view = Profile(",\"guild\":{\"id\":5,\"name\":\"Owls\"}");
        Assert.Equal(1, (long)Sent("players.getPlayerProfile")["playerID"]);
        // The XP bar shows currentLevelPoints and nextLevelPoints as 30 / 100.
        Assert.Equal("700 41 950 8/10 25/120 21% Boss 30 / 100", string.Join(" ", view.battlePointsTxt.text, view.victoriesTxt.text, view.missionsPointsTxt.text,
            view.missionsDoneTxt.text, view.collectionCompletion.text, view.collectionPercentageTxt.text, view.gradeTxt.text, view.xpBar.valueTxt.text));
        // The game-mode list holds the international and national general ranks, then the ELO
        // ranking.
        Assert.Equal(new[] { "12", "3", "1500" }, System.Array.ConvertAll(view.gameModesContent.GetComponentsInChildren<TextMeshProUGUI>(), t => t.text));
        Assert.Equal("p.png", view.profilPicture.sprite.name);
        // The own name and the empty bio's placeholder are wrapped in blue colour tags.
        Assert.Equal("<color=blue>Rex</color>", view.pseudoTxt.text);
        Assert.Equal("<color=blue>[No description]</color>", view.bioText.text);
        Assert.True(view.guildBand.activeSelf);
        Assert.Equal("Owls", view.guildName.text);
        // Re-enabling the view fetches the profile again; the list still has three entries
        // afterwards, so old entries are not kept.
        view.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        Until(() => Server.Calls.FindAll(c => c.name == "players.getPlayerProfile").Count == 2 && !UrbanGame.Instance.IsNetworkLoading);
        Frames.Step(0.02f);
        Assert.Equal(3, view.gameModesContent.childCount);
    }

    [Fact]
    public void ANewNicknameIsSavedAndShownEverywhere()
    {
        ProfileSubViews view = Profile();
        Assert.False(view.guildBand.activeSelf);
        // Ending an edit with the name unchanged sends nothing, which the final count of two calls
        // confirms.
        view.OnEditPseudo();
        view.OnEndEditPseudo();
        Assert.Equal("Rex", _player.Name);
        view.OnEditPseudo();
        Assert.Equal("Rex", view.pseudoInputField.text);
        view.pseudoInputField.text = "NewName";
        // A refused name shows the server's errorMsg in an ErrorPopup and leaves the input field
        // open for another try.
        Reply("players.setNickname", "{\"error\":true,\"errorMsg\":\"Name taken\"}");
        view.OnEndEditPseudo();
        Until(() => Shown<ErrorPopup>() != null);
        Assert.Equal("Name taken", Shown<ErrorPopup>().errorText.text);
        Assert.True(view.pseudoInputField.gameObject.activeSelf);
        Reply("players.setNickname", "{}");
        view.OnEndEditPseudo();
        // A success updates the local player, the view and the top bar.
        Until(() => _player.Name == "NewName");
        Assert.Equal("NewName", (string)Sent("players.setNickname")["nickname"]);
        Assert.Equal("NewName", view.pseudoTxt.text);
        Assert.Equal("NewName", TopMenuBar.Instance.pseudoTxt.text);
        Assert.Equal(2, Server.Calls.FindAll(c => c.name == "players.setNickname").Count);
    }

    [Fact]
    public void AClearedBioIsSavedEmpty()
    {
        // One queued reply answers both setBio calls below.
        Reply("players.setBio", "{}");
        ProfileSubViews view = Profile();
        view.OnEditBio();
        // Editing an empty bio starts from the placeholder text.
        Assert.Equal("[No description]", view.bioInputField.text);
        view.OnEndEditBio();
        view.OnEditBio();
        view.bioInputField.text = "Hello";
        view.OnEndEditBio();
        Frames.Step(0.02f);
        Assert.False(UrbanGame.Instance.IsNetworkLoading);
        Until(() => _player.Bio == "Hello");
        view.OnEditBio();
        // Typing the placeholder itself is saved as an empty bio.
        view.bioInputField.text = "[No description]";
        view.OnEndEditBio();
        Until(() => view.bioText.text == "[No description]");
        Assert.Equal("", (string)Sent("players.setBio")["bio"]);
        Assert.Equal(2, Server.Calls.FindAll(c => c.name == "players.setBio").Count);
    }

    [Fact]
    public void TheLoginScreenShowsItsPopupsAndTheFacebookRefusal()
    {
        Make<FBMng>();
        Selravex.Vendetta.LoginScreen screen = Make<Selravex.Vendetta.LoginScreen>(setup: s =>
        {
            s.loginPopup = Make<LoginPopup>("LoginPopup", s.transform, null, false);
            s.signupPopup = Make<LoginPopup>("SignupPopup", s.transform, null, false);
        });
        Frames.Step(0.02f);
        // After one frame the login screen has started the HUB music.
        Assert.Equal("HUB", SoundManager.Instance.currentMusic);
        screen.OnMainLoginButton();
        Assert.True(screen.loginPopup.gameObject.activeSelf);
        screen.OnMainSignUpButton();
        Assert.True(screen.signupPopup.gameObject.activeSelf);
        // Without Facebook available, the login attempt ends in an ErrorPopup holding
        // FB.NotAvailable.
        screen.OnFBLogin();
        Until(() => Shown<ErrorPopup>() != null);
        Assert.Equal(FB.NotAvailable, Shown<ErrorPopup>().errorText.text);
    }
}
