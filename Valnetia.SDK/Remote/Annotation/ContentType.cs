/*
 * Holds the JSON media type that RemoteProxy compares, ignoring case, with PostMapping's
 * ContentType.
 */
namespace Valnetia.SDK.Remote.Annotation
{
    /// <summary>
    /// 常用内容类型
    /// </summary>
    public static class ContentType
    {
        public const string APPLICATION_JSON = "application/json";
    }
}
