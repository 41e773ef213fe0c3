namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 单设备登录返回实体
    /// </summary>
    public class SingleLoginRespRO
    {
        /// <summary>
        /// 状态 0：正常 1:被顶掉线
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 当前登录时间
        /// </summary>
        public string LoginTime { get; set; }
    }
}
