/*
 * Simple data holder with settable string Id and Name properties.
 */
namespace Valnetia
{
    public class User
    {
        public string Id{ get; set; }
        public string Name{ get; set; }
    }
}
