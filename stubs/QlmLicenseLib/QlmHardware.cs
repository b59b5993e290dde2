// Stand-in for the licensing library (QlmLicenseLib): the hardware identity of this computer.
// The machine id is computed from this machine (name, network card addresses, operating system)
// and stays the same between calls; a machine id that is set replaces it.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace QlmLicenseLib
{
    public class QlmHardware
    {
        private string machineId;

        public string MachineId
        {
            get
            {
                if (string.IsNullOrEmpty(machineId))
                {
                    machineId = ComputeMachineId();
                }
                return machineId;
            }
            set { machineId = value; }
        }

        private static string ComputeMachineId()
        {
            string macs = string.Empty;
            try
            {
                macs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .Where(a => !string.IsNullOrEmpty(a) && a.Trim('0').Length > 0)
                    .OrderBy(a => a, StringComparer.Ordinal)
                    .ToArray());
            }
            catch (NetworkInformationException)
            {
            }
            string source = string.Join("|", new string[] { Environment.MachineName, macs, Environment.OSVersion.Platform.ToString() });
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                return BitConverter.ToString(hash, 0, 16).Replace("-", string.Empty);
            }
        }
    }
}
