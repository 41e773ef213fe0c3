/*
 * Request body with a single Secret string and no logic of its own.
 */
namespace SeldaTro.Model.Remote.Auth
{
    public class ScanCodeReqRO
    {

        public string Secret { get; set; }

    }

}
