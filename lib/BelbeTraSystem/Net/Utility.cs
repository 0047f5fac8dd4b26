using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BelbeTraSystem.Net
{
    public static class Utility
    {
        /// <summary>
        /// The IPv4 addresses of this machine's network interfaces.
        /// </summary>
        public static List<string> GetLocalIP()
        {
            List<string> addresses = new List<string>();
            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        addresses.Add(ip.Address.ToString());
                    }
                }
            }
            return addresses;
        }
    }
}
