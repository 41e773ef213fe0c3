/*
 * Delete request that names the stock by Id, together with a ValidCode string.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class StockDelReqRO
    {
        public string Id { get; set; }

        public string ValidCode { get; set; }
    }
}
