// Stand-in for the rasterizer's licence (Apitron.Licensing): the program sets a key at start and logs
// an error unless the state is Licensed. The stand-in holds no licence, so the state stays Unlicensed.
namespace Apitron.Licensing
{
    public enum LicenseState
    {
        Unlicensed,
        Licensed
    }

    public static class RasterizerLicense
    {
        public static LicenseState LicenseState => LicenseState.Unlicensed;

        public static void SetLicense(string licenseKey)
        {
        }
    }
}
