// Stand-in for the Facebook SDK: no network; initialising and logging in succeed at once, and
// shared links are recorded in FB.SharedLinks.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    internal class FakeResult : ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public string PostId { get; set; }
    }

    public static class FB
    {
        public static readonly List<Uri> SharedLinks = new List<Uri>();

        private static int postCount;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Does nothing here; the real SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Permissions are ignored and no dialog is shown; the real result also carries an
        /// AccessToken, which this interface lacks.
        /// </summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = true;
            callback?.Invoke(new FakeResult { RawResult = "{}" });
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            SharedLinks.Add(contentURL);
            postCount++;
            string postId = "post_" + postCount;
            callback?.Invoke(new FakeResult { PostId = postId, RawResult = "{\"postId\":\"" + postId + "\"}" });
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        public static void Reset()
        {
            LogOut();
            IsInitialized = false;
            SharedLinks.Clear();
            postCount = 0;
        }
    }
}
