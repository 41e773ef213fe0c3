/*
 * Request with a single Name string, shaped like FarmerDropReqRO.
 */
namespace SeldaTro.Model.Remote
{
    public class BuyerDropReqRO
    {
        public string Name { get; set; }
    }
}
