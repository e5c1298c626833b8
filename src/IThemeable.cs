/// <summary>
/// Objects that redraw themselves from GameTheme.Instance when the theme changes (ButtonThemePack
/// broadcasts LoadTheme under every "Content Root").
/// </summary>
public interface IThemeable
{
    void LoadTheme();
}
