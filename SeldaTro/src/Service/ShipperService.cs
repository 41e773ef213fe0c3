/*
 * Wraps the shipper calls of ShipperHttpService into BizVo results for listing, detail, add, edit,
 * delete and sending a delete code. Every method follows the same sequence: validate input where
 * needed, build a request object, make one remote call, then run the reply through four checks in
 * order. Those checks are a missing response, a non-200 HTTP status, a missing body, and a Code
 * other than 1000, and each one produces a failure. If all pass, the method converts the payload
 * into ShipperVo objects. The only shared state is the ShipperHttpService property, and no method
 * keeps data between calls, so they can be called in any order.
 */
using System.Collections.Generic;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;

namespace SeldaTro.Service
{
    [InjectService]
    public class ShipperService
    {
        /// <summary>
        /// Nothing in this class assigns this property; it is marked for injection, and if it is
        /// left null every method throws a NullReferenceException at its remote call, before any of
        /// the failure checks run.
        /// </summary>
        [InjectProperty]
        public ShipperHttpService ShipperHttpService { get; set; }

        /// <summary>
        /// 获取农户列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public BizVo<List<ShipperVo>> GetAllPage(string keyword, int pageIndex = 1, int pageSize = 20)
        {
            // pageIndex and pageSize are passed through without any range check, so a call with
            // only a keyword asks for page 1 with 20 rows.
            RemoteResponse<HttpRemote<List<ShipperRespRO>>> response =
                ShipperHttpService.List(keyword, pageIndex, pageSize);
            // The checks must stay in this order because each reads from the object the previous
            // check proved non-null. A null response gives code 1500, and a non-200 status or a
            // null body gives a failure with a generic message. Only then is the business Code
            // compared with 1000, and on a mismatch the remote Code and Mistake are returned to
            // the caller unchanged.
            if (response == null) return BizVo.Failure<List<ShipperVo>>(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure<List<ShipperVo>>("服务器发生错了");
            HttpRemote<List<ShipperRespRO>> remote = response.Body;
            if (remote == null) return BizVo.Failure<List<ShipperVo>>("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure<List<ShipperVo>>(remote.Code, remote.Mistake);
            List<ShipperVo> list = new List<ShipperVo>();
            List<ShipperRespRO> shipperRoList = remote.Data;
            // A null or empty Data still counts as success and yields an empty list rather than a
            // failure, unlike GetShipperDetail, which fails on null Data.
            if (shipperRoList != null && shipperRoList.Count > 0)
            {
                foreach (var comment in shipperRoList)
                {
                    ShipperVo item = new ShipperVo();
                    item.Id = comment.Id;
                    item.Name = comment.Name;
                    item.Phone = comment.Phone;
                    // GetValueOrDefault turns a missing Enabled or RemainVolume into the default
                    // of its underlying type, so the ShipperVo never receives a null for these two
                    // fields.
                    item.Enabled = comment.Enabled.GetValueOrDefault();
                    item.Description = comment.Description;
                    item.RemainVolume = comment.RemainVolume.GetValueOrDefault();
                    item.AddTime = comment.AddTime;
                    item.LastUpdateTime = comment.LastUpdateTime;
                    list.Add(item);
                }
            }
            return BizVo.Success(list);
        }

        /// <summary>
        /// 获取农户列表(简单列表)
        /// </summary>
        /// <param name="enabled">
        /// 状态 -1无 0禁用 1启用</param>
        /// <returns></returns>
        public BizVo<List<ShipperVo>> GetSimpleList(int enabled=-1)
        {
            // This call always sends an empty string as the keyword, and enabled is forwarded
            // unchanged, so the default of -1 is sent as -1. The mapping below duplicates the one
            // in GetAllPage, so a new field has to be added to both loops.
            RemoteResponse<HttpRemote<List<ShipperRespRO>>> response =
                ShipperHttpService.ListSimple("", enabled);
            if (response == null) return BizVo.Failure<List<ShipperVo>>(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure<List<ShipperVo>>("服务器发生错了");
            HttpRemote<List<ShipperRespRO>> remote = response.Body;
            if (remote == null) return BizVo.Failure<List<ShipperVo>>("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure<List<ShipperVo>>(remote.Code, remote.Mistake);
            List<ShipperVo> list = new List<ShipperVo>();
            List<ShipperRespRO> shipperRoList = remote.Data;
            if (shipperRoList != null && shipperRoList.Count > 0)
            {
                foreach (var comment in shipperRoList)
                {
                    ShipperVo item = new ShipperVo();
                    item.Id = comment.Id;
                    item.Name = comment.Name;
                    item.Phone = comment.Phone;
                    item.Enabled = comment.Enabled.GetValueOrDefault();
                    item.Description = comment.Description;
                    item.RemainVolume = comment.RemainVolume.GetValueOrDefault();
                    item.AddTime = comment.AddTime;
                    item.LastUpdateTime = comment.LastUpdateTime;
                    list.Add(item);
                }
            }
            return BizVo.Success(list);
        }

        /// <summary>
        /// 添加农户
        /// </summary>
        /// <param name="shipperVo"></param>
        /// <returns></returns>
        public BizVo AddShipper(ShipperVo shipperVo)
        {
            // shipperVo must not be null, and its Name must contain at least one non-whitespace
            // character; a failure here returns before any remote call is made.
            if (string.IsNullOrWhiteSpace(shipperVo.Name))
            {
                return BizVo.Failure("农户名称不能为空");
            }
            // Only Name, Phone, Enabled and Description are copied into the request; Id and
            // RemainVolume on shipperVo are not sent.
            ShipperAddReqRO shipperAddReqRo = new ShipperAddReqRO();
            shipperAddReqRo.Name = shipperVo.Name;
            shipperAddReqRo.Phone = shipperVo.Phone;
            shipperAddReqRo.Enabled = shipperVo.Enabled;
            shipperAddReqRo.Description = shipperVo.Description;
            RemoteResponse<HttpRemote> response = ShipperHttpService.Add(shipperAddReqRo);
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            HttpRemote remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            // Success carries no data, so the caller gets no Id for the new shipper from this
            // method.
            if (remote.Code != 1000 /*success*/) return BizVo.Failure(remote.Code, remote.Mistake);
            return BizVo.Success();
        }

        /// <summary>
        /// 编辑农户
        /// </summary>
        /// <param name="shipperVo"></param>
        /// <returns></returns>
        public BizVo EditShipper(ShipperVo shipperVo)
        {
            if (string.IsNullOrWhiteSpace(shipperVo.Name))
            {
                return BizVo.Failure("农户名称不能为空");
            }
            // The copied fields are the same as in AddShipper, plus Id, which is not validated
            // here, so an empty Id still reaches the remote call.
            ShipperEditReqRO shipperEditReqRo = new ShipperEditReqRO();
            shipperEditReqRo.Id = shipperVo.Id;
            shipperEditReqRo.Name = shipperVo.Name;
            shipperEditReqRo.Phone = shipperVo.Phone;
            shipperEditReqRo.Enabled = shipperVo.Enabled;
            shipperEditReqRo.Description = shipperVo.Description;
            RemoteResponse<HttpRemote> response = ShipperHttpService.Edit(shipperEditReqRo);
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            HttpRemote remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure(remote.Code, remote.Mistake);
            return BizVo.Success();
        }

        /// <summary>
        /// 删除供货商
        /// </summary>
        /// <param name="id"></param>
        /// <param name="valideCode"></param>
        /// <returns></returns>
        public BizVo RemoveShipper(string id, string valideCode)
        {
            // id and valideCode are forwarded untouched, with no local check, so empty or null
            // values go straight into the request.
            ShipperDelReqRO shipperDelReqRo = new ShipperDelReqRO();
            shipperDelReqRo.Id = id;
            shipperDelReqRo.ValidCode = valideCode;
            RemoteResponse<HttpRemote> response = ShipperHttpService.Del(shipperDelReqRo);
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            HttpRemote remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure(remote.Code, remote.Mistake);
            return BizVo.Success();
        }

        /// <summary>
        /// 查看农户详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BizVo<ShipperVo> GetShipperDetail(string id)
        {
            RemoteResponse<HttpRemote<ShipperRespRO>> response = ShipperHttpService.View(id);
            if (response == null) return BizVo.Failure<ShipperVo>(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure<ShipperVo>("服务器发生错了");
            HttpRemote<ShipperRespRO> remote = response.Body;
            if (remote == null) return BizVo.Failure<ShipperVo>("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure<ShipperVo>(remote.Code, remote.Mistake);
            // Unlike the list methods, a null Data counts as a failure here and is reported with
            // the same message as a null body.
            if (remote.Data == null) return BizVo.Failure<ShipperVo>("服务器发生错了,原因：无效数据");
            ShipperRespRO shipper = remote.Data;
            // Deleted is always set to 0 here, and RemainVolume is not copied, so it keeps
            // whatever value ShipperVo starts with.
            return BizVo.Success(new ShipperVo
            {
                Id = shipper.Id,
                Name = shipper.Name,
                Phone = shipper.Phone,
                Description = shipper.Description,
                Enabled = shipper.Enabled.GetValueOrDefault(),
                AddTime = shipper.AddTime,
                LastUpdateTime = shipper.LastUpdateTime,
                Deleted = 0
            });
        }

        /// <summary>
        /// 发送删除口令
        /// </summary>
        /// <returns></returns>
        public BizVo SendDelValidCode()
        {
            // Takes no arguments and returns no data; success only reports that the remote call
            // came back with status 200 and Code 1000.
            RemoteResponse<HttpRemote> response = ShipperHttpService.SendDelValidCode();
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            HttpRemote remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure(remote.Code, remote.Mistake);
            return BizVo.Success();
        }
    }
}
