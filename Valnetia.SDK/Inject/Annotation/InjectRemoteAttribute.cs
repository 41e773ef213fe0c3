using System;

namespace Valnetia.SDK.Inject.Annotation
{
    /// <summary>
    /// 标记远程接口：容器为其生成HTTP代理
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
    public class InjectRemoteAttribute : Attribute
    {
    }
}
