namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// Password change request carrying the SMS code and the password typed twice.
    /// </summary>
    public class ProfileEditPasswordReqRO
    {
        /// <summary>
        /// 短信验证码
        /// </summary>
        public string ValidCode { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 确认密码
        /// </summary>
        public string ConfirmPassword { get; set; }
    }
}
