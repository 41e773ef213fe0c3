using System.Collections.Generic;
using Valnetia.BaseUtils;
using SeldaTro.Base.Framework.BaseP;
using SeldaTro.Base.Framework.Entity;
using Valnetia.SDK.Annotation;
using Valnetia.SDK.Validator;
using Valnetia.SDK.Validator.Constraints;

namespace SeldaTro.Model.Remote.RDTO
{
    public class SmsGroupAddReqRO
    {

        /// <summary>
        /// 短信内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 短信收件人 
        /// </summary>
        public List<SmsGroupReceiverAddReqRO> ReceiverList { get; set; }

    }


}
