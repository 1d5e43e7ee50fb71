// Stand-in for Crestron's SimplSharp CrestronConsole, the control processor's console: only the members SOLNOTEC calls.
using System;

namespace Crestron.SimplSharp
{
    public static class CrestronConsole
    {
        public static void PrintLine(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        // the processor answers from the environment variable named after the command's first word ("progcomments -p0" : PROGCOMMENTS)
        public static bool SendControlSystemCommand(string command, ref string response)
        {
            string answer = Environment.GetEnvironmentVariable(command.Trim().Split(' ')[0].ToUpperInvariant());
            response = answer ?? string.Empty;
            return answer != null;
        }
    }
}
