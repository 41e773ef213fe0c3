/*
 * Request carrying a single Avatar string, which is null unless set.
 */
namespace SeldaTro.Model.Remote.Client
{
    public class PurchaserAvatarSaveReqRO
    {
        public string Avatar { get; set; }
    }
}
