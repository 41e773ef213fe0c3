using System.Collections.Generic;

namespace SeldaTro.Model.Remote.RBO
{
    /// <summary>
    /// 意见反馈请求
    /// </summary>
    public class FeedbackReqRO
    {
        /// <summary>
        /// 联系方式
        /// </summary>
        public string Contact { get; set; }

        /// <summary>
        /// 图片-URL列表
        /// </summary>
        public List<string> ImageList { get; set; }

        /// <summary>
        /// 反馈描述内容
        /// </summary>
        public string Content { get; set; }
    }
}
