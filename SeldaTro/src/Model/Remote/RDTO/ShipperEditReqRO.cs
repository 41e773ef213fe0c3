/*
 * Like the buyer and farmer edit requests, with an added int Enabled flag.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class ShipperEditReqRO
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public int Enabled { get; set; }
        public string Description { get; set; }
    }
}
