/*
 * Wraps a remote stock HTTP client in service methods that return BizVo results. Each method makes
 * one StockHttpService call and then checks the reply in a fixed order: null response, HTTP status
 * other than 200, null body, and body Code other than 1000. The first check that fails becomes the
 * failure result. The read methods turn StockRespRO records into StockVo objects and default the
 * nullable fields. The write methods build a request object and return a plain success.
 * RemoveStock sends a validCode along with the id, and SendDelValidCode is a separate call with no
 * parameters.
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
    public class StockService
    {
        /// <summary>
        /// Nothing here sets this property; the injector fills it. Every method uses it without a
        /// null check, so an instance built with plain new and used as is throws
        /// NullReferenceException.
        /// </summary>
        [InjectProperty]
        public StockHttpService StockHttpService { get; set; }

        /// <summary>
        /// 获取库存列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public BizVo<List<StockVo>> GetAllPage(string keyword, int pageIndex = 1, int pageSize = 30)
        {
            // Paging arguments go to the remote call unchanged, with no range check. Called with
            // only a keyword, this asks for page 1 with 30 items.
            RemoteResponse<HttpRemote<List<StockRespRO>>> response =
                StockHttpService.List(keyword, pageIndex, pageSize);
            // A null response is reported as a network fault with code 1500. Putting this check
            // first lets the later checks read StatusCode and Body without a null test.
            if (response == null) return BizVo.Failure<List<StockVo>>(1500, "您的网络状态异常，请检查后重试！");
            // Any status other than exactly 200 fails here, including 204 or other 2xx codes. This
            // failure has a message but no code.
            if (response.StatusCode != 200) return BizVo.Failure<List<StockVo>>("服务器发生错了");
            HttpRemote<List<StockRespRO>> remote = response.Body;
            if (remote == null) return BizVo.Failure<List<StockVo>>("服务器发生错了,原因：无效数据");
            // Code 1000 means success. For any other code, the server's own code and its Mistake
            // text go to the caller unchanged.
            if (remote.Code != 1000 /*success*/) return BizVo.Failure<List<StockVo>>(remote.Code, remote.Mistake);
            List<StockVo> list = new List<StockVo>();
            List<StockRespRO> stockRoList = remote.Data;
            // A null or empty Data list still gives a success with an empty list, not a failure.
            // GetStockDetail handles null Data the other way.
            if (stockRoList != null && stockRoList.Count > 0)
            {
                foreach (var stockRespRO in stockRoList)
                {
                    StockVo item = new StockVo();
                    item.Id = stockRespRO.Id;
                    item.Name = stockRespRO.Name;
                    // GetValueOrDefault turns a missing value into its type's default. For
                    // example, a record with Volume null shows Volume 0 and is not skipped.
                    item.Volume = stockRespRO.Volume.GetValueOrDefault();
                    // The source property is named CustomCount, while the target is CustomerCount.
                    item.CustomerCount = stockRespRO.CustomCount.GetValueOrDefault(); 
                    item.Description = stockRespRO.Description;
                    item.Enabled = stockRespRO.Enabled.GetValueOrDefault();
                    item.Description = stockRespRO.Description;
                    item.AddTime = stockRespRO.AddTime;
                    item.LastUpdateTime = stockRespRO.LastUpdateTime;
                    list.Add(item);
                }
            }
            return BizVo.Success(list);
        }

        /// <summary>
        /// 获取所有列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public BizVo<List<StockVo>> GetSimpleAll(string keyword=null, int enabled=-1)
        {
            // keyword defaults to null and enabled to -1. Both go to the remote call unchanged,
            // and no filtering happens here.
            RemoteResponse<HttpRemote<List<StockRespRO>>> response =
                StockHttpService.ListSimple(keyword, enabled);
            if (response == null) return BizVo.Failure<List<StockVo>>(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure<List<StockVo>>("服务器发生错了");
            HttpRemote<List<StockRespRO>> remote = response.Body;
            if (remote == null) return BizVo.Failure<List<StockVo>>("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure<List<StockVo>>(remote.Code, remote.Mistake);
            // This mapping is the same as the one in GetAllPage. A change to the StockVo fields
            // needs the same edit in both loops.
            List<StockVo> list = new List<StockVo>();
            List<StockRespRO> stockRoList = remote.Data;
            if (stockRoList != null && stockRoList.Count > 0)
            {
                foreach (var stockRespRO in stockRoList)
                {
                    StockVo item = new StockVo();
                    item.Id = stockRespRO.Id;
                    item.Name = stockRespRO.Name;
                    item.Volume = stockRespRO.Volume.GetValueOrDefault();
                    item.CustomerCount = stockRespRO.CustomCount.GetValueOrDefault();
                    item.Description = stockRespRO.Description;
                    item.Enabled = stockRespRO.Enabled.GetValueOrDefault();
                    item.Description = stockRespRO.Description;
                    item.AddTime = stockRespRO.AddTime;
                    item.LastUpdateTime = stockRespRO.LastUpdateTime;
                    list.Add(item);
                }
            }
            return BizVo.Success(list);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="name"></param>
        /// <param name="enabled"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public BizVo AddStock(string name, int enabled, string description)
        {
            // The arguments are copied into the request as given. name and description are not
            // checked here, so null or empty values reach the server.
            StockAddReqRO stockAddReqRo = new StockAddReqRO();
            stockAddReqRo.Name = name;
            stockAddReqRo.Enabled = enabled;
            stockAddReqRo.Description = description;
            // Only the reply's status and Code are read. A successful add returns no id or record,
            // so a caller that needs the new item must list again.
            RemoteResponse<HttpRemote> response = StockHttpService.Add(stockAddReqRo);
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            HttpRemote remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure(remote.Code, remote.Mistake);
            return BizVo.Success();
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="enabled"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public BizVo EditStock(string id, string name, int enabled, string description)
        {
            // id picks the record to change. name, enabled and description are all sent every
            // time, not just the fields that changed.
            StockEditReqRO stockEditReqRo = new StockEditReqRO();
            stockEditReqRo.Id = id;
            stockEditReqRo.Name = name;
            stockEditReqRo.Enabled = enabled;
            stockEditReqRo.Description = description;
            RemoteResponse<HttpRemote> response = StockHttpService.Edit(stockEditReqRo);
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            HttpRemote remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure(remote.Code, remote.Mistake);
            return BizVo.Success();
        }

        /// <summary>
        /// remove
        /// </summary>
        /// <param name="id"></param>
        /// <param name="validCode"></param>
        /// <returns></returns>
        public BizVo RemoveStock(string id, string validCode)
        {
            // The delete request carries the id and the validCode together; their pairing is not
            // checked locally.
            StockDelReqRO stockDelReqRo = new StockDelReqRO();
            stockDelReqRo.Id = id;
            stockDelReqRo.ValidCode = validCode;
            // The reply is checked with the same four steps as the other write methods. A wrong
            // validCode would show up only through the server's Code and Mistake.
            RemoteResponse<HttpRemote> response = StockHttpService.Del(stockDelReqRo);
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            HttpRemote remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure(remote.Code, remote.Mistake);
            return BizVo.Success();
        }

        /// <summary>
        /// 查看库存详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BizVo<StockVo> GetStockDetail(string id)
        {
            // The id goes to the remote View call unchanged. A null or empty id is not checked
            // here.
            RemoteResponse<HttpRemote<StockRespRO>> response = StockHttpService.View(id);
            if (response == null) return BizVo.Failure<StockVo>(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure<StockVo>("服务器发生错了");
            HttpRemote<StockRespRO> remote = response.Body;
            if (remote == null) return BizVo.Failure<StockVo>("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure<StockVo>(remote.Code, remote.Mistake);
            // A success Code with null Data counts as invalid data here. In the list methods, null
            // Data gives an empty success instead.
            if (remote.Data == null) return BizVo.Failure<StockVo>("服务器发生错了,原因：无效数据");
            StockRespRO shipper = remote.Data;
            // Only Id, Name, Description, AddTime, Enabled and LastUpdateTime are copied. Volume
            // and CustomerCount keep StockVo's default values in this result.
            return BizVo.Success(new StockVo
            {
                Id = shipper.Id,
                Name = shipper.Name,
                Description = shipper.Description,
                AddTime = shipper.AddTime,
                Enabled = shipper.Enabled.GetValueOrDefault(),
                LastUpdateTime = shipper.LastUpdateTime
            });
        }

        /// <summary>
        /// 发送删除口令
        /// </summary>
        /// <returns></returns>
        public BizVo SendDelValidCode()
        {
            // The request has no arguments, and a success returns no data. The result only shows
            // whether the server accepted the request.
            RemoteResponse<HttpRemote> response = StockHttpService.SendDelValidCode();
            if (response == null) return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            if (response.StatusCode != 200) return BizVo.Failure("服务器发生错了");
            HttpRemote remote = response.Body;
            if (remote == null) return BizVo.Failure("服务器发生错了,原因：无效数据");
            if (remote.Code != 1000 /*success*/) return BizVo.Failure(remote.Code, remote.Mistake);
            return BizVo.Success();
        }
    }
}
