/// <summary>
/// Callback of a DialogButton: the pressed button's index and label.
/// </summary>
public delegate void onDialogButtonClick(int buttonIndex, string buttonText);
