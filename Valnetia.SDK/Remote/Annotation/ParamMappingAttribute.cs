using System;

namespace Valnetia.SDK.Remote.Annotation
{
    /// <summary>
    /// 参数的字段名；IsFile 为 true 时参数是要上传的文件路径
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class ParamMappingAttribute : Attribute
    {
        public ParamMappingAttribute(string value)
        {
            Value = value;
        }

        /// <summary>
        /// 字段名
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// 是否文件
        /// </summary>
        public bool IsFile { get; set; }
    }
}
