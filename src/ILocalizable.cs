/// <summary>
/// Objects that reload their text from LocalizationManager when the language changes
/// (ButtonLanguageSelect broadcasts LoadText under every "Content Root").
/// </summary>
public interface ILocalizable
{
    void LoadText();
}
