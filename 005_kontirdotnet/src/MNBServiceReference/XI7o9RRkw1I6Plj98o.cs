// The obfuscator's runtime-initializer hook that the MNB service reference's message constructors call
// (an obfuscator leftover, like its string table): it holds none of the program's own logic.
namespace XI7o9RRkw1I6Plj98o
{
    internal static class aiaawKLbNOQOxRpMCf
    {
        internal static void GfL05H2zAVoeQ()
        {
        }
    }
}
