// Stand-in for Unity Analytics (UnityEngine.Analytics): events and user facts are printed as `analytics: ...`.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Only Ok exists in this stub, so the methods here always return it. Unity's AnalyticsResult
    /// also has failure values, such as NotInitialized and TooManyItems.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok
    }

    public enum Gender
    {
        Male,
        Female,
        Unknown
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("analytics: ").Append(customEventName).Append(" {");
            if (eventData != null)
            {
                bool first = true;
                foreach (KeyValuePair<string, object> kv in eventData)
                {
                    if (!first)
                    {
                        sb.Append(", ");
                    }
                    first = false;
                    sb.Append(kv.Key).Append('=').Append(System.Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            sb.Append('}');
            EngineHost.Print(sb.ToString());
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserBirthYear(int birthYear)
        {
            EngineHost.Print("analytics: birth year " + birthYear);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserGender(Gender gender)
        {
            EngineHost.Print("analytics: gender " + gender);
            return AnalyticsResult.Ok;
        }
    }
}
