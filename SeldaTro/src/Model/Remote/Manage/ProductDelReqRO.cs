/*
 * Request pairing an Id with a ValidCode, both strings.
 */
namespace SeldaTro.Model.Remote.Manage
{
    public class ProductDelReqRO
    {
        public string Id { get; set; }

        public string ValidCode { get; set; }
    }
}
