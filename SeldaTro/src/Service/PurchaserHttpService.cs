using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.Client;
using SeldaTro.Model.Remote.Profile;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 客户管理Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/purchaser")]
    public interface PurchaserHttpService
    {
        #region 基础设置



        /// <summary>
        /// 保存头像
        /// </summary>
        [PostMapping("saveAvatar", ContentType = "application/json")]
        RemoteResponse<HttpRemote<string>> SaveAvatar(PurchaserAvatarSaveReqRO saveReqRo);

        #endregion


        #region 会员管理


        /// <summary>
        /// 基本资料
        /// </summary>
        [PostMapping("baseInfo")]
        RemoteResponse<HttpRemote<PurchaserUserInfoRespRO>> BaseInfo();


        /// <summary>
        /// 编辑基本信息
        /// </summary>
        [PostMapping("editBaseInfo", ContentType = "application/json")]
        RemoteResponse<HttpRemote> EditBaseInfo(PurchaserRespRO purchaserRespRo);

        /// <summary>
        /// 编辑登录密码
        /// </summary>
        [PostMapping("editPassword", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ProfileEditPasswordRespRO>> EditPassword(ProfileEditPasswordReqRO reqRo);

        /// <summary>
        /// 编辑登录手机号
        /// </summary>
        [PostMapping("editPhone", ContentType = "application/json")]
        RemoteResponse<HttpRemote<ProfileEditPhoneRespRO>> EditPhone(ProfileEditPhoneReqRO reqRo);

        /// <summary>
        /// 登录日志
        /// </summary>
        [PostMapping("loginLog", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<PurchaserLoginLogRespRO>>> LoginLog(PurchaserLoginLogReqRO reqRo);

        /// <summary>
        /// 操作日志
        /// </summary>
        [PostMapping("operationLog", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<PurchaserOperationLogRespRO>>> OperationLog(PurchaserOperationLogReqRO reqRo);

        /// <summary>
        /// 消息中心
        /// </summary>
        [PostMapping("sysInfo")]
        RemoteResponse<HttpRemote<List<SysInfoRespRO>>> SysInfo(int infoType, int pageIndex, int pageSize);

        /// <summary>
        /// 会员产品列表
        /// </summary>
        [PostMapping("listMemberProduct")]
        RemoteResponse<HttpRemote<List<SysMemberProductRespRO>>> ListMemberProduct();

        /// <summary>
        /// 会员产品问题反馈
        /// </summary>
        [PostMapping("feedback", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Feedback(FeedbackReqRO reqRo);

        /// <summary>
        /// 会员产品订单列表
        /// </summary>
        [PostMapping("listMemberOrder")]
        RemoteResponse<HttpRemote<List<PurchaserMemberProductOrderRespRO>>> ListMemberOrder(int pageIndex, int pageSize);

        /// <summary>
        /// 创建会员产品支付订单
        /// </summary>
        [PostMapping("createMemberPayOrder")]
        RemoteResponse<HttpRemote<PurchaserMemberProductPayOrderRespRO>> CreateMemberOrder(string memberProductId);

        /// <summary>
        /// 刷新会员产品支付订单状态
        /// </summary>
        [PostMapping("checkMemberOrderStatus")]
        RemoteResponse<HttpRemote<int>> CheckMemberOrderStatus(string orderId);
        #endregion

        #region 通用
        /// <summary>
        /// 检测当前账号登录状态是否有效
        /// </summary>
        [PostMapping("checkSingleLogin")]
        RemoteResponse<HttpRemote<SingleLoginRespRO>> CheckSingleLogin(string deviceId);
        #endregion
    }
}
