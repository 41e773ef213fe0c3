namespace SeldaTro.Support
{
    /// <summary>
    /// 账户下拉列表的筛选（AccountService.GetSimpleList 的参数）
    /// </summary>
    public enum AccountType
    {
        /// <summary>
        /// 可用的（启用的）账户
        /// </summary>
        Custom = 1
    }
}
