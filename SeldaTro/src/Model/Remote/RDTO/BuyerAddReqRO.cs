/*
 * Request body for adding a buyer: name, phone and description strings.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class BuyerAddReqRO
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Description { get; set; }
    }
}
