namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// Supplier record. Enabled and Deleted are int flags, not bool; Deleted uses 0 for kept and 1
    /// for deleted.
    /// </summary>
    public class ShipperVo
    {
        public string Id { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 供应商手机号
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public int Enabled { get; set; }


        /// <summary>
        /// 供应商剩余体积
        /// </summary>
        public double RemainVolume { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string LastUpdateTime { get; set; }

        /// <summary>
        /// 是否删除（0未删除，1已删除）
        /// </summary>
        public int Deleted { get; set; }


    }
}
