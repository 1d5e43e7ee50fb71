/*
 * Turns bytes into a label followed by space-separated upper-case hex pairs for logging; a null
 * array prints as no bytes.
 */
using System;

namespace SOLNOTEC.Support
{
    public static class SOLNOTECDump
    {
        // "Send : 54 00 01 00 05 5A"
        public static string Hex(string label, byte[] bytes)
        {
            return string.Format("{0} : {1}", label, BitConverter.ToString(bytes ?? new byte[0]).Replace('-', ' '));
        }
    }
}
