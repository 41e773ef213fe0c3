/*
 * Carries only the Id of the stock-out order it targets.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class StockOutOrderBackReqRO
    {
        public string Id { get; set; }
    }
}
