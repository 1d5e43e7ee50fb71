/*
 * Derives a license key from a DLL name and the controller's MAC address. getKey upper-cases both
 * and joins them with ':'. It hashes the UTF-16 little-endian bytes with MD5 and writes the hash
 * as uppercase hex. formatKey then keeps the first 28 hex digits as seven hyphen-separated groups
 * of four. MAC returns the address of adapter 0 in upper case, or an empty string on failure.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Crestron.SimplSharp;

namespace SOLNOTEC.License
{
    public static class SOLNOTECLicenseKey
    {
        public static Action<string> onConsole;
        public static Action<string, Exception> onException;

        public static string MAC()
        {
            onConsole?.Invoke("MAC");
            try
            {
                string macAddress = CrestronEthernetHelper.GetEthernetParameter(CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS, 0);
                return macAddress.ToUpperInvariant();
            }
            catch (Exception exception) { onException?.Invoke("MAC", exception); return string.Empty; }
        }

        public static string getKey(string dll, string mac)
        {
            onConsole?.Invoke("getKey : " + dll);
            try
            {
                return formatKey(md5(dll, mac));
            }
            catch (Exception exception) { onException?.Invoke("getKey", exception); }
            return string.Empty;
        }

        private static string md5(string dll, string mac)
        {
            onConsole?.Invoke("md5 : " + dll);
            // A null dll or mac throws here, and getKey then reports it and returns an empty
            // string.
            string text = dll.ToUpperInvariant() + ':' + mac.ToUpperInvariant();

            // encode to unicode bits
            Encoder encoder = Encoding.Unicode.GetEncoder();
            // Encoding.Unicode writes exactly two bytes per char, so this buffer is filled
            // exactly.
            byte[] unicodeBits = new byte[text.Length * 2];
            encoder.GetBytes(text.ToCharArray(), 0, text.Length, unicodeBits, 0, true);

            // hash bits
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                byte[] hashed = md5.ComputeHash(unicodeBits);

                // create hex
                StringBuilder sb = new StringBuilder();
                foreach (byte hash in hashed) sb.Append(hash.ToString("X2"));
                return sb.ToString();
            }
        } //string md5(string dll, string mac)

        // hyphen separted keys are easier to read and compare for humans and most databases
        private static string formatKey(string hex)
        {
            onConsole?.Invoke("formatMac");
            StringBuilder sb = new StringBuilder();
            // MD5 gives 32 hex digits; seven groups are taken and the break after the 28th digit
            // stops a trailing hyphen, so "0123456789ABCDEF…" becomes "0123-4567-89AB-CDEF-…" with
            // 34 characters in total and the last four digits dropped.
            for (int b = 0; b < 28; b += 4)
            {
                int i = 0;
                for (i = b; i < 4 + b; i++) sb.Append(hex[i]);
                if (i == 28) break;
                sb.Append('-');
            }
            return sb.ToString();
        } //private static string formatMac(string hex)
    }
}
