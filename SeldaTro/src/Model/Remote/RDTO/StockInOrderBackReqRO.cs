/*
 * Carries only the Id of the stock-in order it targets.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class StockInOrderBackReqRO
    {
        public string Id { get; set; }
    }
}
