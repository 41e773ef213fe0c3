namespace SeldaTro.Model.Remote.RDTO
{
    /// <summary>
    /// SealingTime is held as text, not as a date value.
    /// </summary>
    public class SealingAccountAddReqRO
    {
        /// <summary>
        /// 封账时间
        /// </summary>
        public string SealingTime { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
    }
}
