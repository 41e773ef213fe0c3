namespace Valnetia.Support
{
    /// <summary>
    /// 编辑对话框的操作方式（视图模型的 ActionMode）
    /// </summary>
    public enum EditMode
    {
        /// <summary>
        /// 新增
        /// </summary>
        Add = 1,

        /// <summary>
        /// 编辑
        /// </summary>
        Edit = 2
    }
}
