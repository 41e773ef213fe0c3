using System;

namespace Valnetia.SDK.Inject.Annotation
{
    /// <summary>
    /// 标记属性：容器按属性类型注入服务或远程代理
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InjectPropertyAttribute : Attribute
    {
    }
}
