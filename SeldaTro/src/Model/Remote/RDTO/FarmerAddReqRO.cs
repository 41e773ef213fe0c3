/*
 * Request body for adding a farmer: name, phone and description.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class FarmerAddReqRO
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Description { get; set; }
    }
}
