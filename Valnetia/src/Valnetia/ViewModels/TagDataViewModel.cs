/*
 * Describes one search-condition tag: the text shown and the object it stands for.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 查询条件标签视图模型
    /// </summary>
    public class TagDataViewModel : PropertyChangedBase
    {
        private string tagName;
        /// <summary>
        /// Typed as object so any condition model fits. Readers must cast it back, and nothing
        /// checks the type when it is set.
        /// </summary>
        private object parameter;

        /// <summary>
        /// 标签文字
        /// </summary>
        public string TagName
        {
            get { return tagName; }
            set { tagName = value; NotifyPropertyChanged("TagName"); }
        }

        /// <summary>
        /// 标签对应的条件（货品、货主等视图模型）
        /// </summary>
        public object Parameter
        {
            get { return parameter; }
            set { parameter = value; NotifyPropertyChanged("Parameter"); }
        }
    }
}
