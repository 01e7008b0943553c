/*
 * Callback signatures for WpfTwain events; transfer-ready also passes image sources.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace kontirdotnet
{
    public delegate void TwainEventHandler(WpfTwain sender);
    public delegate void TwainTransferReadyHandler(WpfTwain sender, List<ImageSource> imageSources);
}
