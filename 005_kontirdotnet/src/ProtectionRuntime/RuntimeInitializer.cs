// The obfuscator's runtime-initializer hook (ProtectionRuntime.RuntimeInitializer, as 003 names it) that the MNB service reference's message constructors call
// (an obfuscator leftover, like its string table): it holds none of the program's own logic.
namespace ProtectionRuntime
{
    internal static class RuntimeInitializer
    {
        internal static void Initialize()
        {
        }
    }
}
