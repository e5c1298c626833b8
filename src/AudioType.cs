/// <summary>
/// Which sound setting a channel or toggle button follows: music, effects, or both.
/// </summary>
public enum AudioType
{
    BGM,
    SFX,
    ALL
}
