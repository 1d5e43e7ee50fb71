/*
 * Reads the control system's program build version lazily under a lock and answers version
 * comparisons. Both public calls run getIt first; it sends the progcomments -p0 console command,
 * finds a ProgramBuildVersion or ProgramsBuildVersion value, and stores the full text plus the
 * major and minor numbers. A failed read leaves the version empty and is retried on later calls,
 * up to three attempts in total.
 */
using System;
using System.Text.RegularExpressions;
using Crestron.SimplSharp;

namespace SOLNOTEC.License
{
    public static class SOLNOTECHomeVersion
    {
        static int _major;
        static int _minor;
        static int _tries;
        static readonly object _lock = new object();
        static string _version = string.Empty;

        public static Action<string> onConsole;
        public static Action<string, Exception> onException;

        public static string version()
        {
            onConsole?.Invoke("version");
            lock (_lock)
            {
                getIt();
                return _version;
            }
        }

        public static bool atLeast(int major, int minor, bool unknown = false)
        {
            onConsole?.Invoke(string.Format("atLeast {0} minor {1}", major, minor));
            lock (_lock)
            {
                getIt();
                if (_version == string.Empty) return unknown;
                // Example: with 2.7 stored, atLeast(2,5) and atLeast(1,9) are true and
                // atLeast(3,0) is false; if no version was ever read, the unknown argument is
                // returned (false by default).
                return (_major > major) || (_major == major && _minor >= minor);
            }
        }

        // get or retry afterwards at call time e.g. we didn't have the version at class construction
        private static void getIt()
        {
            // _tries is counted before the try, so attempts that throw also count, and the console
            // command is sent at most three times.
            if (_version != string.Empty || _tries >= 3) return;
            _tries++;
            onConsole?.Invoke(string.Format("getIt try {0}", _tries));

            try
            {
                string response = string.Empty;
                bool result = CrestronConsole.SendControlSystemCommand("progcomments -p0", ref response);
                Match match = matchIt(response);
                onConsole?.Invoke(string.Format("result {0} success {1}", result, match.Success));
                if (!match.Success) return;
                _major = Int32.Parse(match.Groups[2].Value);
                _minor = Int32.Parse(match.Groups[3].Value);
                _version = match.Groups[1].Value;
            }
            catch (Exception exception) { onException?.Invoke("HomeVersion:getIt", exception ); }
        }

        private static Match matchIt(string response)
        {
            onConsole?.Invoke("matchIt");
            // lets be forgiving of any 'revision' or 'build' lanaguage for target processors
            // the build might use different capitizalization
            string[] verKeys = new string[] { "ProgramsBuildVersion:", "ProgramBuildVersion:" };

            Match matched = Match.Empty;
            foreach (string key in verKeys)
            {
                // Group 1 is the whole token and groups 2 and 3 are major and minor, so
                // "ProgramBuildVersion: 2.7.1234" yields "2.7.1234", 2 and 7; any spacing after
                // the key is allowed.
                matched = Regex.Match(response ?? string.Empty, Regex.Escape(key) + "\\s*((\\d+)\\.(\\d+)\\S*)");
                if (matched.Success) break;
            }
            return matched;
        } //private static Match matchIt(string response)
    }
}
