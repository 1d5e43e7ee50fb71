/*
 * Builds, parses and manages license entry names that are kept as files in license folders. An
 * entry name joins a cleaned key, a SKU and an optional id and version with '~' separators.
 * fileKey, fileId and fileVersion each strip their part down to allowed characters and lengths,
 * and parse splits a name back into a SkuKey. The other helpers create folders, list, write and
 * delete entries, check for a flag or the development file, and read the driver version from an
 * embedded resource. Each file operation catches its own exceptions and reports them through
 * onException, returning empty or false where a result is expected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using SOLNOTEC.Support;

namespace SOLNOTEC.License
{
    public static class SOLNOTECLicenseFiles
    {
        public static Action<string> onConsole;
        public static Action<string, Exception> onException;

        public static void ensureDirs()
        {
            onConsole?.Invoke("ensureDirs");
            try
            {
                SOLNOTECFile.EnsureDirectory(SOLNOTECLicenseFolders.cKey);
                SOLNOTECFile.EnsureDirectory(SOLNOTECLicenseFolders.cSetup);
                SOLNOTECFile.EnsureDirectory(SOLNOTECLicenseFolders.cKey);
            }
            catch (Exception exception) { onException?.Invoke("ensureDirs", exception); }
        }

        public static void clearFolder(string folder)
        {
            onConsole?.Invoke("clearFolder() : " + folder);
            try
            {
                // Each file goes through delete, which catches its own errors, so one failing file
                // is reported and the loop carries on with the rest.
                foreach (string filename in SOLNOTECFile.List(folder, "*"))
                {
                    delete(folder, filename);
                }
            }
            catch (Exception exception) { onException?.Invoke("clearFolder", exception); }
        }

        public static string entryName(string sku, string key, string id = "", string version = "")
        {
            onConsole?.Invoke("entryName : " + sku + '~' + id + '~' + version);
            // force uppcase and limit a shorter LFN requirement
            string filename = String.Format("{0}{1}{2}", fileKey(key), '~', sku);
            string fileID = fileId(id);
            string version2 = fileVersion(version);
            // A version without an id leaves an empty id field, as in "KEY~SKU~~1.0", which parse
            // reads back as four parts with an empty id.
            if (version2 != string.Empty) return String.Format("{0}{1}{2}{3}{4}", filename, '~', fileID, '~', version2);
            if (fileID != string.Empty) return String.Format("{0}{1}{2}", filename, '~', fileID);
            return filename;
        }

        // allowable total length at this level 16 characters
        public static string fileVersion(string version)
        {
            onConsole?.Invoke("fileVersion");
            string filename = string.Empty;
            string format = (version ?? string.Empty).Trim();
            for (int i = 0; i < format.Length; i++)
            {
                char ch = format[i];
                // Other characters are skipped rather than ending the loop, so "v1.2.3-beta4"
                // gives "1.2.34"; output stops at 16 characters.
                if (filename.Length == 16) break;
                if (ch == '.' || (ch >= '0' && ch <= '9')) filename += ch.ToString();
            }
            return filename;
        }

        // allowable total length at this level 32 characters
        public static string fileId(string id)
        {
            onConsole?.Invoke("fileID");
            string filename = string.Empty;
            string format = (id ?? string.Empty).Trim();
            for (int i = 0; i < format.Length; i++)
            {
                char ch = format[i];
                // Only ASCII letters and digits are kept, with case preserved and at most 32 of
                // them, so '~' can never enter the id and add a field.
                if (filename.Length == 32) break;
                if (ch >= '0' && ch <= '9') filename += ch.ToString();
                else if (ch >= 'A' && ch <= 'Z') filename += ch.ToString();
                else if (ch >= 'a' && ch <= 'z') filename += ch.ToString();
            }
            return filename;
        }

        // force upper case always - length of 64 with hex digits and hyphens only
        public static string fileKey(string key)
        {
            onConsole?.Invoke("fileKey");
            string rawKey = (key ?? string.Empty).Trim().ToUpper();
            // file system keys are limited to 64 length
            if (rawKey.Length > 64) return "FILE";
            foreach (char ch in rawKey)
            {
                if (ch == '-') continue;
                if (ch >= '0' && ch <= '9') continue;
                if (ch >= 'A' && ch <= 'F') continue;
                return "FILE";
            }
            return rawKey;
        }

        public static string siteName(string key)
        {
            onConsole?.Invoke("siteName");
            // Uses cSite as the SKU part with no id or version, giving "KEY~" followed by cSite.
            return entryName(SOLNOTECLicenseFolders.cSite, key);
        }

        public static void writeFlag(string folder, string name)
        {
            onConsole?.Invoke("writeFlag" + folder + "~" + name);
            writeEntry(folder, name);
        }

        // must be atomic
        private static void writeEntry(string folder, string name)
        {
            onConsole?.Invoke("writeEmpty : " + folder + "~" + name);
            try
            {
                // An existing entry is left alone so its file date keeps the first write;
                // otherwise the file is written with empty content.
                if ( SOLNOTECFile.Exists(folder, name)) return; // do nothing else overwrites date of install
                SOLNOTECFile.WriteAtomic(folder, name, string.Empty);
            }
            catch (Exception exception) { onException?.Invoke("writeEmpty", exception); }
        }

        public static void delete(string folder, string name)
        {
            onConsole?.Invoke("delete : " + folder + "~" + name);
            try { SOLNOTECFile.Delete(folder, name); }
            catch (Exception exception) { onException?.Invoke("delete", exception); }
        }

        public static SkuKey parse(string name)
        {
            onConsole?.Invoke("parse : " + name);
            string[] names = (name ?? string.Empty).Split('~');
            // A name with 2 to 4 '~' parts is an entry: "AB-12~SKU1" gives key AB-12 and sku SKU1.
            // Any other name, such as "readme", becomes the sku with isEntry false.
            bool isOk = (names.Length >= 2 && names.Length <= 4);
            SkuKey key = new SkuKey()
            {
                sku = isOk ? names[1] : name ?? string.Empty, // sometimes cant read an entry
                key = isOk ? names[0] : string.Empty,
                id = isOk && names.Length >= 3 ? names[2] : string.Empty,
                version = isOk && names.Length == 4 ? names[3] : string.Empty,
                isEntry = isOk,
            };

            return key;
        }

        public static List<SkuKey> list(string folder)
        {
            onConsole?.Invoke("list : " + folder);
            List<SkuKey> details = new List<SkuKey>();
            // An exception partway through returns the entries parsed so far rather than an empty
            // list.
            try { foreach (string filename in SOLNOTECFile.List(folder, "*")) details.Add(parse(filename)); }
            catch (Exception exception) { onException?.Invoke("list", exception); }
            return details;
        }

        public static string driverVersion(Assembly assembly)
        {
            onConsole?.Invoke("driverVersion");
            //https://stackoverflow.com/questions/10526519/how-to-read-resource-txt-file-in-c-sharp
            try
            {
                // Matched by suffix, ignoring case, because manifest resource names carry a
                // namespace prefix before the file name.
                string name = assembly.GetName().Name + "_resver.txt";
                foreach (string resname in assembly.GetManifestResourceNames())
                {
                    if (resname.EndsWith(name, StringComparison.OrdinalIgnoreCase))
                    {
                        using (Stream stream = assembly.GetManifestResourceStream(resname))
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                Match matched = Regex.Match(sr.ReadToEnd(), "Assembly Revision: (\\d+\\.\\d+\\.\\d+?\\.\\d+\\b)");
                                if (matched.Success) return matched.Groups[1].Value;
                            }
                        }
                    }
                }
            }
            catch (Exception exception) { onException?.Invoke("driverVersion", exception); }
            return string.Empty;
        }

        public static bool isDevelopment()
        {
            onConsole?.Invoke("isDevelopment");
            try { if (SOLNOTECFile.Exists(SOLNOTECLicenseFolders.cKey, SOLNOTECLicenseFolders.cDevelopment)) return true; }
            catch (Exception exception) { onException?.Invoke("isDevelopment", exception); }
            return false;
        }

        public static bool flagExists(string folder, string sku)
        {
            onConsole?.Invoke("flagExists : " + folder + "~" + sku);
            try
            {
                if (SOLNOTECFile.Exists(folder, sku)) return true; // got it exact
                // The development flag satisfies any sku lookup in the same folder.
                if (SOLNOTECFile.Exists(folder, SOLNOTECLicenseFolders.cDevelopment)) return true; // development works
            }
            catch (Exception exception) { onException?.Invoke("flagExists", exception); }
            // not the right cKey flag
            return false;
        }
    }
}
