using Newtonsoft.Json;

namespace Valnetia.Upgrade.Json
{
    /// <summary>
    /// JSON 转换（交由 Newtonsoft.Json）
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// 把 JSON 文本转成对象
        /// </summary>
        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
