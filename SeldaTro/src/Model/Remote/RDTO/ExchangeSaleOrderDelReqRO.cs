using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeSaleOrderDelReqRO
    {

       
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 是否被删除
        /// </summary>
        public int Deleted { get; set; }

        /// <summary>
        ///申请调货单货物列表
        /// </summary>
        public List<ExchangeSaleOrderItemDelReqRO> ExchangeOrderItemList { get; set; }


    }
}
