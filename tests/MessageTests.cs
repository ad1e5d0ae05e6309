/*
 * Tests the private mailbox: page loading with counters and navigation, reading, answering and
 * deleting a mail, and sending from the new-message popup. Mailbox() builds popups, sound, blur
 * and the player, and registers a three-mail page reply. It then builds the view around a row
 * template and a new-message popup, and by default loads the first page and waits for its rows.
 * Call() renders a recorded request as its name plus chosen parameters. The assertions read
 * Server.Calls by index, so they depend on the order in which requests are sent.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MessageTests : GameTest
{
    private MessagesView Mailbox(bool load = true)
    {
        SceneBuilder.MakePopups();
        Make<SoundManager>();
        Make<CameraEffectMng>();
        LocalPlayer("{\"id\":1,\"name\":\"Rex\"}");
        // The header reports three pages, one unread and seven messages in total. The first mail
        // is unread and the other two are read, and mails 1 and 3 come from the same sender.
        Reply("players.getPrivatesMessages", "{\"totalCountPages\":3,\"unreadMessagesTotal\":1,\"nbTotalMessages\":7}",
            "[" + Mail(1, "Hi", false, 2, "Zed") + "," + Mail(2, "Welcome", true, 3, "Kate") + "," + Mail(3, "Again", true, 2, "Zed") + "]");
        Transform shelf = new GameObject("Prefabs").transform;
        // The template sits under an inactive parent, so Rows(), which only finds active
        // components, never counts it.
        shelf.gameObject.SetActive(false);
        MessageItem row = Make<MessageItem>("Row", shelf, r =>
        {
            r.gameObject.AddComponent<CanvasGroup>();
            r.answerInputField.placeholder = r.answerInputField.gameObject.AddComponent<Text>();
            Make<TextMeshProUGUI>("Label", r.sendButton.transform);
        });
        MessagesView view = Make<MessagesView>(null, null, v =>
        {
            v.prefabMailItem = row.gameObject;
            // The pagination panel is moved into the mail panel so it sits after the rows. With
            // three rows it ends at sibling index 3.
            v.paginationPanel.SetParent(v.contentMailPanel, false);
            v.notificationIcon = Make<NotificationIcon>("Badge", v.transform, null, false);
            v.popupNewMessage = Make<PopupNewMessage>(null, v.transform, p =>
            {
                p.gameObject.AddComponent<RectTransform>();
                foreach (InputField field in new[] { p.toTxtField, p.subjectTxtField, p.mailTxtField })
                {
                    // Every field change re-runs the popup's check, so setting text in a test
                    // updates the send button.
                    field.onValueChanged.AddListener(_ => p.OnValueChange());
                }
            }, false);
        });
        // Without loading, no request is sent and the view stays empty.
        if (load)
        {
            view.RefreshMessageList();
            Until(() => Rows(view).Length == 3);
        }
        return view;
    }

    private static string Mail(int id, string subject, bool read, int from, string name)
    {
        // Builds one mail in the reply format, with its read flag under the key isReaded and the
        // sender nested as otherPlayer.
        return "{\"messageID\":" + id + ",\"messageSubject\":\"" + subject + "\",\"messageBody\":\"Body " + id + "\",\"messageTimestamp\":0,\"isReaded\":"
            + (read ? "true" : "false") + ",\"otherPlayer\":{\"id\":" + from + ",\"name\":\"" + name + "\",\"pictureURL\":\"p.png\"}}";
    }

    /// <summary>
    /// Single throws unless exactly one error popup exists in the manager.
    /// </summary>
    private static ErrorPopup Error => PopupMng.Instance.popups.OfType<ErrorPopup>().Single();

    private static MessageItem[] Rows(MessagesView view)
    {
        return view.contentMailPanel.GetComponentsInChildren<MessageItem>();
    }

    private string Call(int index, params string[] keys)
    {
        return Server.Calls[index].name + " " + string.Join(" ", keys.Select(k => Server.Calls[index].parameters[k].ToString()));
    }

    [Fact]
    public void TheMailboxShowsThePageWithCountersAndTurnsPages()
    {
        MessagesView view = Mailbox();
        // Pages are zero-based, and five mails are asked for per page.
        Assert.Equal("players.getPrivatesMessages 0 5", Call(0, "page", "nbPerPage"));
        Assert.Equal("You have 7 messages with 1 unread", view.pageSubtitle.text);
        Assert.Equal(new[] { "Hi", "Welcome", "Again" }, Rows(view).Select(r => r.titleTxt.text));
        Assert.Equal(3, view.paginationPanel.GetSiblingIndex());
        // On page 1 of 3, only the right arrow is enabled.
        Assert.Equal(("1/3", false, true), (view.paginationTxt.text, view.leftNavBtn.interactable, view.rightNavBtn.interactable));
        Assert.Equal(("1", true), (view.notificationIcon.countTxt.text, view.notificationIcon.gameObject.activeSelf));
        view.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        Frames.Step(0.02f);
        // Re-enabling the view keeps its rows and page without a new request.
        Assert.Equal((3, "1/3"), (Rows(view).Length, view.paginationTxt.text));
        view.OnPreviousPage();
        Run(0.5f);
        // Previous on the first page sends nothing, so the call count stays at one.
        Assert.Single(Server.Calls);
        view.OnNextPage();
        // Next updates the indicator and both arrows at once, before the page-1 reply arrives.
        Assert.Equal(("2/3", true, true), (view.paginationTxt.text, view.leftNavBtn.interactable, view.rightNavBtn.interactable));
        Until(() => Server.Calls.Count == 2 && Rows(view).Length == 3);
        Assert.Equal("players.getPrivatesMessages 1", Call(1, "page"));
    }

    [Fact]
    public void AMailIsReadAnsweredAndDeleted()
    {
        MessageItem[] rows = Rows(Mailbox());
        MessageItem zed = rows[0], kate = rows[1];
        Reply("players.sendPrivateMessage", "{}");
        // The date is the mail timestamp shown in local time with the "f" format, and the sender
        // line reads other player => local player.
        Assert.Equal("Hi|Zed, " + System.DateTimeOffset.FromUnixTimeSeconds(0).LocalDateTime.ToString("f") + "|Zed=>Rex|Body 1",
            string.Join("|", zed.titleTxt.text, zed.fromDateTxt.text, zed.fromToTxt.text, zed.mailContentTxt.text));
        Assert.Equal((false, true), (zed.readIcon.activeSelf, zed.unReadIcon.activeSelf));
        // Selecting an unread mail flips its icons at once and sends one read request. Selecting
        // it again sends nothing more.
        zed.OnSelect(new BaseEventData(null));
        Assert.Equal((true, false), (zed.readIcon.activeSelf, zed.unReadIcon.activeSelf));
        Until(() => Server.Calls.Count == 2);
        zed.OnSelect(new BaseEventData(null));
        Run(0.5f);
        Assert.Equal((2, "players.setPrivateMessageRead 1"), (Server.Calls.Count, Call(1, "messageID")));

        // The answer button is enabled only once the answer field has text.
        Assert.False(zed.sendButton.interactable);
        zed.answerInputField.text = "Yo";
        zed.OnInputFieldValueChange();
        Assert.True(zed.sendButton.interactable);
        zed.OnSendClick();
        Until(() => zed.sendButton.GetComponentInChildren<TextMeshProUGUI>().text == "Answered");
        // The answer goes to the sender's id, with "Re: " before the subject. Afterwards the row
        // locks its field and button and shows "Answered".
        Assert.Equal("players.sendPrivateMessage 2 Re: Hi Yo", Call(2, "to", "subject", "body"));
        Assert.False(zed.answerInputField.interactable || zed.sendButton.interactable);

        Assert.False(kate.answerInputField.interactable);
        kate.OnDelete();
        // Deleting destroys the row, which Unity then compares as null, and sends the remove
        // request with the mail id.
        Until(() => kate == null && Server.Calls.Count == 4);
        Assert.Equal("players.removePrivateMessage 2", Call(3, "messageID"));

        Server.Stop();
        rows[2].answerInputField.text = "Again?";
        rows[2].OnInputFieldValueChange();
        rows[2].OnSendClick();
        // During a send the button is disabled. After the transport failure it is enabled again
        // and the error popup shows.
        Assert.False(rows[2].sendButton.interactable);
        Until(() => Error.gameObject.activeSelf);
        Assert.True(rows[2].sendButton.interactable);
    }

    [Fact]
    public void ANewMessageIsSentFromThePopup()
    {
        MessagesView view = Mailbox(false);
        PopupNewMessage popup = view.popupNewMessage;
        Reply("players.sendPrivateMessage", "{}");
        view.OnNewMessage();
        // Opening the popup blurs the camera. By 0.6 s its opening animation has reached full
        // scale.
        Assert.True(popup.gameObject.activeSelf && CameraEffectMng.Instance.IsBlurred);
        Run(0.6f);
        Assert.Equal(Vector3.one, popup.transform.localScale);
        popup.toTxtField.text = "Zed";
        popup.subjectTxtField.text = "Yo";
        // Send stays disabled until all three fields are filled.
        Assert.False(popup.sendButton.interactable);
        popup.mailTxtField.text = "Hello";
        Assert.True(popup.sendButton.interactable);
        popup.OnSend();
        Until(() => !popup.gameObject.activeSelf);
        // A successful send clears the fields, closes the popup and removes the blur.
        Assert.Equal("", popup.toTxtField.text + popup.subjectTxtField.text + popup.mailTxtField.text);
        Assert.Equal(("players.sendPrivateMessage Zed Yo Hello", false), (Call(0, "to", "subject", "body"), CameraEffectMng.Instance.IsBlurred));

        Reply("players.sendPrivateMessage", "{\"error\":true,\"errorMsg\":\"Unknown player\"}");
        view.OnNewMessage();
        popup.toTxtField.text = popup.subjectTxtField.text = popup.mailTxtField.text = "x";
        popup.OnSend();
        Until(() => Error.gameObject.activeSelf);
        // A server error keeps the typed fields and enables Send again so the mail can be retried.
        Assert.Equal(("xxx", true), (popup.toTxtField.text + popup.subjectTxtField.text + popup.mailTxtField.text, popup.sendButton.interactable));
        popup.toTxtField.text = "Kate";
        popup.OnCancel();
        Run(0.5f);
        // Cancel clears the fields and closes the popup, even after text was changed.
        Assert.Equal(("", false), (popup.toTxtField.text, popup.gameObject.activeSelf));
    }
}
