// Stands in for the Facebook SDK for Unity: app events are recorded; invites and log-in answer that Facebook is not here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    /// <summary>
    /// How the stand-in answers an app invite (there is no Facebook dialog here).
    /// </summary>
    public enum AppInviteAnswer
    {
        Cancelled,
        Completed
    }

    internal sealed class Result : IAppInviteResult, ILoginResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
    }

    public sealed class FB
    {
        public const string NotAvailable = "Facebook is not available";

        /// <summary>
        /// One logged app event.
        /// </summary>
        public sealed class AppEvent
        {
            public string Name;
        }

        /// <summary>
        /// Every event logged since the last Frames.Reset, oldest first.
        /// </summary>
        public static readonly List<AppEvent> LoggedEvents = new List<AppEvent>();

        static FB()
        {
            Frames.AfterReset += () => LoggedEvents.Clear();
        }

        public static void LogAppEvent(string logEvent, float? valueToSum)
        {
            LoggedEvents.Add(new AppEvent { Name = logEvent });
        }

        /// <summary>
        /// Answers on the next frame with the error NotAvailable.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Answer(callback, new Result { Error = NotAvailable });
        }

        private static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null)
            {
                SdkHost.NextFrame(() => callback(result));
            }
        }

        public sealed class Mobile
        {
            /// <summary>
            /// Test-only switch: the answer of the next invites; Cancelled unless a test sets it,
            /// back to Cancelled on Frames.Reset.
            /// </summary>
            public static AppInviteAnswer InviteAnswer = AppInviteAnswer.Cancelled;

            static Mobile()
            {
                Frames.AfterReset += () => InviteAnswer = AppInviteAnswer.Cancelled;
            }

            /// <summary>
            /// Answers on the next frame as InviteAnswer says.
            /// </summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Answer(callback, (IAppInviteResult)new Result { Cancelled = InviteAnswer == AppInviteAnswer.Cancelled });
            }
        }
    }
}
