/*
 * Wraps the purchaser account's HTTP calls in BizVo results. Each method builds a request from its
 * arguments, calls the injected PurchaserHttpService and checks the reply in a fixed order: a null
 * response gives code 1500 with a network message, a non-200 status gives a generic server error,
 * a null body gives an invalid-data error, and a body code other than 1000 passes the server's
 * code and Mistake text through. Only on code 1000 is the response data mapped into view objects.
 * ChangeAvatar, SaveBaseInfo and BaseInfo also write the result into the AuthUser record in the
 * local LiteDB store and into LocalSession, so later local reads match the server.
 */
using System.Collections.Generic;
using SeldaTro.Model.Lite;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Remote.Client;
using SeldaTro.Model.Remote.Profile;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Support;
using SeldaTro.Utils;
using Valnetia.SDK.Inject.Annotation;
using LiteDB;

namespace SeldaTro.Service
{
    /// <summary>
    /// 客户服务类
    /// </summary>
    [InjectService]
    public class PurchaserService
    {
        /// <summary>
        /// Set by the injection framework through [InjectProperty]. Every method dereferences it
        /// with no null check, so it must be assigned before any call.
        /// </summary>
        [InjectProperty]
        public PurchaserHttpService PurchaserHttpService { get; set; }

        /// <summary>
        /// 头像更换
        /// </summary>
        /// <param name="avatar">头像key</param>
        /// <returns></returns>
        public BizVo<string> ChangeAvatar(string avatar)
        {

            // The request carries only the avatar key that the caller passes in.
            PurchaserAvatarSaveReqRO reqRo = new PurchaserAvatarSaveReqRO{Avatar = avatar};

            // The HTTP layer returns null when no response arrives, which the next line reports as
            // a network problem.
            var response = PurchaserHttpService.SaveAvatar(reqRo);

            // Code 1500 marks client-side network failures. Server-side failures below use the
            // overload without a code.
            if (response == null) return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");
            // StatusCode is cast to int and compared with exactly 200, so any other status,
            // including other 2xx values, is reported as a server error.
            if ((int)response.StatusCode != 200) return BizVo.Failure<string>("服务器发生错了");

            var remote = response.Body;
            // A 200 status with a body that could not be read as the expected object is still a
            // failure.
            if (remote == null) return BizVo.Failure<string>("服务器发生错了,原因：无效数据");
            // 1000 is the body's success code. Any other value is returned to the caller with the
            // server's own code and Mistake message.
            switch (remote.Code)
            {
                case 1000:
                    // The using block disposes the database even if the update below throws.
                    using (var db = DbCenterUtils.Open())
                    {

                        // The collection name "AuthUser" must match the name used wherever the
                        // record is first written, or FindOne finds nothing.
                        var col = db.GetCollection<AuthUserLite>("AuthUser");
                        // In LiteDB, Query.All(1) scans by _id in ascending order, so FindOne
                        // returns the record with the lowest id. The code expects the collection
                        // to hold the signed-in user's record at this point.
                        var authUser = col.FindOne(Query.All(1));
                        // Stores the value the server returned in Data, not the avatar argument,
                        // so the local copy holds what the server accepted.
                        authUser.Avatar = remote.Data;
                        // Update matches the document by its _id, so the same record is
                        // overwritten rather than a new one added.
                        col.Update(authUser);
                        // Only the Avatar field of the session user changes here, while the
                        // base-info methods rebuild the session user from the whole record.
                        LocalSession.AuthUser.Avatar = remote.Data;
                    }
                    break;
                default:
                    // No local write happens on this path, so the stored and session avatars keep
                    // their old values.
                    return BizVo.Failure<string>(remote.Code, remote.Mistake);
            }

            

            // Reached only through case 1000 after the local store and session have been updated.
            // It returns the server's avatar value.
            return BizVo.Success(remote.Data);
        }

        /// <summary>
        /// 基础资料保存
        /// </summary>
        /// <param name="purchaserVo">客户信息</param>
        /// <returns></returns>
        public BizVo SaveBaseInfo(PurchaserVo purchaserVo)
        {
            // The request is built from the view object's six editable fields. Avatar is not part
            // of it and is changed only through ChangeAvatar.
            PurchaserRespRO reqRo = new PurchaserRespRO
            {
                Nickname = purchaserVo.Nickname,
                Phone = purchaserVo.Phone,
                Gender = purchaserVo.Gender,
                Description = purchaserVo.Description,
                Address = purchaserVo.Address,
                Region = purchaserVo.Region
            };

            var response = PurchaserHttpService.EditBaseInfo(reqRo);

            // The same 1500 network code as the other methods, using the non-generic BizVo
            // overload because no payload is returned.
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure("服务器发生错了");

            var remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            // The server reply is used only for its code. On success the local copy is filled from
            // the caller's values.
            switch (remote.Code)
            {
                case 1000:
                    using (var db = DbCenterUtils.Open())
                    {
                        // This is the same single-record lookup as in ChangeAvatar, with the same
                        // lowest-_id choice.
                        var col = db.GetCollection<AuthUserLite>("AuthUser");
                        var authUser = col.FindOne(Query.All(1));

                        // These six assignments mirror the six request fields above, so the local
                        // record matches what was sent. Avatar is left untouched.
                        authUser.Nickname = purchaserVo.Nickname;
                        authUser.Gender = purchaserVo.Gender;
                        authUser.Description = purchaserVo.Description;
                        authUser.Address = purchaserVo.Address;
                        authUser.Region = purchaserVo.Region;
                        authUser.Phone = purchaserVo.Phone;

                        // The write happens only after the server reports 1000, so a rejected edit
                        // never reaches the local store.
                        col.Update(authUser);

                        // The session user is re-initialised from the updated record rather than
                        // edited field by field, so all six changes appear in the session
                        // together.
                        LocalSession.InitAuthUser(authUser);
                    }
                    break;
                default:
                    return BizVo.Failure(remote.Code, remote.Mistake);
            }

            return BizVo.Success();
        }


        /// <summary>
        /// 基础资料
        /// </summary>
        /// <returns></returns>
        public BizVo<PurchaserUserInfoVO> BaseInfo()
        {
            // Created before the call so that a success with null Data still returns a non-null,
            // empty vo.
            var vo = new PurchaserUserInfoVO();

            // The call takes no arguments and fetches the current user's profile from the server.
            var response = PurchaserHttpService.BaseInfo();

            if (response == null) return BizVo.Failure<PurchaserUserInfoVO>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<PurchaserUserInfoVO>("服务器发生错了");

            var remote = response.Body;
            if (remote == null) return BizVo.Failure<PurchaserUserInfoVO>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    {
                        var data = remote.Data;
                        // When Data is null the method still reports success, but the vo stays
                        // empty and neither the local record nor the session is touched.
                        if (data != null)
                        {
                            // Avatar is mapped here too, so this fetch refreshes seven fields, one
                            // more than SaveBaseInfo writes.
                            vo.Nickname = data.Nickname;
                            vo.Gender = data.Gender;
                            vo.Description = data.Description;
                            vo.Address = data.Address;
                            vo.Region = data.Region;
                            vo.Phone = data.Phone;
                            vo.Avatar = data.Avatar;

                            // Each successful fetch with data writes the server's profile over the
                            // local record, replacing any local edits not yet sent.
                            using (var db = DbCenterUtils.Open())
                            {
                                var col = db.GetCollection<AuthUserLite>("AuthUser");
                                var authUser = col.FindOne(Query.All(1));

                                authUser.Nickname = data.Nickname;
                                // The server's Gender is nullable. GetValueOrDefault stores its
                                // default, 0, when it is null; for example, a missing gender is
                                // saved locally as 0, while the returned vo keeps the null.
                                authUser.Gender = data.Gender.GetValueOrDefault();
                                authUser.Description = data.Description;
                                authUser.Address = data.Address;
                                authUser.Region = data.Region;
                                authUser.Phone = data.Phone;
                                authUser.Avatar = data.Avatar;

                                // Update overwrites the same record that FindOne returned.
                                col.Update(authUser);

                                // The session is rebuilt from the refreshed record, so the
                                // signed-in user's view matches the server after this call.
                                LocalSession.InitAuthUser(authUser);
                            }
                        }
                    }
                    break;
                default:
                    return BizVo.Failure<PurchaserUserInfoVO>(remote.Code, remote.Mistake);
            }

            // Reached only through case 1000, returning either the filled vo or the empty one.
            return BizVo.Success(vo);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="validCode">验证码</param>
        /// <param name="password">新密码</param>
        /// <param name="confirmPassword">确认密码</param>
        /// <returns></returns>
        public BizVo<ProfileEditPasswordRespVO> EditPassword(string validCode, string password, string confirmPassword)
        {
            // The verification code and both passwords go to the server as given. Nothing here
            // compares password and confirmPassword.
            var reqRo = new ProfileEditPasswordReqRO
            {
                ValidCode = validCode,
                Password = password,
                ConfirmPassword = confirmPassword
            };

            var response = PurchaserHttpService.EditPassword(reqRo);

            // Only this method also treats HTTP 408 as a network failure. A server-side timeout
            // therefore returns code 1500 with the network message instead of the generic server
            // error.
            if (response == null || (int)response.StatusCode == 408) return BizVo.Failure<ProfileEditPasswordRespVO>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<ProfileEditPasswordRespVO>("服务器发生错了");

            var remote = response.Body;
            if (remote == null) return BizVo.Failure<ProfileEditPasswordRespVO>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    {
                        // A password change returns no profile fields, so nothing is written to
                        // the local store or the session.
                        ProfileEditPasswordRespRO data = remote.Data;

                        ProfileEditPasswordRespVO vo = new ProfileEditPasswordRespVO();

                        // A null Data still yields success with an empty vo whose Phone and
                        // ChangeTime are unset.
                        if (data != null)
                        {

                            vo.Phone = data.Phone;
                            vo.ChangeTime = data.ChangeTime;
                        }

                        // Both branches of the switch return, so no code follows the switch.
                        return BizVo.Success(vo);
                    }
                default:
                    {
                        return BizVo.Failure<ProfileEditPasswordRespVO>(remote.Code, remote.Mistake);
                    }
            }
        }

        /// <summary>
        /// 修改手机号
        /// </summary>
        /// <param name="oldValidCode">原验证码</param>
        /// <param name="phone">新手机号</param>
        /// <param name="newValidCode">新验证码</param>
        /// <returns></returns>
        public BizVo<ProfileEditPhoneRespVO> EditPhone(string oldValidCode, string phone, string newValidCode)
        {
            // The old-number code, the new number and the new-number code are sent together in one
            // request.
            var reqRo = new ProfileEditPhoneReqRO
            {
                OldValidCode = oldValidCode,
                Phone = phone,
                NewValidCode = newValidCode
            };


            // Success here does not update the Phone field of the local AuthUser record or the
            // session. A later BaseInfo call brings it in from the server.
            var response = PurchaserHttpService.EditPhone(reqRo);

            if (response == null) return BizVo.Failure<ProfileEditPhoneRespVO>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<ProfileEditPhoneRespVO>("服务器发生错了");

            var remote = response.Body;
            if (remote == null) return BizVo.Failure<ProfileEditPhoneRespVO>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    {
                        ProfileEditPhoneRespRO data = remote.Data;

                        ProfileEditPhoneRespVO vo = new ProfileEditPhoneRespVO();

                        // As in EditPassword, a null Data gives an empty vo but still reports
                        // success.
                        if (data != null)
                        {

                            vo.Phone = data.Phone;
                            vo.ChangeTime = data.ChangeTime;
                        }

                        return BizVo.Success(vo);
                    }
                default:
                    {
                        return BizVo.Failure<ProfileEditPhoneRespVO>(remote.Code, remote.Mistake);
                    }
            }
        }

        /// <summary>
        /// 登录日记查看
        /// </summary>
        /// <param name="device">登录设备</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页数</param>
        /// <returns></returns>
        public BizVo<List<PurchaserLoginLogVo>> LoginLog(int device, string startTime, string endTime, int pageIndex, int pageSize)
        {
            // Returned as an empty list, not null, when the server reports success with no rows.
            List<PurchaserLoginLogVo> list = new List<PurchaserLoginLogVo>();

            // The paging and filter values are passed through unchanged. Any range checking on
            // pageIndex, pageSize or the time strings is left to the server.
            PurchaserLoginLogReqRO reqRo = new PurchaserLoginLogReqRO
            {
                StartTime = startTime,
                EndTime = endTime,
                Device = device,
                PageIndex = pageIndex,
                PageSize = pageSize
            };


            var response = PurchaserHttpService.LoginLog(reqRo);

            if (response == null) return BizVo.Failure<List<PurchaserLoginLogVo>>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<List<PurchaserLoginLogVo>>("服务器发生错了");

            var remote = response.Body;
            if (remote == null) return BizVo.Failure<List<PurchaserLoginLogVo>>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    {
                        List<PurchaserLoginLogRespRO> data = remote.Data;

                        // Null and empty Data are treated the same way: both lead to a successful
                        // empty list.
                        if (data != null && data.Count > 0)
                        {
                            foreach (PurchaserLoginLogRespRO respRo in data)
                            {
                                // Each server row becomes one vo in the same order, so the list
                                // order is whatever order the server sent.
                                PurchaserLoginLogVo vo = new PurchaserLoginLogVo
                                {
                                    Id = respRo.Id,
                                    CityName = respRo.CityName,
                                    CityId = respRo.CityId,
                                    DeviceStatus = respRo.DeviceStatus,
                                    DeviceDriver = respRo.DeviceDriver,
                                    IpAddress = respRo.IpAddress,
                                    AddTime = respRo.AddTime,
                                    LastUpdateTime = respRo.LastUpdateTime
                                };

                                list.Add(vo);
                            }
                        }

                        return BizVo.Success(list);
                    }
                default:
                    {
                        return BizVo.Failure<List<PurchaserLoginLogVo>>(remote.Code, remote.Mistake);
                    }
            }
        }

        /// <summary>
        /// 操作日志查看
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="moduleTypeList">模块列表</param>
        /// <param name="actionTypeList">操作列表</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">页数</param>
        /// <returns></returns>
        public BizVo<List<PurchaserOperationLogVo>> OperationLog(string startTime, string endTime, List<int> moduleTypeList, List<int> actionTypeList, int pageIndex, int pageSize)
        {
            // Returned empty when the server sends no rows, so callers can use Count without a
            // null check.
            List<PurchaserOperationLogVo> list = new List<PurchaserOperationLogVo>();

            // The two id lists are passed into the request as they are. A null or empty list is
            // forwarded as given, and the server decides how it filters.
            PurchaserOperationLogReqRO reqRo = new PurchaserOperationLogReqRO
            {
                StartTime = startTime,
                EndTime = endTime,
                ModuleTypeIdList = moduleTypeList,
                ActionTypeIdList = actionTypeList,
                PageIndex = pageIndex,
                PageSize = pageSize
            };

            var response = PurchaserHttpService.OperationLog(reqRo);

            if (response == null) return BizVo.Failure<List<PurchaserOperationLogVo>>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<List<PurchaserOperationLogVo>>("服务器发生错了");

            var remote = response.Body;
            if (remote == null) return BizVo.Failure<List<PurchaserOperationLogVo>>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    {
                        List<PurchaserOperationLogRespRO> data = remote.Data;

                        // When there are no rows the method still reports success with an empty
                        // list.
                        if (data != null && data.Count > 0)
                        {
                            foreach (PurchaserOperationLogRespRO respRo in data)
                            {
                                // Only the listed fields are copied from each row, and rows are
                                // added in the server's order.
                                PurchaserOperationLogVo vo = new PurchaserOperationLogVo
                                {
                                    Id = respRo.Id,
                                    Content = respRo.Content,
                                    ModuleTypeName = respRo.ModuleTypeName,
                                    ActionTypeName = respRo.ActionTypeName,
                                    WorkerId = respRo.WorkerId,
                                    WorkerName = respRo.WorkerName,
                                    AddTime = respRo.AddTime,
                                    LastUpdateTime = respRo.LastUpdateTime
                                };

                                list.Add(vo);
                            }
                        }

                        return BizVo.Success(list);
                    }
                default:
                    {
                        return BizVo.Failure<List<PurchaserOperationLogVo>>(remote.Code, remote.Mistake);
                    }
            }
        }

        /// <summary>
        /// 用户反馈
        /// </summary>
        /// <param name="contact">联系方式</param>
        /// <param name="content">反馈内容</param>
        /// <param name="files">上传文件列表</param>
        /// <returns></returns>
        public BizVo SaveFeedback(string contact, string content, List<string> files)
        {
            // The files list is sent as ImageList without checks on its count or its entries.
            FeedbackReqRO reqRo = new FeedbackReqRO
            {
                Contact = contact,
                Content = content,
                ImageList = files
            };

            // The service's Feedback call takes the request built above. The reply is used only
            // for its code.
            var response = PurchaserHttpService.Feedback(reqRo);

            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            var remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                // Success carries no data, so the caller receives a plain success result.
                case 1000:
                    return BizVo.Success();
                default:
                    {
                        return BizVo.Failure(remote.Code, remote.Mistake);
                    }
            }
        }

        /// <summary>
        /// 会员产品列表
        /// </summary>
        /// <returns></returns>
        public BizVo<List<SysMemberProductVo>> ListMemberProduct()
        {
            // Collected across the switch and returned after it, unlike the log methods, which
            // return inside case 1000.
            List<SysMemberProductVo> list = new List<SysMemberProductVo>();

            // The product list takes no paging arguments, so the full list comes back in one
            // reply.
            var response = PurchaserHttpService.ListMemberProduct();

            if (response == null) return BizVo.Failure<List<SysMemberProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<List<SysMemberProductVo>>("服务器发生错了");
            var remote = response.Body;
            if (remote == null) return BizVo.Failure<List<SysMemberProductVo>>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    {
                        var data = remote.Data;

                        // Null or empty Data falls through to a successful empty list.
                        if (data != null && data.Count > 0)
                        {
                            foreach (SysMemberProductRespRO respRo in data)
                            {
                                // Prices are copied as received. This layer does no arithmetic on
                                // SalePrice or SavePrice.
                                SysMemberProductVo vo = new SysMemberProductVo
                                {
                                    Id = respRo.Id,
                                    Name = respRo.Name,
                                    ShortName = respRo.ShortName,
                                    Recommended = respRo.Recommended,
                                    Remark = respRo.Remark,
                                    SalePrice = respRo.SalePrice,
                                    SavePrice = respRo.SavePrice,
                                    AddTime = respRo.AddTime,
                                    LastUpdateTime = respRo.LastUpdateTime
                                };

                                list.Add(vo);
                            }
                        }
                    }
                    // Leaves the switch to the shared success return below, which only case 1000
                    // can reach.
                    break;
                default:
                    {
                        return BizVo.Failure<List<SysMemberProductVo>>(remote.Code, remote.Mistake);
                    }
            }


            // Only code 1000 gets here, because the default branch returns first.
            return BizVo.Success(list);
        }

        /// <summary>
        /// 会员订单列表
        /// </summary>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页记录数量</param>
        /// <returns></returns>
        public BizVo<List<PurchaserMemberProductOrderVo>> ListMemberOrder(int pageIndex, int pageSize)
        {
            List<PurchaserMemberProductOrderVo> list = new List<PurchaserMemberProductOrderVo>();

            // The paging values are passed as direct arguments, not inside a request object as in
            // LoginLog.
            var response = PurchaserHttpService.ListMemberOrder(pageIndex, pageSize);

            if (response == null) return BizVo.Failure<List<PurchaserMemberProductOrderVo>>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<List<PurchaserMemberProductOrderVo>>("服务器发生错了");
            var remote = response.Body;
            if (remote == null) return BizVo.Failure<List<PurchaserMemberProductOrderVo>>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    {
                        var data = remote.Data;

                        // As in the other list methods, missing rows produce an empty list, not a
                        // failure.
                        if (data != null && data.Count > 0)
                        {
                            foreach (PurchaserMemberProductOrderRespRO respRo in data)
                            {
                                // PayPrice and PayChannel are mapped per order alongside the
                                // product's sale and save prices.
                                PurchaserMemberProductOrderVo vo = new PurchaserMemberProductOrderVo
                                {
                                    Id = respRo.Id,
                                    Sn = respRo.Sn,
                                    MemberProductName = respRo.MemberProductName,
                                    MemberProductId = respRo.MemberProductId,
                                    MemberProductShortName = respRo.MemberProductShortName,
                                    PayPrice = respRo.PayPrice,
                                    SalePrice = respRo.SalePrice,
                                    SavePrice = respRo.SavePrice,
                                    PayChannel = respRo.PayChannel,
                                    AddTime = respRo.AddTime,
                                    LastUpdateTime = respRo.LastUpdateTime
                                };

                                list.Add(vo);
                            }
                        }
                    }
                    break;
                default:
                    {
                        return BizVo.Failure<List<PurchaserMemberProductOrderVo>>(remote.Code, remote.Mistake);
                    }
            }


            return BizVo.Success(list);
        }

        /// <summary>
        /// 会员产品支付订单生成
        /// </summary>
        /// <param name="memberProductId">会员产品ID</param>
        /// <returns></returns>
        public BizVo<PurchaserMemberProductPayOrderVo> CreateMemberPayOrder(string memberProductId)
        {
            // Sends only the product id. The order number, prices and PayUrl all come back from
            // the server.
            var response = PurchaserHttpService.CreateMemberOrder(memberProductId);

            if (response == null) return BizVo.Failure<PurchaserMemberProductPayOrderVo>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<PurchaserMemberProductPayOrderVo>("服务器发生错了");
            var remote = response.Body;
            if (remote == null) return BizVo.Failure<PurchaserMemberProductPayOrderVo>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    // Data is read directly in case 1000, with no separate branch for a missing
                    // Data as in the list methods.
                    var data = remote.Data;
                    // PayUrl goes back to the caller together with the order id and Sn, which can
                    // later be used with CheckMemberOrderStatus. PayPrice is not mapped here.
                    return BizVo.Success(new PurchaserMemberProductPayOrderVo
                    {
                        Id = data.Id,
                        Sn = data.Sn,
                        MemberProductName = data.MemberProductName,
                        MemberProductId = data.MemberProductId,
                        MemberProductShortName = data.MemberProductShortName,
                        SalePrice = data.SalePrice,
                        SavePrice = data.SavePrice,
                        PayChannel = data.PayChannel,
                        PayUrl = data.PayUrl,
                    });
                default:
                    {
                        return BizVo.Failure<PurchaserMemberProductPayOrderVo>(remote.Code, remote.Mistake);
                    }
            }
        }

        /// <summary>
        /// 支付状态
        /// </summary>
        /// <param name="orderId">订单ID</param>
        /// <returns></returns>
        public BizVo<int> CheckMemberOrderStatus(string orderId)
        {
            // Asks the server for the current state of one order by its id.
            var response = PurchaserHttpService.CheckMemberOrderStatus(orderId);

            if (response == null) return BizVo.Failure<int>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<int>("服务器发生错了");
            var remote = response.Body;
            if (remote == null) return BizVo.Failure<int>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    // The server's integer status is returned as it is. What each value means is
                    // left to the caller.
                    return BizVo.Success(remote.Data);
                default:
                    {
                        // When this fails, the result carries the server's code and message, and
                        // its int payload holds no status.
                        return BizVo.Failure<int>(remote.Code, remote.Mistake);
                    }
            }
        }

        /// <summary>
        /// 检查是否被他人登录
        /// </summary>
        /// <returns></returns>
        public BizVo<SingleLoginVo> CheckSingleLogin()
        {
            // Filled only in case 1000. The failure branches return new results and do not use it.
            SingleLoginVo vo = new SingleLoginVo();

            // The local device id is obtained from GBiz.DeviceService and sent with the request.
            string deviceId = GBiz.DeviceService.GetDeviceId();

            var response = PurchaserHttpService.CheckSingleLogin(deviceId);

            if (response == null) return BizVo.Failure<SingleLoginVo>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<SingleLoginVo>("服务器发生错了");
            var remote = response.Body;
            if (remote == null) return BizVo.Failure<SingleLoginVo>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    // Status and LoginTime are copied as received. Reading them, for example to
                    // detect a sign-in from another device, is left to the caller.
                    SingleLoginRespRO data = remote.Data;       

                    vo.Status = data.Status;
                    vo.LoginTime = data.LoginTime;
                    return BizVo.Success(vo);
                default:
                    {
                        return BizVo.Failure<SingleLoginVo>(remote.Code, remote.Mistake);
                    }
            }
        }

        /// <summary>
        /// 系统通知
        /// </summary>
        /// <returns></returns>
        public BizVo<List<SysInfoVo>> SaveSysInfo(int infoType, int pageIndex, int pageSize)
        {
            // Collected in case 1000 and returned after the switch. It stays empty when the server
            // sends no notices.
            var list = new List<SysInfoVo>();

            // This is a paged fetch filtered by infoType. The method only reads notices and saves
            // nothing locally.
            var response = PurchaserHttpService.SysInfo(infoType, pageIndex, pageSize);

            if (response == null) return BizVo.Failure<List<SysInfoVo>>(1500, "您的网络状态异常，请检查后重试！");
            if ((int)response.StatusCode != 200) return BizVo.Failure<List<SysInfoVo>>("服务器发生错了");
            var remote = response.Body;
            if (remote == null) return BizVo.Failure<List<SysInfoVo>>("服务器发生错了,原因：无效数据");
            switch (remote.Code)
            {
                case 1000:
                    var data = remote.Data;

                    // Null or empty Data leads to a successful empty list.
                    if (data != null && data.Count > 0)
                    {
                        foreach (SysInfoRespRO respRo in data)
                        {
                            // Each notice keeps its own InfoType as sent, so the caller can tell
                            // notice kinds apart within one page.
                            SysInfoVo vo = new SysInfoVo
                            {
                                Id = respRo.Id,
                                Content = respRo.Content,
                                InfoType = respRo.InfoType,
                                AddTime = respRo.AddTime,
                                LastUpdateTime = respRo.LastUpdateTime
                            };
                            list.Add(vo);
                        }
                    }
                    // The break leads to the shared success return. The default branch returns
                    // before it.
                    break;

                default:
                    {
                        return BizVo.Failure<List<SysInfoVo>>(remote.Code, remote.Mistake);
                    }
            }

            // Reached only through case 1000, returning the notices in the server's order.
            return BizVo.Success(list);
        }

    }
}
