/*
 * Wraps each buyer call on BuyerHttpService and turns the raw reply into a BizVo result for
 * callers. Every method follows the same ladder: call the remote service, then fail with code 1500
 * on a null response, fail with a generic server message on a non-200 status or a missing body,
 * and fail with the remote Mistake (and, in most methods, its Code) when Code is not 1000. Only
 * after all of these checks pass are the response records copied into BuyerVo objects. Add and
 * edit also validate name and phone locally before any request is sent.
 */
using SeldaTro.Model.Entity;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 收货人服务
    /// </summary>
    [InjectService]
    public class BuyerService
    {
        /// <summary>
        /// Every method reads this property without a null check, so it must be assigned before any
        /// call. No other state is kept between calls.
        /// </summary>
        [InjectProperty]
        public BuyerHttpService BuyerHttpService { get; set; }

        /// <summary>
        /// Fetches one page of buyers with their exchange statistics. keyword, the order-count
        /// bounds and the paging values go to List unchanged; this method gives no meaning to the
        /// -1 defaults.
        /// </summary>
        public BizVo<List<BuyerVo>> GetAllByPage(string keyword, int startOrderCount = -1, int endOrderCount = -1,
                                                    int pageIndex = 1, int pageSize = 30)
        {
            var httpResponse = BuyerHttpService
                .List(keyword, startOrderCount, endOrderCount, pageIndex, pageSize);

            // A null response becomes failure code 1500 with a network-problem message. This test
            // must come first, because the next check reads StatusCode from the response.
            if (httpResponse == null)
            {
                return BizVo.Failure<List<BuyerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any status other than exactly 200, including other 2xx codes, fails with a generic
            // server-error message and no code, so the body is never read.
            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<BuyerVo>>("服务器发生错了");
            };

            var remote = httpResponse.Body;

            // A 200 reply without a body fails with an invalid-data message. This guard keeps
            // remote.Code below from throwing.
            if (remote == null)
            {
                return BizVo.Failure<List<BuyerVo>>("服务器发生错了,原因：无效数据");
            }

            // Only Code 1000 counts as success. Any other value is handed back with the server's
            // own Code and Mistake text.
            if (remote.Code != 1000)
            {
                return BizVo.Failure<List<BuyerVo>>(remote.Code, remote.Mistake);
            }

            var datas = new List<BuyerVo>();

            var remoteData = remote.Data;
            // Null Data and an empty list both skip the loop, so the caller gets a success holding
            // an empty list rather than a failure.
            if (remoteData != null && remoteData.Count > 0)
            {
                foreach (BuyerRespRO respRO in remoteData)
                {
                    BuyerVo buyerVo = new BuyerVo();
                    buyerVo.Id = respRO.Id;
                    buyerVo.Name = respRO.Name;
                    buyerVo.Phone = respRO.Phone;
                    buyerVo.Description = respRO.Description;
                    buyerVo.ExchangeLastTime = respRO.ExchangeLastTime;
                    // The three exchange totals are nullable in the response, and
                    // GetValueOrDefault turns a missing value into the type's default. For
                    // example, a buyer whose ExchangeOrderCount comes back null shows 0. The times
                    // and text fields are copied as they are, nulls included.
                    buyerVo.ExchangeOrderCount = respRO.ExchangeOrderCount.GetValueOrDefault();
                    buyerVo.ExchangeOrderPrice = respRO.ExchangeOrderPrice.GetValueOrDefault();
                    buyerVo.ExchangeOrderVolume = respRO.ExchangeOrderVolume.GetValueOrDefault();
                    buyerVo.AddTime = respRO.AddTime;
                    buyerVo.LastUpdateTime = respRO.LastUpdateTime;
                    datas.Add(buyerVo);
                }
            }

            return BizVo.Success(datas);
        }

        /// <summary>
        /// Takes no paging or count filters and copies only Id, Name and Phone, so Description, the
        /// times and the totals stay at BuyerVo defaults.
        /// </summary>
        public BizVo<List<BuyerVo>> GetSimpleList(string keyword)
        {
            var httpResponse = BuyerHttpService.ListSimple(keyword);

            if (httpResponse == null)
            {
                return BizVo.Failure<List<BuyerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<BuyerVo>>("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure<List<BuyerVo>>("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                return BizVo.Failure<List<BuyerVo>>(remote.Code, remote.Mistake);
            }

            var datas = new List<BuyerVo>();

            var remoteData = remote.Data;
            if (remoteData != null && remoteData.Count > 0)
            {
                foreach (BuyerRespRO respRO in remoteData)
                {
                    BuyerVo buyerVo = new BuyerVo();
                    buyerVo.Id = respRO.Id;
                    buyerVo.Name = respRO.Name;
                    buyerVo.Phone = respRO.Phone;
                    datas.Add(buyerVo);
                }
            }

            return BizVo.Success(datas);
        }

        /// <summary>
        /// 添加一条记录
        /// </summary>
        public BizVo AddBuyer(BuyerVo buyerVo)
        {
            // Validation runs before any request is built, so a rejected buyer never reaches the
            // server. Name is checked before Phone, so when both are blank or whitespace, only the
            // name message comes back. buyerVo itself is read without a null check.
            if (string.IsNullOrWhiteSpace(buyerVo.Name))
            {
                return BizVo.Failure("收货方名称不能为空");
            }

            if (string.IsNullOrWhiteSpace(buyerVo.Phone))
            {
                return BizVo.Failure("收货方电话不能为空");
            }

            // Only Name, Phone and Description are sent, so any Id or statistics on buyerVo are
            // ignored when adding. Description is not validated and may be null.
            BuyerAddReqRO addReqRO = new BuyerAddReqRO();
            addReqRO.Name = buyerVo.Name;
            addReqRO.Phone = buyerVo.Phone;
            addReqRO.Description = buyerVo.Description;

            var httpResponse = BuyerHttpService.Add(addReqRO);

            if (httpResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                return BizVo.Failure(remote.Code, remote.Mistake);
            }

            // The success carries no data, so this method does not tell the caller the new
            // record's Id.
            return BizVo.Success();
        }

        /// <summary>
        /// 修改一条记录
        /// </summary>
        public BizVo EditBuyer(BuyerVo buyerVo)
        {
            if (string.IsNullOrWhiteSpace(buyerVo.Name))
            {
                return BizVo.Failure("收货方名称不能为空");
            }

            if (string.IsNullOrWhiteSpace(buyerVo.Phone))
            {
                return BizVo.Failure("收货方电话不能为空");
            }

            BuyerEditReqRO editReqRO = new BuyerEditReqRO();
            // Id selects the record to change and is copied without any local check. It is the
            // only field here that differs from the add request.
            editReqRO.Id = buyerVo.Id;
            editReqRO.Name = buyerVo.Name;
            editReqRO.Phone = buyerVo.Phone;
            editReqRO.Description = buyerVo.Description;

            var httpResponse = BuyerHttpService.Edit(editReqRO);

            if (httpResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                return BizVo.Failure(remote.Code, remote.Mistake);
            }

            return BizVo.Success();
        }

        /// <summary>
        /// 获取一条记录
        /// </summary>
        public BizVo<BuyerVo> GetBuyerDetail(string id)
        {
            var httpResponse = BuyerHttpService.View(id);

            if (httpResponse == null)
            {
                return BizVo.Failure<BuyerVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<BuyerVo>("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure<BuyerVo>("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                return BizVo.Failure<BuyerVo>(remote.Code, remote.Mistake);
            }

            // Beyond the usual ladder, a successful reply whose Data is null is turned into an
            // invalid-data failure, unlike the list methods, which would return an empty success.
            if (remote.Data == null)
            {
                return BizVo.Failure<BuyerVo>("服务器发生错了,原因：无效数据");
            }

            var respRO = remote.Data;
            // Deleted is always set to 0 here rather than taken from the response. The nullable
            // totals again fall back to their defaults through GetValueOrDefault.
            var buyerVo = new BuyerVo()
            {
                Id = respRO.Id,
                Name = respRO.Name,
                Phone = respRO.Phone,
                Description = respRO.Description,
                ExchangeOrderCount = respRO.ExchangeOrderCount.GetValueOrDefault(),
                ExchangeOrderPrice = respRO.ExchangeOrderPrice.GetValueOrDefault(),
                ExchangeOrderVolume = respRO.ExchangeOrderVolume.GetValueOrDefault(),
                ExchangeLastTime = respRO.ExchangeLastTime,
                AddTime = respRO.AddTime,
                LastUpdateTime = respRO.LastUpdateTime,
                Deleted = 0,
            };

            return BizVo.Success(buyerVo);
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        public BizVo RemoveBuyer(string id)
        {
            // id goes to Del unchecked. The result is only success or failure, and a refused
            // delete returns the remote Code and Mistake.
            var httpResponse = BuyerHttpService.Del(id);

            if (httpResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                return BizVo.Failure(remote.Code, remote.Mistake);
            }

            return BizVo.Success();
        }

        public BizVo<List<BuyerVo>> GetDropList(string buyerName)
        {
            // The name is wrapped in a request object rather than passed as a bare string. A null
            // or empty buyerName is sent as given.
            BuyerDropReqRO req = new BuyerDropReqRO();
            req.Name = buyerName;
            var httpResponse = BuyerHttpService.ListDrop(req);

            if (httpResponse == null)
            {
                return BizVo.Failure<List<BuyerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<BuyerVo>>("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure<List<BuyerVo>>("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                // Unlike the other methods, this failure carries only the Mistake text; the remote
                // Code is not forwarded.
                return BizVo.Failure<List<BuyerVo>>(remote.Mistake);
            }

            var datas = new List<BuyerVo>();

            var remoteData = remote.Data;
            if (remoteData != null && remoteData.Count > 0)
            {
                foreach (BuyerRespRO respRO in remoteData)
                {
                    BuyerVo buyerVo = new BuyerVo();
                    buyerVo.Id = respRO.Id;
                    buyerVo.Name = respRO.Name;
                    buyerVo.Phone = respRO.Phone;
                    // Each entry holds only Id, Name and Phone, like the simple list.
                    datas.Add(buyerVo);
                }
            }

            return BizVo.Success(datas);
        }
    }
}
