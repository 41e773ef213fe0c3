namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Result of a password change, as returned by the server.
    /// </summary>
    public class ProfileEditPasswordRespRO
    {
        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 密码修改时间
        /// </summary>
        public string ChangeTime { get; set; }
    }
}
