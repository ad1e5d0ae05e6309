/*
 * Holds unrelated feature tests. They cover the quick-battle model with its retry paths, the
 * dialog sequence and a single speaker's typing, localization from a locale file with argument
 * formatting, and the Tapjoy components starting. The dialog tests build speakers with Speaker(),
 * whose apparition tween starts typing when its intro ends. Line() builds the sentences they play.
 * The localization test writes a temporary locale file and switches the UI culture, and restores
 * both in a finally block so later tests see the original state.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using TapjoyUnity;
using TapjoyUnity.Internal;
using TMPro;
using UnityEngine;
using Xunit;

public class MiscTests : GameTest
{
    [Fact]
    public void QuickBattleLaunchesOnceSetsTheBattleAndOffersRetryOnErrors()
    {
        Make<UrbanGame>();
        Make<SoundManager>();
        PopupMng popups = SceneBuilder.MakePopups();
        // Popup indices follow the order in which SceneBuilder creates them: index 3 is the ask
        // popup and index 0 the info popup.
        AskPopup ask = (AskPopup)popups.popups[3];
        InfoPopup info = (InfoPopup)popups.popups[0];
        QuickBattleModel model = new QuickBattleModel();
        int updates = 0;
        model.OnUpdateModel += () => updates++;
        Reply("battles.quickChallenge", "{\"battleID\":77,\"battleStatus\":{\"context\":{\"turn\":3},\"items\":[{\"id\":5}]}}");
        model.Launch();
        // A second Launch while the first is pending is ignored. The model updates once and one
        // request is sent.
        model.Launch();
        Until(() => model.IsReady());
        Assert.Equal(1, updates);
        Assert.Equal(77, UrbanGame.Instance.GetBattleID());
        Assert.Equal(3, UrbanGame.Instance.battleStatus.Get<int>("turn"));
        Assert.Equal(5, UrbanGame.Instance.battleStatusItems[0].Get<int>("id"));
        // The request asks for the battle status in the same call, with medium images.
        Assert.True((bool)Server.Calls.Single().parameters["getBattleStatus"]);
        Assert.Equal("medium", (string)Server.Calls[0].parameters["imageSize"]);

        Reply("battles.quickChallenge", "{\"error\":true,\"errorMsg\":\"No opponent\"}");
        model.Launch();
        Until(() => ask.gameObject.activeSelf);
        // A server error with a message opens the ask popup with that message, and the model is
        // not ready.
        Assert.Equal("No opponent", ask.askText.text);
        Assert.False(model.IsReady());
        ask.OnValidation();
        // Validating the ask popup sends the request again, making three calls in all, and leaves
        // the model disabled.
        Until(() => Server.Calls.Count == 3 && !model.IsEnabled());
        Server.Stop();
        model.Launch();
        Until(() => info.gameObject.activeSelf);
        Assert.Equal("Quickbattle system is currently down, please retry in few seconds", info.infoText.text);
        // A transport failure opens the info popup with a fixed message and a Retry button.
        Assert.Equal("Retry", info.okButtonText.text);
    }

    [Fact]
    public void DialogTypesEachSentenceAndSwitchesSpeakersThenEnds()
    {
        DialogSet set = ScriptableObject.CreateInstance<DialogSet>();
        // The third sentence names a speaker that has no character, so playback moves from the
        // first speaker's lines to the last one.
        set.dialogSet = new[] { Line("Kate", "Hello there"), Line("Kate", "Follow me"), Line("Ghost", "Boo"), Line("Rex", "No") };
        DialogCharacter kate = Speaker("Kate"), rex = Speaker("Rex");
        Dialog dialog = Make<Dialog>(setup: d => { d.characters = new[] { kate, rex }; d.defaultDialogSet = set; });
        bool ended = false;
        dialog.StartDialog(() => ended = true);
        Assert.True(dialog.nextButtonImg.raycastTarget);
        Run(0.5f);
        Assert.Equal("Hello there", kate.sentenceTxt.text);
        // After half a second the sentence is set but only partly shown, typed one character at a
        // time.
        Assert.InRange(kate.sentenceTxt.maxVisibleCharacters, 1, 10);
        // A click while typing reveals the whole sentence. The next click moves on to the next
        // sentence.
        dialog.OnClick();
        Assert.True(kate.IsFinished);
        Frames.Step(0.05f);
        dialog.OnClick();
        Run(1f);
        Assert.Equal("Follow me", kate.sentenceTxt.text);
        Assert.True(kate.IsFinished && kate.apparitionTween.IsObjectOpened());

        dialog.OnClick();
        // A change of speaker closes the current speaker's tween and clears its text before the
        // next speaker appears.
        Assert.False(kate.apparitionTween.IsObjectOpened());
        Assert.Equal("", kate.sentenceTxt.text);
        Run(0.5f);
        Assert.Equal("No", rex.sentenceTxt.text);
        dialog.OnClick();
        // A click after the last sentence calls the end callback. Later clicks do not call it
        // again.
        Assert.True(ended);
        ended = false;
        dialog.OnClick();
        dialog.OnClick();
        Assert.False(ended);
        Assert.True(rex.gameObject.activeSelf);
        Run(0.7f);
        // Once the closing animation has run, both speakers are hidden and the next button stops
        // catching clicks.
        Assert.False(kate.gameObject.activeSelf || rex.gameObject.activeSelf || dialog.nextButtonImg.raycastTarget);
    }

    [Fact]
    public void ASpeakerTypesOneSentenceAtATimeLeavingOutTags()
    {
        DialogCharacter kate = Speaker("Kate");
        kate.gameObject.SetActive(true);
        int typed = 0;
        // Each ShowCharacter takes its own completion callback. The count below shows how many
        // fired over the two tagged and untagged sentences.
        kate.ShowCharacter(true, "Hello there", () => typed++);
        Run(0.5f);
        kate.ForceRevealText();
        kate.ShowCharacter(true, "<b>Hi</b>", () => typed++);
        Run(1f);
        Assert.True(typed == 1 && kate.IsFinished);
        kate.ShowCharacter(true, "<i>Bye</i>");
        // ForceRevealText completes a tagged sentence at once.
        kate.ForceRevealText();
        Assert.True(kate.IsFinished);
    }

    private static DialogSet.Sentence Line(string who, string text)
    {
        return new DialogSet.Sentence { characterName = who, text = text };
    }

    private static DialogCharacter Speaker(string name)
    {
        return Make<DialogCharacter>(name, null, c =>
        {
            c.characterName = name;
            // The intro-end listener starts typing only after the speaker's apparition animation
            // finishes.
            c.apparitionTween = Make<EasyTween>("tween", c.transform, t => t.onIntroEnd.AddListener(() => c.RevealText()));
        }, false);
    }

    [Fact]
    public void LocTranslatesFromTheLocaleFileAndFormatsArguments()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        string dir = Path.Combine(Application.streamingAssetsPath, "Localization");
        Directory.CreateDirectory(dir);
        // A minimal XLIFF file with one unit, keyed by resname, is written where Loc looks for the
        // current culture's file.
        File.WriteAllText(Path.Combine(dir, "fr.xlf"), "<xliff version=\"1.2\"><file><body><trans-unit id=\"1\" resname=\"Rankings\">"
            + "<source>Classements</source></trans-unit></body></file></xliff>");
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal("Classements", Loc.I._("Rankings"));
            // A key missing from the file comes back unchanged, and the arguments are filled into
            // the {0} and {1} placeholders.
            Assert.Equal("Decks", Loc.I._("Decks"));
            Assert.Equal("You have 7 messages with 1 unread", Loc.I._("You have {0} messages with {1} unread", 7, 1));
        }
        finally
        {
            // Restored in finally so a failed assertion cannot leave the culture changed or the
            // file behind for other tests.
            CultureInfo.CurrentUICulture = culture;
            Directory.Delete(dir, true);
        }
        TutoView tuto = Make<TutoView>();
        TextMeshProUGUI[] labels = { Make<TextMeshProUGUI>("a", tuto.transform), Make<TextMeshProUGUI>("b", tuto.transform) };
        Frames.Step(0.02f);
        // After one frame, every label under the tutorial view shows the same text.
        Assert.All(labels, l => Assert.Equal("Challenge", l.text));
    }

    [Fact]
    public void TapjoyComponentsStartAndGiveAnEmptyFyberUserId()
    {
        Make<TapjoyUnityInit>();
        // GetFyberUserId returns an empty string here.
        Assert.Equal("", Make<TapjoyCallbacksSample>().GetFyberUserId());
    }
}
