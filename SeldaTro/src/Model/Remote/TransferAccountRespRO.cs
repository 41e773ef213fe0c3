/*
 * Names the source and target accounts by id, with a non-nullable TransferPrice and a Description.
 */
namespace SeldaTro.Model.Remote
{
    public class TransferAccountRespRO
    {
        public string FromAccountId { get; set; }

        public string ToAccountId { get; set; }

        public decimal TransferPrice { get; set; }

        public string Description { get; set; }
    }
}
