/*
 * Gives a remote interface its path prefix. RemoteProxy.Create trims its slashes and joins it to
 * the server address to form the base URL for every method.
 */
using System;

namespace Valnetia.SDK.Remote.Annotation
{
    /// <summary>
    /// 远程接口的请求路径前缀
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
    public class HttpMappingAttribute : Attribute
    {
        public HttpMappingAttribute(string value)
        {
            Value = value;
        }

        /// <summary>
        /// 路径
        /// </summary>
        public string Value { get; }
    }
}
