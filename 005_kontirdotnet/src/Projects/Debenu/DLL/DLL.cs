using DebenuPDFLibraryDLL1014;

namespace DebenuPDFLibraryDLL1014
{
    internal partial class DLL
    {
        #region functions

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RegisterForShutdown(int instanceID)
        {
            shutDownList.Add(instanceID);
        }
        #endregion
    }
}
