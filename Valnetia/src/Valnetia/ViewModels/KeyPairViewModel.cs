/*
 * Pairs an integer key with display text for drop-down choices; the constructor fills the fields
 * directly, so building one raises no notification, while later sets do.
 */
namespace Valnetia.ViewModels
{
    /// <summary>
    /// 键值对（下拉选项）视图模型
    /// </summary>
    public class KeyPairViewModel : PropertyChangedBase
    {
        private int key;
        private string value;

        public KeyPairViewModel(int key, string value)
        {
            this.key = key;
            this.value = value;
        }

        /// <summary>
        /// 键
        /// </summary>
        public int Key
        {
            get { return key; }
            set { key = value; NotifyPropertyChanged("Key"); }
        }

        /// <summary>
        /// 显示的值
        /// </summary>
        public string Value
        {
            get { return value; }
            // Inside this setter the bare name value means the incoming argument, so this.value is
            // needed to reach the field.
            set { this.value = value; NotifyPropertyChanged("Value"); }
        }
    }
}
