/*
 * Copies Cancelled and Error from the worker's completion arguments, so callers can check the
 * outcome after the dialog has closed.
 */
using System;
using System.ComponentModel;

namespace kontirdotnet.ProgressDialog
{
    public class ProgressDialogResult
    {
        public bool Cancelled { get; private set; }
        public Exception Error { get; private set; }

        public ProgressDialogResult(RunWorkerCompletedEventArgs e)
        {
            Cancelled = e.Cancelled;
            Error = e.Error;
        }
    }
}
