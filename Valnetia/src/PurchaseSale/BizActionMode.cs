using Valnetia.Support;

namespace Valnetia.Pages.PurchaseSale
{
    /// <summary>
    /// 开单对话框的操作方式（视图模型的 ActionMode）
    /// </summary>
    public static class BizActionMode
    {
        /// <summary>
        /// 新增
        /// </summary>
        public const int ADD = (int) EditMode.Add;
    }
}
