/*
 * Delete request that names the shipper by Id, together with a ValidCode string.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class ShipperDelReqRO
    {
        public string Id { get; set; }

        public string ValidCode { get; set; }
    }
}
