using System;
using System.Collections.Generic;

/// <summary>
/// The page of private messages last received, with the mailbox counters.
/// </summary>
public class UrbanMails
{
    /// <summary>
    /// Messages asked per page.
    /// </summary>
    public static int NB_MSG_TO_LOAD = 5;

    /// <summary>
    /// Raised when the mails or the counters change.
    /// </summary>
    public static event Action OnUpdateMails;

    private static UrbanMails _instance;

    private List<Mail> _mails = new List<Mail>();

    public static UrbanMails Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UrbanMails();
            }
            return _instance;
        }
    }

    public int TotalCountPages { get; private set; }

    public int UnreadMessagesTotal { get; private set; }

    public int NbTotalMessages { get; private set; }

    /// <summary>
    /// The mails of the current page.
    /// </summary>
    public List<Mail> GetMails()
    {
        return _mails;
    }

    /// <summary>
    /// Reply of players.getPrivatesMessages: the items are the page's mails, the context holds
    /// totalCountPages, unreadMessagesTotal and nbTotalMessages. An error reply changes nothing.
    /// </summary>
    public void ReceiveMessagesSuccess(Properties context, Items items)
    {
        if (context.Get<bool>("error"))
        {
            return;
        }
        _mails = new List<Mail>();
        foreach (Properties properties in items.allProperties)
        {
            _mails.Add(new Mail(properties));
        }
        TotalCountPages = context.Get<int>("totalCountPages");
        UnreadMessagesTotal = context.Get<int>("unreadMessagesTotal");
        NbTotalMessages = context.Get<int>("nbTotalMessages");
        RaiseUpdateMails();
    }

    /// <summary>
    /// Sends a message to a player, given by id or by nickname; an error reply runs onFail.
    /// </summary>
    public void SendMessage(string to, string subject, string body, APICall.CallCompletedFunction onSuccess, Action onFail)
    {
        APIRequest request = new APIRequest();
        request.AddApiCall(new APICall("players.sendPrivateMessage",
            new Dictionary<string, object> { { "to", to }, { "subject", subject }, { "body", body } },
            (context, items) =>
            {
                if (!context.Get<bool>("error"))
                {
                    onSuccess(context, items);
                }
                else if (onFail != null)
                {
                    onFail();
                }
            }, onFail));
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
    }

    /// <summary>
    /// Deletes the mail on the server, then drops it here; an error reply runs onFail.
    /// </summary>
    public void RemoveMessage(int id, Action onSuccess, Action onFail)
    {
        APIRequest request = new APIRequest();
        request.AddApiCall(new APICall("players.removePrivateMessage",
            new Dictionary<string, object> { { "messageID", id } },
            (context, items) =>
            {
                if (context.Get<bool>("error"))
                {
                    if (onFail != null)
                    {
                        onFail();
                    }
                    return;
                }
                Mail mail = _mails.Find(m => m.Id == id);
                if (mail != null)
                {
                    _mails.Remove(mail);
                    NbTotalMessages--;
                    if (!mail.IsReaded())
                    {
                        UnreadMessagesTotal--;
                    }
                }
                if (onSuccess != null)
                {
                    onSuccess();
                }
                RaiseUpdateMails();
            }, onFail));
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
    }

    /// <summary>
    /// Marks the mail read here at once and tells the server; only unread mails trigger a server
    /// call.
    /// </summary>
    public void SetMailRead(int id)
    {
        Mail mail = _mails.Find(m => m.Id == id);
        if (mail == null || mail.IsReaded())
        {
            return;
        }
        mail.SetProperties(new Properties(new Dictionary<string, object> { { "isReaded", true } }));
        UnreadMessagesTotal--;
        RaiseUpdateMails();

        APIRequest request = new APIRequest();
        request.AddApiCall(new APICall("players.setPrivateMessageRead",
            new Dictionary<string, object> { { "messageID", id } }, null));
        request.SetMuted(true);
        UrbanAPIClient.Instance.DoAPIRequestWithDelay(request, 0);
    }

    private static void RaiseUpdateMails()
    {
        if (OnUpdateMails != null)
        {
            OnUpdateMails();
        }
    }
}
