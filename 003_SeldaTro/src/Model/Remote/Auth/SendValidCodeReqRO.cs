using Valnetia.BaseUtils;
using SeldaTro.Base.Framework.BaseP;
using SeldaTro.Base.Framework.Entity;
using Valnetia.SDK.Annotation;

namespace SeldaTro.Model.Remote.Auth
{
    public class SendValidCodeReqRO
    {
        public string Phone { get; set; }

        public int CodeType;

    }
    
        
}
