/*
 * Holds a login result: integer flags with their tickets or phone, an AccessToken, and nested
 * client, company and permission data.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote.Auth
{
    public class LoginRespRO
    {
        /// <summary>
        /// The Need and Status members are non-nullable ints, so a missing value reads as 0.
        /// </summary>
        public int NeedScanLogin { get; set; }

        public int ScanLoginStatus { get; set; }

        public int NeedRegister { get; set; }

        public string RegisterTicket { get; set; }

        public int NeedDeviceVerify { get; set; }

        public string DeviceVerifyPhone { get; set; }

        public string DeviceVerifyTicket { get; set; }
  
        public string AccessToken { get; set; }

        public LoginClientRespRO LoginClient { get; set; }

        public LoginCompanyRespRO LoginCompany { get; set; }

        public List<LoginPermissionRespRO> PermissionList { get; set; }

    }
}
