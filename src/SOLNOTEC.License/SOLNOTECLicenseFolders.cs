namespace SOLNOTEC.License
{
    // relative folders : they resolve under the program's working folder
    public static class SOLNOTECLicenseFolders
    {
        /// <summary>
        /// These paths are relative, so every user of the same files must run from the same working
        /// folder.
        /// </summary>
        public const string cKey = "license/key";         // key flags
        public const string cSetup = "license/setup";     // setup entries
        public const string cDevelopment = "DEVELOPMENT"; // empty file marking a development processor
        /// <summary>
        /// siteName("AB") gives "AB~SITE".
        /// </summary>
        public const string cSite = "SITE";               // sku of the site entry
    }
}
