namespace SeldaTro.Model.Remote.RDTO
{
    public class TrackRouteEditReqRO
    {
        /// <summary>
        /// 跟踪路线ID
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 单据名称
        /// </summary>
        public string DocName { get; set; }

        /// <summary>
        /// 跟踪时间
        /// </summary>
        public string TrackTime { get; set; }

        /// <summary>
        /// 顺序（number）
        /// </summary>
        public int Sequence { get; set; }
    }
}
