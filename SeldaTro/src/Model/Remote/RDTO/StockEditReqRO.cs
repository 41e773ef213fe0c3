/*
 * Same four properties as AccountEditReqRO: Id, name, description and int Enabled.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class StockEditReqRO
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Enabled { get; set; }
    }
}
