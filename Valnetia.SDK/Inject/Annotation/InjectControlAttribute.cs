using System;

namespace Valnetia.SDK.Inject.Annotation
{
    /// <summary>
    /// 标记界面控件（仅作标识）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class InjectControlAttribute : Attribute
    {
    }
}
