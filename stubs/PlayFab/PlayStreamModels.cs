// Stand-in for the PlayFab SDK types src/PlayFab/PlayStreamModels/PlayFabPlayStreamModels.cs builds on:
// the event base class and the enums its fields are typed with (no member of them is read anywhere).
namespace PlayFab.PlayStreamModels
{
    public class PlayStreamEventBase
    {
    }

    public enum NewsStatus
    {
    }

    public enum MetricUnit
    {
    }

    public enum StatisticResetIntervalOption
    {
    }

    public enum PushNotificationPlatform
    {
    }

    public enum LoginIdentityProvider
    {
    }
}
