/*
 * Fetches product features from a remote HTTP service and wraps them in a BizVo result holding a
 * list of ProductFeatureVo. Each fetching method builds a ProductFeatureReqRO with a list of
 * product ids and calls ListByProduct on the injected HTTP service. It then checks, in order, for
 * a null response, a non-OK status, a null body and a body code other than 1000, returning a
 * Failure for the first that applies. Otherwise it copies the returned rows into view objects. The
 * injected service property is the only shared state, and it must be set before any fetching
 * method runs.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    [InjectService]
    public class ProductFeatureService
    {
        /// <summary>
        /// Set through the InjectProperty attribute rather than a constructor; if injection has not
        /// happened, each of the three fetching methods throws a NullReferenceException at its
        /// ListByProduct call.
        /// </summary>
        [InjectProperty]
        public ProductFeatureHttpService ProductFeatureHttpService { get; set; }

        /// <summary>
        /// 查询多条线路下的特色
        /// </summary> 
        public BizVo<List<ProductFeatureVo>> GetListByProductIdList(List<string> productIdList)
        {
            ProductFeatureReqRO reqRO = new ProductFeatureReqRO();
            reqRO.ProductIdList = productIdList;
            // A null response is read as the request never reaching the server, which is distinct
            // from the server answering with an error.
            var response = ProductFeatureHttpService.ListByProduct(reqRO);
            //请求未到达
            if (response == null)
            {
                // Only this failure carries the explicit code 1500; the status and empty-body
                // failures below use the message-only overload.
                return BizVo.Failure<List<ProductFeatureVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            //出现其他错误
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ProductFeatureVo>>("服务器发生错了");
            }
            var responseBody = response.Body;
            //返回无效数据
            if (responseBody == null)
            {
                return BizVo.Failure<List<ProductFeatureVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the success code here; any other code is passed to the caller together with
            // the server's Mistake text.
            if (responseBody.Code != 1000)
            { //返回错误信息
                return BizVo.Failure<List<ProductFeatureVo>>(responseBody.Code, responseBody.Mistake);
            }
            List<ProductFeatureVo> voList = new List<ProductFeatureVo>();
            // Data is read only after the code check, so failure responses never reach the mapping
            // loop.
            List<ProductFeatureRespRO> respROList = responseBody.Data;
            // A null or empty Data still yields Success with an empty list, so callers cannot tell
            // "no features" from missing data.
            if (respROList != null && respROList.Count > 0)
            {
                foreach (ProductFeatureRespRO respRO in respROList)
                {
                    ProductFeatureVo vo = new ProductFeatureVo();
                    vo.Id = respRO.Id;
                    vo.Name = respRO.Name;
                    vo.PrepareSingleVolume = respRO.PrepareSingleVolume;
                    vo.FixSinglePrice = respRO.FixSinglePrice;
                    vo.RankDifferPrice = respRO.RankDifferPrice;
                    // A null Sequence becomes the type's default value, so an unset sequence looks
                    // the same as an explicit default one.
                    vo.Sequence = respRO.Sequence.GetValueOrDefault(); 
                    // Only this method copies ProductId and ProductName, which let a caller group
                    // a result that mixes features from several products.
                    vo.ProductId = respRO.ProductId;
                    vo.ProductName = respRO.ProductName;  
                    voList.Add(vo);
                }
            }
            // The list keeps the order in which the server returned the rows.
            return BizVo.Success<List<ProductFeatureVo>>(voList);
        }

        /// <summary>
        /// 线路详情下的特色
        /// </summary> 
        public BizVo<List<ProductFeatureVo>> GetListByProductId(string productId)
        {
            ProductFeatureReqRO reqRO = new ProductFeatureReqRO();
            // A single id is wrapped in a one-element list; a null productId is sent as a list
            // holding one null entry.
            reqRO.ProductIdList = new List<string>();
            reqRO.ProductIdList.Add(productId);
            var response = ProductFeatureHttpService.ListByProduct(reqRO);
            //请求未到达
            if (response == null)
            {
                return BizVo.Failure<List<ProductFeatureVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            //出现其他错误
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ProductFeatureVo>>("服务器发生错了");
            }
            var responseBody = response.Body;
            //返回无效数据
            if (responseBody == null)
            {
                return BizVo.Failure<List<ProductFeatureVo>>("服务器发生错了,原因：无效数据");
            }
            if (responseBody.Code != 1000)
            { //返回错误信息
                return BizVo.Failure<List<ProductFeatureVo>>(responseBody.Code, responseBody.Mistake);
            }
            List<ProductFeatureVo> voList = new List<ProductFeatureVo>();
            List<ProductFeatureRespRO> respROList = responseBody.Data;
            if (respROList != null && respROList.Count > 0)
            {
                foreach (ProductFeatureRespRO respRO in respROList)
                {
                    ProductFeatureVo vo = new ProductFeatureVo();
                    vo.Id = respRO.Id;
                    vo.Name = respRO.Name;
                    vo.PrepareSingleVolume = respRO.PrepareSingleVolume;
                    vo.FixSinglePrice = respRO.FixSinglePrice;
                    vo.RankDifferPrice = respRO.RankDifferPrice;
                    // Unlike the multi-product method, ProductId and ProductName are left unset,
                    // since every row belongs to the one requested product.
                    vo.Sequence = respRO.Sequence.GetValueOrDefault(); 
                    voList.Add(vo);
                }
            }
            return BizVo.Success<List<ProductFeatureVo>>(voList);
        }

        /// <summary>
        /// 数组数据
        /// </summary> 
        public List<ProductFeatureVo> GetSimpleList(string keyword = null)
        {
            // Returns a new empty list on each call without contacting the service; keyword is not
            // read.
            List<ProductFeatureVo> voList = new List<ProductFeatureVo>();
            return voList;
        }

        /// <summary>
        /// 线路详情下的特色
        /// </summary> 
        public BizVo<List<ProductFeatureVo>> GetSimpleListByProductId(string productId, string keyword = null)
        {
            ProductFeatureReqRO reqRO = new ProductFeatureReqRO();
            reqRO.ProductIdList = new List<string>();
            reqRO.ProductIdList.Add(productId);
            // The request carries only the product id, and keyword is never used, so this produces
            // the same mapping as GetListByProductId.
            var response = ProductFeatureHttpService.ListByProduct(reqRO);
            //请求未到达
            if (response == null)
            {
                return BizVo.Failure<List<ProductFeatureVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            //出现其他错误
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ProductFeatureVo>>("服务器发生错了");
            }
            var responseBody = response.Body;
            //返回无效数据
            if (responseBody == null)
            {
                return BizVo.Failure<List<ProductFeatureVo>>("服务器发生错了,原因：无效数据");
            }
            if (responseBody.Code != 1000)
            { //返回错误信息
                return BizVo.Failure<List<ProductFeatureVo>>(responseBody.Code, responseBody.Mistake);
            }
            List<ProductFeatureVo> voList = new List<ProductFeatureVo>();
            List<ProductFeatureRespRO> respROList = responseBody.Data;
            if (respROList != null && respROList.Count > 0)
            {
                foreach (ProductFeatureRespRO respRO in respROList)
                {
                    ProductFeatureVo vo = new ProductFeatureVo();
                    vo.Id = respRO.Id;
                    vo.Name = respRO.Name;
                    vo.PrepareSingleVolume = respRO.PrepareSingleVolume;
                    vo.FixSinglePrice = respRO.FixSinglePrice;
                    vo.RankDifferPrice = respRO.RankDifferPrice;
                    // As above, a missing Sequence falls back to its default value.
                    vo.Sequence = respRO.Sequence.GetValueOrDefault(); 
                    voList.Add(vo);
                }
            }
            return BizVo.Success<List<ProductFeatureVo>>(voList);
        }
    }
}
