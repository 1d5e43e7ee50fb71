/*
 * Thin helpers over System.IO that take a folder and a name and join them with Path.Combine before
 * each call. List returns the bare names that match a wildcard pattern, without their folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLNOTEC.Support
{
    public static class SOLNOTECFile
    {
        public static void EnsureDirectory(string folder)
        {
            Directory.CreateDirectory(folder);
        }

        // file names without their folder
        public static List<string> List(string folder, string pattern)
        {
            return Directory.GetFiles(folder, pattern).Select(path => Path.GetFileName(path)).ToList();
        }

        public static bool Exists(string folder, string name)
        {
            return File.Exists(Path.Combine(folder, name));
        }

        // written to a temporary file, then moved into place
        public static void WriteAtomic(string folder, string name, string text)
        {
            // The temporary file sits beside the target, with ".tmp" added. File.Replace swaps it
            // over an existing file and File.Move names a new one, and the tests check that no
            // .tmp file is left behind.
            string path = Path.Combine(folder, name);
            string temporary = path + ".tmp";
            File.WriteAllText(temporary, text);
            if (File.Exists(path)) File.Replace(temporary, path, null);
            else File.Move(temporary, path);
        }

        public static void Delete(string folder, string name)
        {
            File.Delete(Path.Combine(folder, name));
        }
    }
}
