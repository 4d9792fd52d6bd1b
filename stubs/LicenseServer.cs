// Stand-in for the vendor's licence server, which can't be had here: it always refuses.
namespace CustomCharting
{
    static class LicenseServer
    {
        public static bool Validate(string licence)
        {
            return false;
        }
    }
}
