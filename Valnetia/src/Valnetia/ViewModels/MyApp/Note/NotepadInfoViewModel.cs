namespace Valnetia.ViewModels.MyApp.Note
{
    /// <summary>
    /// 记事本详情视图模型
    /// </summary>
    public class NotepadInfoViewModel : NotepadViewModel
    {
        /// <summary>
        /// 列表中的记事本
        /// </summary>
        public NotepadViewModel Notepad { get; set; }
    }
}
