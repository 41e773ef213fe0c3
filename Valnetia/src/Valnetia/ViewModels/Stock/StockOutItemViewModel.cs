/*
 * Represents one editable stock-out order line in which Volume follows Amount times SingleVolume.
 * Setting Amount or SingleVolume stores the value and calls NotifyPropertyChanged. CalcVolume then
 * assigns Volume through its setter, so the change to Volume is announced too. StockAmount holds
 * the remaining stock for the product and plays no part in the calculation.
 */
namespace Valnetia.ViewModels.Stock
{
    /// <summary>
    /// 出库单商品行：数量变化时按每件重量重算重量
    /// </summary>
    public class StockOutItemViewModel : PropertyChangedBase
    {
        private string sequence;
        private string productId;
        private string productName;
        private string productFeatureId;
        private string productFeatureName;
        private long stockAmount;
        private long? amount;
        private double? singleVolume;
        /// <summary>
        /// Volume is derived, but its setter still accepts a direct value, which lasts only until
        /// Amount or SingleVolume is next set.
        /// </summary>
        private double? volume;

        /// <summary>
        /// 序号
        /// </summary>
        public string Sequence
        {
            get { return sequence; }
            set { sequence = value; NotifyPropertyChanged("Sequence"); }
        }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set { productId = value; NotifyPropertyChanged("ProductId"); }
        }

        /// <summary>
        /// 商品
        /// </summary>
        public string ProductName
        {
            get { return productName; }
            set { productName = value; NotifyPropertyChanged("ProductName"); }
        }

        /// <summary>
        /// 规格编号
        /// </summary>
        public string ProductFeatureId
        {
            get { return productFeatureId; }
            set { productFeatureId = value; NotifyPropertyChanged("ProductFeatureId"); }
        }

        /// <summary>
        /// 规格
        /// </summary>
        public string ProductFeatureName
        {
            get { return productFeatureName; }
            set { productFeatureName = value; NotifyPropertyChanged("ProductFeatureName"); }
        }

        /// <summary>
        /// 库存余量（件）
        /// </summary>
        public long StockAmount
        {
            get { return stockAmount; }
            set { stockAmount = value; NotifyPropertyChanged("StockAmount"); }
        }

        /// <summary>
        /// 出库数量
        /// </summary>
        public long? Amount
        {
            get { return amount; }
            // The Amount notification goes out before CalcVolume runs, so a listener reacting to
            // it still sees the previous Volume; SingleVolume behaves the same way.
            set { amount = value; NotifyPropertyChanged("Amount"); CalcVolume(); }
        }

        /// <summary>
        /// 每件重量
        /// </summary>
        public double? SingleVolume
        {
            get { return singleVolume; }
            set { singleVolume = value; NotifyPropertyChanged("SingleVolume"); CalcVolume(); }
        }

        /// <summary>
        /// 重量
        /// </summary>
        public double? Volume
        {
            get { return volume; }
            set { volume = value; NotifyPropertyChanged("Volume"); }
        }

        /// <summary>
        /// Worked example: Amount 3 and SingleVolume 2.5 give Volume 7.5. If either value is null,
        /// Volume becomes null rather than 0. The long amount is converted to double, so very large
        /// counts lose exactness.
        /// </summary>
        private void CalcVolume()
        {
            if (amount.HasValue && singleVolume.HasValue)
            {
                Volume = amount.Value * singleVolume.Value;
            }
            else
            {
                Volume = null;
            }
        }
    }
}
