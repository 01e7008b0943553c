/*
 * An immutable set of three display switches, read once by the ProgressDialog constructor.
 * WithSubLabel shows the sub-label but neither the cancel button nor an indeterminate bar.
 */
namespace kontirdotnet.ProgressDialog
{
    public class ProgressDialogSettings
    {
        public static readonly ProgressDialogSettings WithSubLabel = new ProgressDialogSettings(true, false, false);

        public bool ShowSubLabel { get; private set; }
        public bool ShowCancelButton { get; private set; }
        public bool ShowProgressBarIndeterminate { get; private set; }

        public ProgressDialogSettings(bool showSubLabel, bool showCancelButton, bool showProgressBarIndeterminate)
        {
            ShowSubLabel = showSubLabel;
            ShowCancelButton = showCancelButton;
            ShowProgressBarIndeterminate = showProgressBarIndeterminate;
        }
    }
}
