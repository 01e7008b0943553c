/*
 * Names a pending command for the progress dialog: either None or Cancel.
 */
namespace kontirdotnet.ProgressDialog
{
    public enum ProgressDialogPendingCommand
    {
        None,
        Cancel
    }
}
