/*
 * Returns a single Ticket string. DataClearReqRO has a Ticket member of the same type.
 */
namespace SeldaTro.Model.Remote.Settings
{
    public class DataClearConfirmRespRO
    {
        public string Ticket { get; set; }
    }
}
