/*
 * Collects instance IDs handed in by callers into a list owned by this object.
 */
using DebenuPDFLibraryDLL1014;

namespace DebenuPDFLibraryDLL1014
{
    internal partial class DLL
    {
        private readonly System.Collections.Generic.List<int> shutDownList = new System.Collections.Generic.List<int>();

        #region functions

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RegisterForShutdown(int instanceID)
        {
            // IDs are appended in call order with no duplicate check, so registering an ID twice
            // stores it twice.
            shutDownList.Add(instanceID);
        }
        #endregion
    }
}
