using System;

namespace Valnetia.SDK.Inject.Annotation
{
    /// <summary>
    /// 标记服务类：容器为其创建唯一实例
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class InjectServiceAttribute : Attribute
    {
    }
}
