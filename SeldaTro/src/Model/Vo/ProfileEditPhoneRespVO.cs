/*
 * Phone-change response holding the phone and change time as strings.
 */
namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 修改手机号Res
    /// </summary>
    public class ProfileEditPhoneRespVO
    {
        public string Phone { get; set; }
        public string ChangeTime { get; set; }
    }
}
