/*
 * Edits an expense configuration by Id; it carries no Type field.
 */
namespace SeldaTro.Model.Remote.RDTO
{
    public class ExpenseConfigEditReqRO
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string IconId { get; set; }
    }
}
