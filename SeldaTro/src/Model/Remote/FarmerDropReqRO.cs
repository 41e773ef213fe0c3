/*
 * Request with a single Name string, shaped like BuyerDropReqRO.
 */
namespace SeldaTro.Model.Remote
{
    public class FarmerDropReqRO
    {
        public string Name { get; set; }
    }
}
