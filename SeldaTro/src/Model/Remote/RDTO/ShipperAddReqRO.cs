/*
 * Request body for adding a shipper; Enabled is an int and sends 0 when unset.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class ShipperAddReqRO
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public int Enabled { get; set; }
        public string Description { get; set; }
    }
}
