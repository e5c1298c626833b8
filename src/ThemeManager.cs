/// <summary>
/// Theme ids; each id N has its prefab at Resources "Prefabs/Themes/Theme_N".
/// </summary>
public static class ThemeManager
{
    public enum Theme
    {
        Default = 0,
        DefaultDark = 1,
        IceMidnight = 2,
        Honey = 3,
        Sakura = 4,
        Dusk = 5,
        Royal = 6,
        PinkSnow = 7,
        Ocean = 8
    }
}
