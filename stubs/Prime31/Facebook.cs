// Stand-in for Prime31's Facebook (Prime31 Facebook plug-in): graph requests answered from facebook_profile.json
// next to the Stubs assembly, score posts answered by the session, blank profile pictures.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    public class Facebook
    {
        private static Facebook _instance;
        public static Facebook instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Facebook();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Posting a score needs an open session holding "publish_actions".
        /// </summary>
        public void postScore(int score, Action<bool> completionHandler)
        {
            bool ok = FacebookCombo.isSessionValid() && FacebookCombo.getSessionPermissions().Contains("publish_actions");
            if (ok)
            {
                // The score is only printed, and nothing reaches Facebook.
                EngineHost.Print("facebook: postScore " + score);
            }
            else
            {
                EngineHost.Print("facebook: postScore " + score + " refused: " + (FacebookCombo.isSessionValid() ? "no publish_actions permission" : "no session"));
            }
            if (completionHandler != null)
            {
                completionHandler(ok);
            }
        }

        /// <summary>
        /// Answers "me?fields=a,b" with those fields of the profile file, as a
        /// Dictionary&lt;string, object&gt; (nested objects as dictionaries, numbers as long or double).
        /// </summary>
        public void graphRequest(string graphPath, HTTPVerb httpMethod, Action<string, object> completionHandler)
        {
            EngineHost.Print("facebook: graph " + httpMethod + " " + graphPath);

            // Only the query counts: any graph path is answered from the same profile, and the
            // verb is only printed, while Prime31's plug-in sends the request to the Graph API.
            string query = graphPath.Substring(graphPath.IndexOf('?') + 1);

            string error = null;
            Dictionary<string, object> result = null;
            if (!FacebookCombo.isSessionValid())
            {
                error = "no session";
            }
            else
            {
                Dictionary<string, object> profile = loadProfile(out error);
                if (profile != null)
                {
                    result = new Dictionary<string, object>();
                    foreach (string field in queryValue(query, "fields").Split(','))
                    {
                        if (profile.ContainsKey(field))
                        {
                            result[field] = profile[field];
                        }
                    }
                }
            }

            if (completionHandler != null)
            {
                completionHandler(error, result);
            }
        }

        /// <summary>
        /// Waits a frame for the download, then hands over a blank texture of the size the url
        /// asks (width and height query values, else 50 by 50).
        /// </summary>
        public IEnumerator fetchImageAtUrl(string url, Action<Texture2D> completionHandler)
        {
            EngineHost.Print("facebook: picture " + url);
            // Nothing is downloaded, unlike Prime31's plug-in, which fetches the picture from the
            // url.
            yield return null;

            int q = url.IndexOf('?');
            string query = q >= 0 ? url.Substring(q + 1) : string.Empty;
            int width;
            int height;
            if (!int.TryParse(queryValue(query, "width"), out width)) { width = 50; }
            if (!int.TryParse(queryValue(query, "height"), out height)) { height = 50; }

            if (completionHandler != null)
            {
                completionHandler(new Texture2D(width, height));
            }
        }

        private static string queryValue(string query, string key)
        {
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq) == key)
                {
                    return Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            return null;
        }

        /// <summary>
        /// The signed-in account: Prime31/facebook_profile.json next to the Stubs assembly.
        /// Null (with the reason in error) when it is missing or unreadable.
        /// </summary>
        internal static Dictionary<string, object> loadProfile(out string error)
        {
            error = null;
            string file = Path.Combine(Path.GetDirectoryName(typeof(Facebook).Assembly.Location), "Prime31", "facebook_profile.json");
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    return toObject(doc.RootElement) as Dictionary<string, object>;
                }
            }
            catch (Exception e)
            {
                error = "no Facebook account: " + e.Message;
                return null;
            }
        }

        private static object toObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        dict[p.Name] = toObject(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(toObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) { return l; }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
