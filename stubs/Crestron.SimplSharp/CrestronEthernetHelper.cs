// Stand-in for Crestron's SimplSharp CrestronEthernetHelper, the control processor's network adapters: only the members SOLNOTEC calls.
using System.Linq;
using System.Net.NetworkInformation;

namespace Crestron.SimplSharp
{
    public static class CrestronEthernetHelper
    {
        public enum ETHERNET_PARAMETER_TO_GET { GET_MAC_ADDRESS }

        // this machine's MAC address as hex pairs, from the first network interface with a hardware address
        public static string GetEthernetParameter(ETHERNET_PARAMETER_TO_GET parameter, short adapter)
        {
            byte[] address = NetworkInterface.GetAllNetworkInterfaces()
                .Select(nic => nic.GetPhysicalAddress().GetAddressBytes())
                .FirstOrDefault(bytes => bytes.Any(b => b != 0)) ?? new byte[0];
            return string.Join(":", address.Select(b => b.ToString("x2")));
        }
    }
}
