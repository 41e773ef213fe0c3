/*
 * Edit request for a buyer: Id, name, phone and description, with no enabled flag.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class BuyerEditReqRO
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Description { get; set; }
    }
}
