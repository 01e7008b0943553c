// Stand-in for Spire.License.LicenseProvider (E-iceblue, commercial, not served).
// The stand-ins need no licence: the calls are accepted and change nothing.
namespace Spire.License
{
    public static class LicenseProvider
    {
        public static void SetLicenseKey(string key)
        {
        }

        public static void LoadLicense()
        {
        }
    }
}
