/*
 * Holds the purchaser-side login response as plain settable properties with no logic, using int
 * flags for the scan login, device verification and registration steps.
 */
namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// [采购商端]登录返参
    /// </summary>
    public class LoginRespVo
    {
        public int NeedScanLogin { get; set; }
        public int ScanLoginStatus { get; set; }

        public int NeedDeviceVerify { get; set; }
        public string DeviceVerifyPhone { get; set; }
        public string DeviceVerifyTicket { get; set; }

        public int NeedRegister { get; set; }
        public string RegisterTicket { get; set; }

        public int status { get; set; }
    }
}
