/*
 * Holds a feedback form: a contact, the message text and up to five image paths in fixed slots.
 * Reset clears every field through its setter, so each cleared property raises its own
 * notification.
 */
namespace Valnetia.ViewModels.Profile
{
    /// <summary>
    /// 意见反馈视图模型
    /// </summary>
    public class ProfileContactMeViewModel : PropertyChangedBase
    {
        private string contact;
        private string content;
        /// <summary>
        /// Five separate fields rather than a collection, so a sixth image would need a new field,
        /// a new property and a line in Reset.
        /// </summary>
        private string imageFile1;
        private string imageFile2;
        private string imageFile3;
        private string imageFile4;
        private string imageFile5;

        /// <summary>
        /// 联系方式
        /// </summary>
        public string Contact
        {
            get { return contact; }
            set { contact = value; NotifyPropertyChanged("Contact"); }
        }

        /// <summary>
        /// 反馈内容
        /// </summary>
        public string Content
        {
            get { return content; }
            set { content = value; NotifyPropertyChanged("Content"); }
        }

        /// <summary>
        /// 图片1地址
        /// </summary>
        public string ImageFile1
        {
            get { return imageFile1; }
            set { imageFile1 = value; NotifyPropertyChanged("ImageFile1"); }
        }

        /// <summary>
        /// 图片2地址
        /// </summary>
        public string ImageFile2
        {
            get { return imageFile2; }
            set { imageFile2 = value; NotifyPropertyChanged("ImageFile2"); }
        }

        /// <summary>
        /// 图片3地址
        /// </summary>
        public string ImageFile3
        {
            get { return imageFile3; }
            set { imageFile3 = value; NotifyPropertyChanged("ImageFile3"); }
        }

        /// <summary>
        /// 图片4地址
        /// </summary>
        public string ImageFile4
        {
            get { return imageFile4; }
            set { imageFile4 = value; NotifyPropertyChanged("ImageFile4"); }
        }

        /// <summary>
        /// 图片5地址
        /// </summary>
        public string ImageFile5
        {
            get { return imageFile5; }
            set { imageFile5 = value; NotifyPropertyChanged("ImageFile5"); }
        }

        /// <summary>
        /// 提交后清空
        /// </summary>
        public void Reset()
        {
            // Assigning through the properties rather than the fields makes each clearing raise a
            // notification; writing the fields directly would clear them silently.
            Contact = null;
            Content = null;
            // The chained assignment runs the setters from ImageFile5 back to ImageFile1, each
            // receiving null, so the notifications arrive in that order.
            ImageFile1 = ImageFile2 = ImageFile3 = ImageFile4 = ImageFile5 = null;
        }
    }
}
