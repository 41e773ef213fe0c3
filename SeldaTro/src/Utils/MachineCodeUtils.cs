/*
 * Derives a machine code by hashing the physical addresses of the host's network adapters with
 * CommonUtils.GenerateMD5.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace SeldaTro.Utils
{
    /// <summary>
    /// 机器码
    /// </summary>
    public static class MachineCodeUtils
    {
        /// <summary>
        /// 由本机网卡物理地址得出的稳定机器码（MD5），取不到时为空串
        /// </summary>
        public static string MacId()
        {
            // Loopback, empty and all-zero addresses are dropped and the rest are sorted, so
            // adapter enumeration order does not change the hash; any change in the set of
            // adapters does.
            var macs = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(m => m.Length > 0 && m.Trim('0').Length > 0)
                .OrderBy(m => m)
                .ToList();
            return macs.Count == 0 ? "" : CommonUtils.GenerateMD5(string.Join(",", macs));
        }
    }
}
