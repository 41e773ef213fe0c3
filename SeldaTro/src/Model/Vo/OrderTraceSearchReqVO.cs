/*
 * Search request made of an int order type and a keyword string.
 */
namespace SeldaTro.Model.Vo
{
    public class OrderTraceSearchReqVO
    {
        public int OrderType { get; set; }
        public string Keyword { get; set; }
    }
}
