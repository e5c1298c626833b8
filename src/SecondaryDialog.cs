/// <summary>
/// A popup registered with DialogManager.registerSecondaryDialog; the back key closes the newest
/// one through closeDialog.
/// </summary>
public interface SecondaryDialog
{
    void closeDialog();
}
