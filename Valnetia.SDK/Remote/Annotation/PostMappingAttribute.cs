using System;

namespace Valnetia.SDK.Remote.Annotation
{
    /// <summary>
    /// POST 请求的路径（默认表单，ContentType 为 application/json 时发送 JSON 正文）
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PostMappingAttribute : Attribute
    {
        public PostMappingAttribute(string value)
        {
            Value = value;
        }

        /// <summary>
        /// 路径
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// 内容类型
        /// </summary>
        public string ContentType { get; set; }
    }
}
