namespace ProtectionRuntime
{
    internal class RuntimeInitializer
    {
        private static bool initialized;
        /// <summary>
        /// The body is empty, so calling this leaves the initialized flag false.
        /// </summary>
        internal static void Initialize()
        {
        }
    }
}
