/*
 * Builds the exit dialog with a title, a question and two buttons wired to the dialog's own
 * HideWindow and QuitGame. GameScene and TopScene each create one.
 */
using UnityEngine;

public static class Dialogs
{
    public static ExitDialog Exit(Transform parent)
    {
        var dialog = Ui.Add<ExitDialog>("ExitDialog", parent, false);
        var t = dialog.transform;
        dialog.lbExitTitle = Ui.Label("lbExitTitle", t);
        dialog.lbDoYouExit = Ui.Label("lbDoYouExit", t);
        dialog.lbCancel = Ui.Label("lbCancel", Ui.Button("BtnCancelExit", t, dialog.HideWindow).transform);
        dialog.lbQuit = Ui.Label("lbQuit", Ui.Button("BtnQuit", t, dialog.QuitGame).transform);
        return dialog;
    }
}
