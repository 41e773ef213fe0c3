using NLog;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExchangeRemainProductNameScanReqRO
    {

        /// <summary>
        /// 产品品种名称
        /// </summary>
        public virtual string ProductName { get; set; }

        /// <summary>
        /// 第几页
        /// </summary>
        public virtual int PageIndex { get; set; } = 1;

        /// <summary>
        /// 每页显示条数
        /// </summary>
        public virtual int PageSize { get; set; } = 30;

    }
}
