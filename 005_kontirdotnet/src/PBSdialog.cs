namespace kontirdotnet
{
    // A lista-előrehaladás ablakának megszakítás-jelzője (kontirdataapi.Szamlatukorlista olvassa a ProgressDialog
    // CancellationPending-je mellett). A megszakítást a ProgressDialog kezeli, ezt semmi sem állítja be.
    internal static class PBSdialog
    {
        internal static bool ShowCancel;
    }
}
