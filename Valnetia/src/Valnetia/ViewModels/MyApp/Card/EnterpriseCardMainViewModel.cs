/*
 * Holds the company card details shown and edited on a card page, plus the list of document kinds
 * the card may be printed on. The constructor fills that list with two fixed entries, both
 * unchecked, so the page always starts with the same two choices.
 */
using System.Collections.Generic;

namespace Valnetia.ViewModels.MyApp.Card
{
    /// <summary>
    /// 企业名片视图模型
    /// </summary>
    public class EnterpriseCardMainViewModel : PropertyChangedBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EnterpriseCardMainViewModel()
        {
            // Unlike the ObservableCollection lists elsewhere, this is a plain List with a public
            // setter. Adding to it raises no collection change notice, and replacing it raises no
            // property notice either.
            PurchaserSaleTargets = new List<PurchaserSaleTargetViewModel>
            {
                new PurchaserSaleTargetViewModel { Identity = "PUARCHASE", Name = "收购单" },
                new PurchaserSaleTargetViewModel { Identity = "SALE", Name = "销售单" }
            };
        }

        private string _companyName;
        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; this.NotifyPropertyChanged("CompanyName"); }
        }

        private string _phoneNumber;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; this.NotifyPropertyChanged("PhoneNumber"); }
        }

        private string _address;
        /// <summary>
        /// 公司地址
        /// </summary>
        public string Address
        {
            get { return _address; }
            set { _address = value; this.NotifyPropertyChanged("Address"); }
        }

        /// <summary>
        /// Image data kept apart from QrCodeUrl; neither setter touches the other, so the two can
        /// disagree.
        /// </summary>
        private string _qrCode;
        /// <summary>
        /// 二维码图片（Base64）
        /// </summary>
        public string QrCode
        {
            get { return _qrCode; }
            set { _qrCode = value; this.NotifyPropertyChanged("QrCode"); }
        }

        private string _qrCodeUrl;
        /// <summary>
        /// 二维码地址
        /// </summary>
        public string QrCodeUrl
        {
            get { return _qrCodeUrl; }
            set { _qrCodeUrl = value; this.NotifyPropertyChanged("QrCodeUrl"); }
        }

        /// <summary>
        /// 名片打印在哪些单据上
        /// </summary>
        public List<PurchaserSaleTargetViewModel> PurchaserSaleTargets { get; set; }
    }
}
