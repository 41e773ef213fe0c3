/*
 * Password-change response holding the phone and change time as strings.
 */
namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 修改密码Res
    /// </summary>
    public class ProfileEditPasswordRespVO
    {
        public string Phone { get; set; }
        public string ChangeTime { get; set; }
    }
}
