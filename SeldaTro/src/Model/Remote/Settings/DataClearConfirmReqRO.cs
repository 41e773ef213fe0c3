/*
 * Request carrying only a ValidCode string.
 */
namespace SeldaTro.Model.Remote.Settings
{
    public class DataClearConfirmReqRO
    {
        public string ValidCode { get; set; }
    }
}
