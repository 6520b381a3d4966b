// Stand-in for the Facebook sign-in SDK: one stand-in account that the host or a test may set.
// Sign-in succeeds, graph calls answer from that account, invites and shares log what they send.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult { string Error { get; } }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IGraphResult : IResult { IDictionary<string, object> ResultDictionary { get; } }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    class Result : IGraphResult, ILoginResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    /// <summary>The stand-in account that signs in.</summary>
    public static class FacebookAccount
    {
        public static string Id = "1000001";
        public static string Email = "player@example.com";
        public static string Name = "Facebook Player";
        public static string[] FriendIds = new string[0];
        public static string[] InviteeIds = new string[0];
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        static int requests;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken { TokenString = "token-" + FacebookAccount.Id };
            callback?.Invoke(new Result());
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        /// <summary>Answers "/me" with the account's id, email (none when it has none) and name, and "me/friends" with its friends' ids.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result result = new Result { ResultDictionary = new Dictionary<string, object>() };
            if (!IsLoggedIn) result.Error = "Not logged in";
            else if (query.Contains("friends"))
            {
                List<object> data = new List<object>();
                foreach (string id in FacebookAccount.FriendIds) data.Add(new Dictionary<string, object> { { "id", id } });
                result.ResultDictionary["data"] = data;
            }
            else
            {
                result.ResultDictionary["id"] = FacebookAccount.Id;
                if (FacebookAccount.Email != null) result.ResultDictionary["email"] = FacebookAccount.Email;
                result.ResultDictionary["name"] = FacebookAccount.Name;
            }
            callback?.Invoke(result);
        }

        /// <summary>Sends the invite to the account's invitees.</summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Debug.Log("Facebook invite '" + title + "': " + message + " to " + string.Join(",", FacebookAccount.InviteeIds));
            callback?.Invoke(new Result { RequestID = "request-" + ++requests, To = FacebookAccount.InviteeIds });
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("Facebook share '" + linkName + "': " + linkDescription + " " + link);
            callback?.Invoke(new Result());
        }
    }
}
