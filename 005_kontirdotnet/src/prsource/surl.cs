// The kontir_saas build's window hook, called first thing in its popups' constructors (prsource.surl.Don(this)).
// Nothing in the code says what it did there; it is a plain stand-in that leaves the window as it is.
namespace kontirdotnet.prsource
{
    internal static class surl
    {
        internal static void Don(System.Windows.Window ablak)
        {
        }
    }
}
