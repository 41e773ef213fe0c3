/*
 * One SMS text paired with its receivers; each receiver row carries an Id, name, phone and source
 * type.
 */
using System.Collections.Generic;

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
