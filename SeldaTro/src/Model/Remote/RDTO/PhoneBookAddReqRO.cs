namespace SeldaTro.Model.Remote.RDTO
{
    public class PhoneBookAddReqRO
    {

        /// <summary>
        /// 姓名
        /// </summary>
        public string ContactName { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string ContactPhone { get; set; }

        /// <summary>
        /// 性别（0 男 1 女）
        /// </summary>
        public int Gender { get; set; }

        /// <summary>
        /// 通讯录分组ID
        /// </summary>
        public long PhoneBookGroupId { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
