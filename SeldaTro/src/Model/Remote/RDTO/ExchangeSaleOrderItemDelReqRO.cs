namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeSaleOrderItemDelReqRO
    {

      
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }


        /// <summary>
        /// 是否被删除
        /// </summary>
        public int Deleted { get; set; }


    }
}
