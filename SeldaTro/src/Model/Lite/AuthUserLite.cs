using LiteDB;

namespace SeldaTro.Model.Lite
{
    /// <summary>
    /// 数据持久化
    /// </summary>
    public class AuthUserLite
    {
        /// <summary>
        /// 主键
        /// </summary>
        [BsonId]
        public string Id { get; set; }

        /// <summary>
        /// 认证成功之后返回的token
        /// </summary>
        public string AccessToken { get; set; }

        #region 当前登录账号的购货机构信息
        /// <summary>
        /// 购货机构ID
        /// </summary>
        public string PurchaserId { get; set; }

        /// <summary>
        /// 购货机构编号
        /// </summary>
        public int SerialNumber { get; set; }

        /// <summary>
        /// 登录方式(0关联账户登录,1购货机构账户,2员工账户,(000客户端自行定义的类型)
        /// </summary>
        public int LoginType { get; set; }

        /// <summary>
        /// 账户类型(0购货机构,1代售中心,2个人用户,3普通员工)
        /// </summary>
        public int MemberType { get; set; }

        /// <summary>
        /// 购货机构账户
        /// </summary>
        public string PurchaserUsername { get; set; }
        #endregion

        #region 当前登录用户的基本信息
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 账户
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 所属购货机构名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 购货机构头像
        /// </summary>
        public string CompanyAvatar { get; set; }

        /// <summary>
        /// 购货机构-联系人
        /// </summary>
        public string CompanyContact { get; set; }

        /// <summary>
        /// 购货机构-联系人电话
        /// </summary>
        public string CompanyContactPhone { get; set; }

        /// <summary>
        /// 购货机构-联系人-详细地址
        /// </summary>
        public string CompanyFullAddress { get; set; }

        /// <summary>
        /// 购货机构-联系人-所在地区
        /// </summary>
        public string CompanyRegion { get; set; }

        /// <summary>
        /// 关联业务员ID
        /// </summary>
        public string WorkerId { get; set; }

        /// <summary>
        /// 关联业务员名称
        /// </summary>
        public string WorkerName { get; set; }
        #endregion

        #region 当前登录账号的个人信息
        /// <summary>
        /// 昵称
        /// </summary>
        public string Nickname { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar { get; set; }

        /// <summary>
        /// Free-text profile description for the logged-in account. The whole record is persisted
        /// in LiteDB under the string Id together with the access token. It stays on disk until the
        /// document is replaced or deleted, so a logout has to remove it explicitly. Times here are
        /// kept as strings and must be parsed before comparison.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 性别(0保密,1男,2女)
        /// </summary>
        public int Gender { get; set; }

        /// <summary>
        /// 现居住地区
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// 完整的地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 详细地址
        /// </summary>
        public string DetailAddress { get; set; }

        /// <summary>
        /// 账户有效开始时间
        /// </summary>
        public string EffectiveStartTime { get; set; }

        /// <summary>
        /// 账户有效结束时间
        /// </summary>
        public string EffectiveEndTime { get; set; }

        /// <summary>
        /// 账户注册时间
        /// </summary>
        public string RegisterTime { get; set; }
        #endregion
    }
}
