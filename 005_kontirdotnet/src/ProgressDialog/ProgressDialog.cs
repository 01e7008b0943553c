/*
 * Shows a modal window while a caller's operation runs on a BackgroundWorker, and returns the
 * worker's outcome. Execute starts the worker from Loaded and then calls ShowDialog. The operation
 * therefore begins only once the window is up, and the call blocks until RunWorkerCompleted stores
 * the result and closes the window. The operation reports through the static Report and
 * ReportWithCancellationCheck helpers, and ProgressChanged updates the bar and sub-label on the UI
 * thread. Cancellation is cooperative: the Mégsem button and any attempt to close the window only
 * ask the worker to stop, and the operation must notice CancellationPending itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.ProgressDialog
{
    /// <summary>
    /// Haladást mutató ablak: a megadott műveletet BackgroundWorker-en futtatja, a Mégsem gomb a művelet megszakítását kéri.
    /// </summary>
    public class ProgressDialog : Window
    {
        private readonly BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        private readonly TextBlock labelText = new TextBlock { Margin = new Thickness(0, 0, 0, 6), TextWrapping = TextWrapping.Wrap };
        private readonly TextBlock subLabelText = new TextBlock { Margin = new Thickness(0, 0, 0, 6), TextWrapping = TextWrapping.Wrap };
        private readonly ProgressBar progressBar = new ProgressBar { Height = 18, Minimum = 0, Maximum = 100 };
        private readonly Button cancelButton = new Button { Content = "Mégsem", Width = 80, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
        private ProgressDialogResult result;

        public event Action<BackgroundWorker, DoWorkEventArgs> DoWork;

        public bool MinimizeBox
        {
            get { return ResizeMode == ResizeMode.CanMinimize; }
            set { ResizeMode = value ? ResizeMode.CanMinimize : ResizeMode.NoResize; }
        }

        /// <summary>
        /// By default the sub-label and cancel button are shown and the bar is determinate.
        /// </summary>
        public ProgressDialog() : this(new ProgressDialogSettings(true, true, false)) { }

        public ProgressDialog(ProgressDialogSettings settings)
        {
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(labelText);
            if (settings.ShowSubLabel) panel.Children.Add(subLabelText);
            progressBar.IsIndeterminate = settings.ShowProgressBarIndeterminate;
            panel.Children.Add(progressBar);
            if (settings.ShowCancelButton) panel.Children.Add(cancelButton);
            Content = panel;

            // The button disables itself so that repeated clicks do not issue repeated requests.
            // The worker keeps running until the operation checks for cancellation.
            cancelButton.Click += (s, e) => { cancelButton.IsEnabled = false; worker.CancelAsync(); };
            worker.DoWork += (s, e) => { DoWork?.Invoke(worker, e); };
            worker.ProgressChanged += (s, e) =>
            {
                // The -1 sent by Report leaves the bar where it is, values above 100 are clamped
                // to 100, and an indeterminate bar ignores percentages altogether.
                if (e.ProgressPercentage >= 0 && !progressBar.IsIndeterminate) progressBar.Value = Math.Min(100, e.ProgressPercentage);
                if (e.UserState is string) subLabelText.Text = (string)e.UserState;
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                result = new ProgressDialogResult(e);
                Close();
            };
            // Closing the window while the worker is busy is refused and turned into a cancel
            // request. The window then closes from RunWorkerCompleted once the worker stops.
            Closing += (s, e) =>
            {
                if (worker.IsBusy)
                {
                    e.Cancel = true;
                    worker.CancelAsync();
                }
            };
        }

        public string Label
        {
            get { return labelText.Text; }
            set { labelText.Text = value; }
        }

        public ProgressDialogResult Execute()
        {
            Loaded += (s, e) => worker.RunWorkerAsync();
            ShowDialog();
            // An exception thrown by the operation arrives here as Error rather than being
            // rethrown.
            return result;
        }

        public static ProgressDialogResult Execute(Window owner, string label, Action<BackgroundWorker, DoWorkEventArgs> operation, ProgressDialogSettings settings)
        {
            ProgressDialog dialog = new ProgressDialog(settings) { Title = label, Label = label };
            // An owner that is not visible is not used, and the dialog centres on the screen
            // instead.
            if (owner != null && owner.IsVisible) dialog.Owner = owner;
            else dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            dialog.DoWork += operation;
            return dialog.Execute();
        }

        public static ProgressDialogResult Execute(Window owner, string label, Action<BackgroundWorker> operation, ProgressDialogSettings settings)
        {
            return Execute(owner, label, (bw, e) => operation(bw), settings);
        }

        /// <summary>Szöveges üzenet a haladásról (a százalék nem változik).</summary>
        public static void Report(BackgroundWorker worker, string message, params object[] args)
        {
            // Percent -1 marks a text-only update, which the ProgressChanged handler does not
            // apply to the bar.
            worker.ReportProgress(-1, string.Format(message, args));
        }

        /// <summary>Haladás jelzése; igaz, ha a felhasználó megszakítást kért (ekkor a művelet Cancel jelzője be van állítva).</summary>
        public static bool ReportWithCancellationCheck(BackgroundWorker worker, DoWorkEventArgs e, int percent, string message, params object[] args)
        {
            // For example, after Mégsem is pressed, the next call sets e.Cancel and returns true,
            // and the operation should then return. The result will then have Cancelled set to
            // true.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return true;
            }
            worker.ReportProgress(percent, string.Format(message, args));
            return false;
        }
    }
}
