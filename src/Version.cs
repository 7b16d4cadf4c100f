/*
 * Constants for the collections package name and version string.
 */
namespace Alvinix.CM
{
    public static class Version
    {
        public const string PkgName = "COLLMGT";
        public const string PkgVersion = "24R1.1.011.0008";
    }
}
