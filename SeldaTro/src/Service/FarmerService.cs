/*
 * Wraps each farmer call on FarmerHttpService and converts its reply into a BizVo result. Each
 * public method sends one request and then walks the same guard chain in a fixed order: a null
 * response, a status other than 200, a null body, and a remote Code other than 1000. Each guard
 * returns early with a failure, and later guards depend on the earlier ones to avoid dereferencing
 * null. When every guard passes, the response records are copied into FarmerVo objects, or the
 * method simply reports success for add, edit and delete. The class keeps no state beyond the
 * injected HTTP service.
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
    /// 农户服务
    /// </summary>
    [InjectService]
    public class FarmerService
    {
        /// <summary>
        /// Every method dereferences this property directly, so it has to be set before the first
        /// call.
        /// </summary>
        [InjectProperty]
        public FarmerHttpService FarmerHttpService { get; set; }

        /// <summary>
        /// Pages through farmers with their exchange statistics. All five arguments reach List
        /// unchanged; the -1 defaults for the order-count bounds get no special handling here.
        /// </summary>
        public BizVo<List<FarmerVo>> GetAllByPage(string keyword, int startOrderCount = -1, int endOrderCount = -1,
                                                    int pageIndex = 1, int pageSize = 30)
        {
            var httpResponse = FarmerHttpService
                .List(keyword, startOrderCount, endOrderCount, pageIndex, pageSize);

            // A missing response is reported with code 1500 and a network-problem message. The
            // later checks assume a non-null response.
            if (httpResponse == null)
            {
                return BizVo.Failure<List<FarmerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // The comparison is against exactly 200, so even other success statuses such as 204
            // are reported as a server error without a code.
            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<FarmerVo>>("服务器发生错了");
            };

            var remote = httpResponse.Body;

            // A body of null yields an invalid-data failure. Without this guard, reading
            // remote.Code would throw.
            if (remote == null)
            {
                return BizVo.Failure<List<FarmerVo>>("服务器发生错了,原因：无效数据");
            }

            // The remote Code 1000 is the only success value. Otherwise the server's Code and
            // Mistake are passed straight through to the caller.
            if (remote.Code != 1000)
            {
                return BizVo.Failure<List<FarmerVo>>(remote.Code, remote.Mistake);
            }

            var datas = new List<FarmerVo>();

            var remoteData = remote.Data;
            // With null or empty Data the loop is skipped, and an empty list is still returned as
            // success.
            if (remoteData != null && remoteData.Count > 0)
            {
                foreach (FarmerRespRO respRO in remoteData)
                {
                    FarmerVo farmerVo = new FarmerVo();
                    farmerVo.Id = respRO.Id;
                    farmerVo.Name = respRO.Name;
                    farmerVo.Phone = respRO.Phone;
                    farmerVo.Description = respRO.Description;
                    farmerVo.ExchangeLastTime = respRO.ExchangeLastTime;
                    // GetValueOrDefault maps a null total to its type's default. For example, a
                    // farmer with no recorded orders, whose count comes back null, gets
                    // ExchangeOrderCount 0. Strings and times are copied even when null.
                    farmerVo.ExchangeOrderCount = respRO.ExchangeOrderCount.GetValueOrDefault();
                    farmerVo.ExchangeOrderPrice = respRO.ExchangeOrderPrice.GetValueOrDefault();
                    farmerVo.ExchangeOrderVolume = respRO.ExchangeOrderVolume.GetValueOrDefault();
                    farmerVo.AddTime = respRO.AddTime;
                    farmerVo.LastUpdateTime = respRO.LastUpdateTime;
                    datas.Add(farmerVo);
                }
            }

            return BizVo.Success(datas);
        }

        /// <summary>
        /// A keyword-only search without paging. Each entry gets just Id, Name and Phone, and the
        /// remaining FarmerVo fields keep their defaults.
        /// </summary>
        public BizVo<List<FarmerVo>> GetSimpleList(string keyword)
        {
            var httpResponse = FarmerHttpService.ListSimple(keyword);

            if (httpResponse == null)
            {
                return BizVo.Failure<List<FarmerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<FarmerVo>>("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure<List<FarmerVo>>("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                return BizVo.Failure<List<FarmerVo>>(remote.Code, remote.Mistake);
            }

            var datas = new List<FarmerVo>();

            var remoteData = remote.Data;
            if (remoteData != null && remoteData.Count > 0)
            {
                foreach (FarmerRespRO respRO in remoteData)
                {
                    FarmerVo farmerVo = new FarmerVo();
                    farmerVo.Id = respRO.Id;
                    farmerVo.Name = respRO.Name;
                    farmerVo.Phone = respRO.Phone;
                    datas.Add(farmerVo);
                }
            }

            return BizVo.Success(datas);
        }

        /// <summary>
        /// 添加一条记录
        /// </summary>
        public BizVo AddFarmer(FarmerVo farmerVo)
        {
            // Both checks run before the request exists, so invalid input costs no network call.
            // Name is tested first, so when both are whitespace or empty, only the name message is
            // returned. farmerVo must not be null, because it is read unchecked.
            if (string.IsNullOrWhiteSpace(farmerVo.Name))
            {
                return BizVo.Failure("农户名称不能为空");
            }

            if (string.IsNullOrWhiteSpace(farmerVo.Phone))
            {
                return BizVo.Failure("农户电话不能为空");
            }

            // The add request carries only Name, Phone and Description. Description passes without
            // validation.
            FarmerAddReqRO addReqRO = new FarmerAddReqRO();
            addReqRO.Name = farmerVo.Name;
            addReqRO.Phone = farmerVo.Phone;
            addReqRO.Description = farmerVo.Description;

            var httpResponse = FarmerHttpService.Add(addReqRO);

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

            // Success here holds no payload, so the new farmer's Id is not returned.
            return BizVo.Success();
        }

        /// <summary>
        /// 修改一条记录
        /// </summary>
        public BizVo EditFarmer(FarmerVo farmerVo)
        {
            if (string.IsNullOrWhiteSpace(farmerVo.Name))
            {
                return BizVo.Failure("农户名称不能为空");
            }

            if (string.IsNullOrWhiteSpace(farmerVo.Phone))
            {
                return BizVo.Failure("农户电话不能为空");
            }

            FarmerEditReqRO editReqRO = new FarmerEditReqRO();
            // The target Id is taken from farmerVo with no local check. Apart from it, the request
            // mirrors the add request.
            editReqRO.Id = farmerVo.Id;
            editReqRO.Name = farmerVo.Name;
            editReqRO.Phone = farmerVo.Phone;
            editReqRO.Description = farmerVo.Description;

            var httpResponse = FarmerHttpService.Edit(editReqRO);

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
        public BizVo<FarmerVo> GetFarmerDetail(string id)
        {
            // id is forwarded to View with no local check.
            var httpResponse = FarmerHttpService.View(id);

            if (httpResponse == null)
            {
                return BizVo.Failure<FarmerVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<FarmerVo>("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure<FarmerVo>("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                return BizVo.Failure<FarmerVo>(remote.Code, remote.Mistake);
            }

            // A successful reply without Data is treated as invalid data, so this method never
            // returns a success with a null FarmerVo.
            if (remote.Data == null)
            {
                return BizVo.Failure<FarmerVo>("服务器发生错了,原因：无效数据");
            }

            var respRO = remote.Data;
            // Deleted is fixed at 0 instead of being read from the reply. The nullable totals fall
            // back to their defaults as in the list.
            var farmerVo = new FarmerVo()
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

            return BizVo.Success(farmerVo);
        }

        /// <summary>
        /// 删除一条记录
        /// </summary>
        public BizVo RemoveFarmer(string id)
        {
            // The id is passed to Del as given. On refusal, the remote Code and Mistake come back,
            // and on success no data is returned.
            var httpResponse = FarmerHttpService.Del(id);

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

        public BizVo<List<FarmerVo>> GetDropList(string farmerName)
        {
            // The search name travels inside a request object. A null or empty farmerName is not
            // filtered out here.
            FarmerDropReqRO req = new FarmerDropReqRO();
            req.Name = farmerName;
            var httpResponse = FarmerHttpService.ListDrop(req);

            if (httpResponse == null)
            {
                return BizVo.Failure<List<FarmerVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (httpResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<FarmerVo>>("服务器发生错了");
            };

            var remote = httpResponse.Body;
            if (remote == null)
            {
                return BizVo.Failure<List<FarmerVo>>("服务器发生错了,原因：无效数据");
            }

            if (remote.Code != 1000)
            {
                // In this method the failure is built from Mistake alone, so the remote Code does
                // not reach the caller.
                return BizVo.Failure<List<FarmerVo>>(remote.Mistake);
            }

            var datas = new List<FarmerVo>();

            var remoteData = remote.Data;
            if (remoteData != null && remoteData.Count > 0)
            {
                foreach (FarmerRespRO respRO in remoteData)
                {
                    FarmerVo farmerVo = new FarmerVo();
                    farmerVo.Id = respRO.Id;
                    farmerVo.Name = respRO.Name;
                    farmerVo.Phone = respRO.Phone;
                    // Drop-list entries keep only Id, Name and Phone, and every other field stays
                    // at its default.
                    datas.Add(farmerVo);
                }
            }

            return BizVo.Success(datas);
        }
    }
}
