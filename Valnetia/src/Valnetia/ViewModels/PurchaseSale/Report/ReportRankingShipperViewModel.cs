/*
 * Holds one row of the shipper ranking: place, name, and the bought and sold amounts as both
 * weight and tonnage, each notifying when set.
 */
namespace Valnetia.ViewModels.PurchaseSale.Report
{
    /// <summary>
    /// 收购商排行的一行
    /// </summary>
    public class ReportRankingShipperViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The place is a string, so it shows exactly as given. Any sort on it compares text, where
        /// "10" comes before "2".
        /// </summary>
        private string rank;
        /// <summary>
        /// 名次
        /// </summary>
        public string Rank
        {
            get { return rank; }
            set { rank = value; NotifyPropertyChanged("Rank"); }
        }

        private string shipperName;
        /// <summary>
        /// 收购商名称
        /// </summary>
        public string ShipperName
        {
            get { return shipperName; }
            set { shipperName = value; NotifyPropertyChanged("ShipperName"); }
        }

        private double collectVolume;
        /// <summary>
        /// 收购重量
        /// </summary>
        public double CollectVolume
        {
            get { return collectVolume; }
            set { collectVolume = value; NotifyPropertyChanged("CollectVolume"); }
        }

        /// <summary>
        /// Weight and tonnage are separate fields with no conversion between them here, so the code
        /// building a row sets all four amounts.
        /// </summary>
        private double collectTunnage;
        /// <summary>
        /// 收购吨数
        /// </summary>
        public double CollectTunnage
        {
            get { return collectTunnage; }
            set { collectTunnage = value; NotifyPropertyChanged("CollectTunnage"); }
        }

        private double saleVolume;
        /// <summary>
        /// 出售重量
        /// </summary>
        public double SaleVolume
        {
            get { return saleVolume; }
            set { saleVolume = value; NotifyPropertyChanged("SaleVolume"); }
        }

        private double saleTunnage;
        /// <summary>
        /// 出售吨数
        /// </summary>
        public double SaleTunnage
        {
            get { return saleTunnage; }
            set { saleTunnage = value; NotifyPropertyChanged("SaleTunnage"); }
        }
    }
}
