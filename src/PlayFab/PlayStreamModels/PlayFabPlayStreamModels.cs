/*
 * Data classes for PlayStream event payloads: the classes extending PlayStreamEventBase carry
 * fields about news, Cloud Script, limit, statistic and store changes, and the Serializable
 * classes below describe nested values these and other events hold. All of them have public fields
 * only and no logic. Nullable fields can hold no value instead of falling back to a default.
 */
using System;
using System.Collections.Generic;

namespace PlayFab.PlayStreamModels
{
    public class TitleNewsUpdatedEventData : PlayStreamEventBase
    {
        public string NewsId;
        public string NewsTitle;
        public System.DateTime DateCreated;
        /// <summary>
        /// Nullable so an absent status stays distinct from the enum's first value.
        /// </summary>
        public Nullable<NewsStatus> Status;
    }

    public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
    {
        public int Revision;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
    {
        public string LimitId;
        public string LimitDisplayName;
        /// <summary>
        /// Each Previous field mirrors a later unprefixed field of the same type, and every number
        /// and the unit here is nullable.
        /// </summary>
        public Nullable<MetricUnit> Unit;
        public string TransactionId;
        public string PreviousLevelName;
        public Nullable<double> PreviousPriceUSD;
        public Nullable<double> PreviousValue;
        public string LevelName;
        public Nullable<double> PriceUSD;
        public Nullable<double> Value;
        public string UserId;
        public string DeveloperId;
    }

    public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Carries the task's name and id as a NameId, together with the full execution result
        /// below.
        /// </summary>
        public NameId ScheduledTask;
        public string FunctionName;
        public ExecuteCloudScriptResult CloudScriptExecutionResult;
    }

    public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
    {
        public string StatisticName;
        /// <summary>
        /// Unsigned here, whereas PlayerStatistic stores its version as a signed int.
        /// </summary>
        public uint StatisticVersion;
        public Nullable<StatisticResetIntervalOption> ScheduledResetInterval;
        public Nullable<System.DateTime> ScheduledResetTime;
    }

    public class TitleStoreUpdatedEventData : PlayStreamEventBase
    {
        public string CatalogVersion;
        public string StoreId;
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    [Serializable]
    public class CouponGrantedInventoryItem
    {
        public string InstanceId;
        public string ItemId;
        public string CatalogVersion;
    }

    [Serializable]
    public class LogStatement
    {
        public string Level;
        public string Message;
        /// <summary>
        /// Untyped payload kept next to the level and message strings.
        /// </summary>
        public object Data;
    }

    [Serializable]
    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
        public string StackTrace;
    }

    [Serializable]
    public class ExecuteCloudScriptResult
    {
        public string FunctionName;
        public int Revision;
        /// <summary>
        /// Typed as object, so the result's shape is left to whatever reads it.
        /// </summary>
        public object FunctionResult;
        public List<LogStatement> Logs;
        public double ExecutionTimeSeconds;
        public double ProcessorTimeSeconds;
        public uint MemoryConsumedBytes;
        public int APIRequestsIssued;
        public int HttpRequestsIssued;
        /// <summary>
        /// A ScriptExecutionError with error, message and stack trace strings, while Logs hold
        /// LogStatement entries.
        /// </summary>
        public ScriptExecutionError Error;
    }

    [Serializable]
    public class AdCampaignAttribution
    {
        public string Platform;
        public string CampaignId;
        public System.DateTime AttributedAt;
    }

    [Serializable]
    public class PushNotificationRegistration
    {
        public Nullable<PushNotificationPlatform> Platform;
        public string NotificationEndpointARN;
    }

    [Serializable]
    public class PlayerLinkedAccount
    {
        public Nullable<LoginIdentityProvider> Platform;
        public string PlatformUserId;
        public string Username;
        public string Email;
    }

    [Serializable]
    public class PlayerStatistic
    {
        public string Id;
        public int StatisticVersion;
        public int StatisticValue;
        public string Name;
    }

    [Serializable]
    public class APISettings
    {
        /// <summary>
        /// Each setting is a plain bool, so one left unset reads false.
        /// </summary>
        public bool AllowClientToAddVirtualCurrency;
        public bool AllowClientToSubtractVirtualCurrency;
        public bool AllowClientToPostPlayerStatistics;
        public bool AllowClientToStartGames;
        public bool AllowServerToDeleteUsers;
        public bool UseSandboxPayments;
        public bool UseExternalGameServerProvider;
        public bool AllowNonUniquePlayerDisplayNames;
    }

    [Serializable]
    public class NameId
    {
        public string Name;
        public string Id;
    }

    [Serializable]
    public class PlayStreamEventHistory
    {
        public string ParentTriggerId;
        public string ParentEventId;
        public bool TriggeredEvents;
    }
}
