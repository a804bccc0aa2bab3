using UnityEngine;

/// <summary>
/// The application's info box: its version, with an OK button.
/// </summary>
public static class InfoDialog
{
    public static MessageBox ShowDialog()
    {
        return MessageBox.Popup("Version " + Application.version, (int)MessageBox.Result.OK);
    }
}
