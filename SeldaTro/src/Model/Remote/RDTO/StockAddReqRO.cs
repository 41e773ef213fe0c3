/*
 * Request body for adding a stock; Enabled is an int and sends 0 when unset.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class StockAddReqRO
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Enabled { get; set; }
    }
}
