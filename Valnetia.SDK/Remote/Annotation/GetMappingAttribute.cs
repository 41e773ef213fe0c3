/*
 * Marks a remote interface method as a GET request. RemoteProxy trims slashes from Value, appends
 * it to the base URL, and sends the arguments as query fields.
 */
using System;

namespace Valnetia.SDK.Remote.Annotation
{
    /// <summary>
    /// GET 请求的路径（参数作为查询字符串）
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class GetMappingAttribute : Attribute
    {
        public GetMappingAttribute(string value)
        {
            Value = value;
        }

        /// <summary>
        /// 路径
        /// </summary>
        public string Value { get; }
    }
}
