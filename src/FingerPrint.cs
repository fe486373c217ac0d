using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace PelriTia
{
    /// <summary>
    /// This machine's identifier: a hash of what the machine reports about itself (its name,
    /// processor count, operating system and network adapter addresses), so every run on the same
    /// machine gives the same value.
    /// </summary>
    public static class FingerPrint
    {
        /// <summary>
        /// The older style takes every network adapter, so it changes when one comes or goes (a
        /// VPN, a USB adapter).
        /// </summary>
        public static string Value()
        {
            return machineHash(NetworkInterface.GetAllNetworkInterfaces());
        }

        /// <summary>
        /// Takes only the wired and wireless adapters, which stay with the machine.
        /// </summary>
        public static string newStyleSerial()
        {
            return machineHash(NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Ethernet || n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211));
        }

        public static string GetHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The addresses are sorted, because the order in which adapters are listed can change.
        /// </summary>
        private static string machineHash(IEnumerable<NetworkInterface> adapters)
        {
            string addresses = String.Join(",", adapters.Select(n => n.GetPhysicalAddress().ToString()).OrderBy(a => a, StringComparer.Ordinal));
            string facts = Environment.MachineName + "|" + Environment.ProcessorCount + "|" + Environment.OSVersion.Platform + "|" + addresses;
            using (SHA256 sha = SHA256.Create())
            {
                return GetHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(facts)));
            }
        }
    }
}
