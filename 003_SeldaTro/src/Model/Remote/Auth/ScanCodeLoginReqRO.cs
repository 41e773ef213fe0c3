using Valnetia.BaseUtils;
using SeldaTro.Base.Framework.BaseP;
using SeldaTro.Base.Framework.Entity;
using Valnetia.SDK.Annotation;

namespace SeldaTro.Model.Remote.Auth
{
    public class ScanCodeLoginReqRO
    {
        public string Ticket { get; set; }

        public string Secret { get; set; }

        public string DeviceId { get; set; }

    }


}
