// Stand-in for the Facebook SDK's Facebook.Unity (sign-in by the host, Graph API answering picture queries).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using StandIns;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public class AccessToken
    {
        // Every account the host signed in on this device, by token; the current one is null when none.
        internal static Dictionary<string, AccessToken> accounts;
        private static AccessToken current;

        static AccessToken()
        {
            Clear();
            Host.RegisterReset(Clear);
        }

        private static void Clear()
        {
            accounts = new Dictionary<string, AccessToken>();
            current = null;
        }

        internal AccessToken(string userId, string name, string tokenString)
        {
            UserId = userId;
            Name = name;
            TokenString = tokenString;
        }

        public static AccessToken CurrentAccessToken
        {
            get { return current; }
            internal set { current = value; }
        }

        public string UserId { get; }
        public string TokenString { get; }
        // The account's name, which the server keeps on a linked account.
        internal string Name { get; }

        internal static AccessToken Find(string token)
        {
            AccessToken account;
            return token != null && accounts.TryGetValue(token, out account) ? account : null;
        }
    }

    public interface IGraphResult
    {
        Texture2D Texture { get; }
    }

    public static class FB
    {
        internal static List<string> queries;

        static FB()
        {
            queries = new List<string>();
            Host.RegisterReset(() => queries = new List<string>());
        }

        // Answers on a later frame: a picture query gives a blank texture of the asked width and height
        // (50 when not given); any other query, or no signed-in account, gives no texture.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            queries.Add(query);
            Texture2D texture = null;
            if (AccessToken.CurrentAccessToken != null && method == HttpMethod.GET && query != null && query.Contains("picture"))
                texture = new Texture2D(Size(query, "width"), Size(query, "height"));
            if (callback != null)
                Host.Later(() => callback(new GraphResult(texture)));
        }

        private static int Size(string query, string key)
        {
            Match m = Regex.Match(query, "[?&]" + key + "=([0-9.,]+)");
            double value;
            if (m.Success && double.TryParse(m.Groups[1].Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 1)
                return (int)Math.Round(value);
            return 50;
        }

        private sealed class GraphResult : IGraphResult
        {
            public GraphResult(Texture2D texture)
            {
                Texture = texture;
            }

            public Texture2D Texture { get; }
        }
    }
}
