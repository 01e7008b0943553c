// Stand-in for WpfTwain, the WPF wrapper of a TWAIN scanner (a device, not rebuilt).
// No TWAIN source is there: Select has none to offer, and Acquire ends at once through TwainCloseRequest,
// the callers' own path for a scan that closes without a transfer (their scan buttons come back).
namespace kontirdotnet
{
    public class WpfTwain
    {
        public event TwainTransferReadyHandler TwainTransferReady;
        public event TwainEventHandler TwainCloseRequest;
        public event TwainEventHandler TwainCloseOk;

        public bool IsScanning { get; private set; }

        public void Select()
        {
        }

        public void Acquire(bool showUI)
        {
            IsScanning = false;
            TwainCloseRequest?.Invoke(this);
        }
    }
}
