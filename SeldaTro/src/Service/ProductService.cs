/*
 * Wraps a remote product HTTP service, turning its responses into BizVo results that carry
 * ProductVo view objects, and turning ProductVo input into add, edit and delete requests. Every
 * public method makes exactly one ProductHttpService call and then runs the same four checks in
 * order: null response, non-OK HTTP status, null body, and body Code other than 1000. Each check
 * returns a failure before any mapping is done. Once all four pass, remote items are copied field
 * by field into ProductVo and ProductFeatureVo, and most mappings fill a missing Enabled with 1
 * and a missing Sequence with 0. GetSimpleListWithConfig also loads feature config rows from
 * PurchaserConfigService and merges their volume and price values into each feature by product id
 * and feature id.
 */
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;
using System.Linq;
using Valnetia.SDK.Extension;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Remote.Manage;

namespace SeldaTro.Service
{
    /// <summary>
    /// Keeps no per-call state; each method builds a fresh result from its own remote call, so the
    /// methods do not rely on being called in any particular order.
    /// </summary>
    [InjectService]
    public class ProductService
    {
        #region 注入属性

        /// <summary>
        /// Used by every method for the remote call. It is set by injection and is never checked
        /// for null here, so it must be assigned before any method runs.
        /// </summary>
        [InjectProperty]
        public ProductHttpService ProductHttpService { get; set; }
        /// <summary>
        /// Only GetSimpleListWithConfig reads this, to load the feature config rows it merges into
        /// each product's features.
        /// </summary>
        [InjectProperty]
        public PurchaserConfigService PurchaserConfigService { get; set; }

        #endregion

        /// <summary>
        /// 只获取简略的信息
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public BizVo<List<ProductVo>> GetSimpleList(string keyword = null, int enabled = -1)
        {
            //远程请求结果
            var resp = ProductHttpService.ListSimple(keyword, enabled);

            // A null response returns code 1500 with the network message. It is kept apart from
            // the HTTP and body failures below, which carry different messages.
            if (resp == null)
            {
                ///*网络状态异常*/
                return BizVo.Failure<List<ProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            // Any status other than 200 OK fails with a generic server message and no code, even
            // another 2xx status. The body is never read in that case.
            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            // A 200 response with no parsed body counts as invalid data, not as an empty list.
            if (remouteBody == null)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了,原因：无效数据");
            }

            // The body's own Code must be exactly 1000. Any other value is handed back with the
            // server's Mistake text, so the caller sees the server's code instead of a local one.
            if (remouteBody.Code != 1000)
            {
                return BizVo.Failure<List<ProductVo>>(remouteBody.Code, remouteBody.Mistake);
            }

            // Starts empty, so a successful call whose Data is null or has no items still returns
            // Success with an empty list rather than a failure.
            var productList = new List<ProductVo>();
            var remoteProducts = remouteBody.Data;

            if (remoteProducts != null && remoteProducts.Count > 0)
            {
                foreach (var item in remoteProducts)
                {
                    // Enabled becomes 1 when the remote value is null. Name, image url and both
                    // times are copied as received.
                    var product = new ProductVo()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        Enabled = item.Enabled ?? 1,
                        ImageUrl = item.ImgUrl,
                        AddTime = item.AddTime,
                        LastUpdateTime = item.LastUpdateTime
                    };

                    var features = item.ProductFeatureList;
                    // Every product gets a list, empty when the remote feature list is null, so
                    // callers can iterate ProductFeatures without a null check.
                    var productFeatures = new List<ProductFeatureVo>();
                    if (features!=null)
                    {
                        foreach (var feature in features)
                        {
                            // Only Id, Name and Sequence are copied, and a missing Sequence
                            // becomes 0. Volume and price fields keep their defaults here, unlike
                            // GetSimpleListWithConfig.
                            var productFeature = new ProductFeatureVo()
                            {
                                Id = feature.Id,
                                Name = feature.Name,
                                Sequence = feature.Sequence ?? 0
                            };

                            productFeatures.Add(productFeature);
                        }
                    }

                    product.ProductFeatures = productFeatures;

                    // Output order follows the order of the remote Data list.
                    productList.Add(product);
                }
            }


            return BizVo.Success<List<ProductVo>>(productList);
        }

        /// <summary>
        /// 获取简单产品信息和规格信息，包括规格的配置信息
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public BizVo<List<ProductVo>> GetSimpleListWithConfig(string keyword = null, int enabled = -1)
        {
            //远程请求结果
            var resp = ProductHttpService.ListSimple(keyword, enabled);

            // Same remote call and checks as GetSimpleList. The config rows are loaded only after
            // these pass, so a failed product call never reaches PurchaserConfigService.
            if (resp == null)
            {
                ///*网络状态异常*/
                return BizVo.Failure<List<ProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody == null)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code != 1000)
            {
                return BizVo.Failure<List<ProductVo>>(remouteBody.Code, remouteBody.Mistake);
            }

            // Config rows are loaded once per call, before the loop, and filtered per product.
            // Only the Data of that result is used: if it is null or empty, featureConfigList
            // stays null for every product and no feature gets config values.
            var productList = new List<ProductVo>();
            //获得远程查询到的数据
            var remoteProducts = remouteBody.Data;
            //拿到规格配置Vo的列表
            var configFeatureList = PurchaserConfigService.GetFeatureConfigData().Data;

            if (remoteProducts != null && remoteProducts.Count > 0)
            {
                foreach (var item in remoteProducts)
                {
                    var product = new ProductVo()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        Enabled = item.Enabled ?? 1,
                        ImageUrl = item.ImgUrl,
                        AddTime = item.AddTime,
                        LastUpdateTime = item.LastUpdateTime
                    };
                    //拿到远程服务器传回来的规格信息
                    var features = item.ProductFeatureList;
                    //拿到产品的规格信息
                    List<ProductFeatureConfigDataVo> featureConfigList = null;

                    // Narrows the rows to this product by ProductId, so a row belonging to another
                    // product is never applied, even if its Id matches a feature here. For
                    // example, with rows for products A and B, product A sees only A's rows.
                    if (configFeatureList != null && configFeatureList.Count > 0)
                    {
                        //拿到产品对应的配置信息
                        featureConfigList = configFeatureList.Where(x => x.ProductId == product.Id).ToList();
                    }

                    var productFeatures = new List<ProductFeatureVo>();
                    if (features != null)
                    {
                        foreach (var feature in features)
                        {
                            var productFeature = new ProductFeatureVo()
                            {
                                Id = feature.Id,
                                Name = feature.Name,
                                Sequence = feature.Sequence ?? 0
                            };

                            // There are three cases. With no rows for the product, the volume and
                            // price fields are left untouched. With rows for the product but none
                            // for this feature, volume and two prices are set to 0. With a
                            // matching row, its values are copied.
                            if (featureConfigList != null && featureConfigList.Count > 0)
                            {
                                // Rows are matched to features by Id. If several rows share that
                                // Id, the first in list order is used.
                                var featureConfig = featureConfigList.FirstOrDefault(x => x.Id == productFeature.Id);

                                // /*有配置*/
                                if (featureConfig!=null)
                                {
                                    productFeature.PrepareSingleVolume = featureConfig.PrepareSingleVolume.ToDouble();
                                    // A null, empty or whitespace FixSinglePrice gives null rather
                                    // than 0, so a missing fixed price stays distinct from a fixed
                                    // price of 0. For example, "  " gives null, while "12.5" gives
                                    // whatever ToDecimal returns for it.
                                    productFeature.FixSinglePrice = string.IsNullOrWhiteSpace(featureConfig.FixSinglePrice) ? (decimal?)null : featureConfig.FixSinglePrice.ToDecimal();
                                    productFeature.RankDifferPrice = featureConfig.RankDifferPrice.ToDecimal();
                                    // The last collect and last sale unit prices are filled only
                                    // in this matched branch; the no-match branch leaves them at
                                    // their defaults.
                                    productFeature.LastCollectUnitPrice = featureConfig.LastCollectUnitPrice.ToDecimal();
                                    productFeature.LastSaleUnitPrice = featureConfig.LastSaleUnitPrice.ToDecimal();
                                }
                                else /*没配置，全部置为0*/
                                {
                                    // With no matching row, FixSinglePrice is 0 rather than null,
                                    // which differs from a matched row with a blank fixed price.
                                    // LastCollectUnitPrice and LastSaleUnitPrice are not touched.
                                    productFeature.PrepareSingleVolume = 0;
                                    productFeature.FixSinglePrice = 0;
                                    productFeature.RankDifferPrice = 0;
                                    //不需要配置采购部分
                                }
                            }

                            // A feature is added whether or not a config row matched it, so the
                            // feature count always equals the remote feature count.
                            productFeatures.Add(productFeature);
                        }
                    }

                    product.ProductFeatures = productFeatures;

                    productList.Add(product);
                }
            }


            return BizVo.Success<List<ProductVo>>(productList);
        }



        /// <summary>
        /// 获取产品的简要信息，不包括规格
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public BizVo<List<ProductVo>> GetOnlySimpleList(string keyword = null)
        {
            //远程请求结果
            var resp =ProductHttpService.ListOnlyProduct(keyword);

            // ListOnlyProduct takes only the keyword, so this method offers no enabled filter,
            // unlike the two methods above.
            if (resp==null)
            {
                ///*网络状态异常*/
                return BizVo.Failure<List<ProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode!=System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody==null)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code!=1000)
            {
                return BizVo.Failure<List<ProductVo>>(remouteBody.Code, remouteBody.Mistake);
            }

            // ProductFeatures is never assigned here, so callers get whatever ProductVo holds by
            // default, not the empty list that GetSimpleList sets.
            var productList = new List<ProductVo>();
            var remoteProducts = remouteBody.Data;

            if (remoteProducts!=null && remoteProducts.Count>0)
            {
                foreach (var item in remoteProducts)
                {
                    var product = new ProductVo()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        Enabled = item.Enabled ?? 1,
                        ImageUrl = item.ImgUrl,
                        AddTime = item.AddTime,
                        LastUpdateTime = item.LastUpdateTime
                    };

                    productList.Add(product);
                }
            }


            return BizVo.Success<List<ProductVo>>(productList);
        }


        /// <summary>
        /// 获取查询出来的第一项
        /// </summary>
        /// <returns></returns>
        public BizVo<ProductVo> GetFirst()
        {
            //远程请求结果
            var resp =ProductHttpService.First();

            if (resp==null)
            {
                ///*网络状态异常*/
                return BizVo.Failure<ProductVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode!=System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<ProductVo>("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody==null)
            {
                return BizVo.Failure<ProductVo>("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code!=1000)
            {
                return BizVo.Failure<ProductVo>(remouteBody.Code, remouteBody.Mistake);
            }

            // Unlike the list methods, a null Data here is a failure with the invalid-data
            // message, because there is no empty value to return for a single product.
            var remoteProduct = remouteBody.Data;

            if (remoteProduct==null)
            {
                return BizVo.Failure<ProductVo>("服务器发生错了,原因：无效数据");
            }

            // Only product-level fields are mapped. ProductFeatures is not set, even if the remote
            // product carries features.
            var product = new ProductVo()
            {
                Id = remoteProduct.Id,
                Name = remoteProduct.Name,
                Enabled = remoteProduct.Enabled ?? 1,
                ImageUrl = remoteProduct.ImgUrl,
                AddTime= remoteProduct.AddTime,
                LastUpdateTime= remoteProduct.LastUpdateTime
            };




            return BizVo.Success<ProductVo>(product);
        }




        /// <summary>
        /// keyword, pageIndex and pageSize go to the List call unchanged, defaulting to page 1 and
        /// 20 items, with no range checks. The result holds only the mapped items, with no paging
        /// totals, and features are not mapped.
        /// </summary>
        public BizVo<List<ProductVo>> GetAllPage(string keyword,int pageIndex = 1, int pageSize = 20)
        {
            //远程请求结果
            var resp =ProductHttpService.List(keyword, pageIndex,pageSize);

            if (resp==null)
            {
                ///*网络状态异常*/
                return BizVo.Failure<List<ProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode!=System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody==null)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code!=1000)
            {
                return BizVo.Failure<List<ProductVo>>(remouteBody.Code, remouteBody.Mistake);
            }

            var productList = new List<ProductVo>();
            var remoteProducts = remouteBody.Data;

            if (remoteProducts!=null && remoteProducts.Count>0)
            {
                foreach (var item in remoteProducts)
                {
                    var product = new ProductVo()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        Enabled = item.Enabled ?? 1,
                        ImageUrl = item.ImgUrl,
                        AddTime = item.AddTime,
                        LastUpdateTime = item.LastUpdateTime
                    };

                    productList.Add(product);
                }
            }


            return BizVo.Success<List<ProductVo>>(productList);
        }


        public BizVo<ProductVo> GetProductDetail(string id)
        {
            //远程请求结果
            var resp =ProductHttpService.View(id);

            if (resp==null)
            {
                ///*网络状态异常*/
                return BizVo.Failure<ProductVo>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode!=System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<ProductVo>("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody==null)
            {
                return BizVo.Failure<ProductVo>("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code!=1000)
            {
                return BizVo.Failure<ProductVo>(remouteBody.Code, remouteBody.Mistake);
            }

            var remoteProduct = remouteBody.Data;

            // As in GetFirst, a missing product in a successful body is a failure, not an empty
            // result.
            if (remoteProduct==null)
            {
                return BizVo.Failure<ProductVo>("服务器发生错了,原因：无效数据");
            }

            var product = new ProductVo()
            {
                Id = remoteProduct.Id,
                Name = remoteProduct.Name,
                Enabled = remoteProduct.Enabled ?? 1,
                ImageUrl = remoteProduct.ImgUrl,
                AddTime= remoteProduct.AddTime,
                LastUpdateTime= remoteProduct.LastUpdateTime
            };


            var features = new List<ProductFeatureVo>();

            var productFeatureList = remoteProduct.ProductFeatureList;
            if (productFeatureList!=null)
            {
                foreach (var feature in productFeatureList)
                {
                    // The detail mapping also copies each feature's AddTime, ProductId and
                    // LastUpdateTime, which the list mappings leave unset.
                    var productFeature = new ProductFeatureVo()
                    {
                        Id = feature.Id,
                        Name = feature.Name,
                        AddTime = feature.AddTime,
                        ProductId = feature.ProductId,
                        LastUpdateTime = feature.LastUpdateTime,
                        Sequence = feature.Sequence ?? 0
                    };

                    features.Add(productFeature);
                }
            }

            product.ProductFeatures = features;


            return BizVo.Success<ProductVo>(product);
        }



        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="productVo"></param>
        /// <returns></returns>
        public BizVo AddProduct(ProductVo productVo)
        {
            // Only Name, Enabled and ImageUrl are sent for the product. Id and the times are not
            // part of an add request.
            var addRO = new ProductAddReqRO();
            addRO.Name = productVo.Name;
            addRO.Enabled = productVo.Enabled;
            addRO.ImageUrl = productVo.ImageUrl;

            var productFeatures = productVo.ProductFeatures;

            var featureAddROs = new List<ProductFeatureAddReqRO>();
            // productVo.ProductFeatures must not be null, because the loop does not check it. An
            // empty list sends an empty feature list.
            foreach (var item in productFeatures)
            {
                // Each new feature carries only Name and Sequence, with no Id and no price or
                // volume fields.
                var features = new ProductFeatureAddReqRO();
                features.Name = item.Name;
                features.Sequence = item.Sequence;

                featureAddROs.Add(features);
            }

            addRO.ProductFeatureList = featureAddROs;

            //远程请求结果
            var resp =ProductHttpService.Add(addRO);

            if (resp == null)
            {
                ///*网络状态异常*/
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            // On success the body's Data is not read, and the caller gets a plain Success with no
            // payload, such as a new id.
            if (remouteBody.Code != 1000)
            {
                return BizVo.Failure(remouteBody.Code, remouteBody.Mistake);
            }




            return BizVo.Success();
        }


        /// <summary>
        /// 编辑商品
        /// </summary>
        /// <param name="productVo"></param>
        /// <returns></returns>
        public BizVo EditProduct(ProductVo productVo)
        {
            var reqRO = new ProductEditReqRO();
            // Id selects the product to edit. Like AddProduct, only Name, Enabled and ImageUrl are
            // sent with it.
            reqRO.Id = productVo.Id;
            reqRO.Name = productVo.Name;
            reqRO.Enabled = productVo.Enabled;
            reqRO.ImageUrl = productVo.ImageUrl;

            var productFeatures = productVo.ProductFeatures;

            var featureAddROs = new List<ProductFeatureEditReqRO>();
            // As in AddProduct, ProductFeatures must not be null here.
            foreach (var item in productFeatures)
            {
                var features = new ProductFeatureEditReqRO();
                // Unlike AddProduct, each feature's Id is sent along with Name and Sequence. Price
                // and volume fields are still not sent.
                features.Id = item.Id;
                features.Name = item.Name;
                features.Sequence = item.Sequence;

                featureAddROs.Add(features);
            }

            reqRO.ProductFeatureList = featureAddROs;

            //远程请求结果
            var resp =ProductHttpService.Edit(reqRO);

            if (resp == null)
            {
                ///*网络状态异常*/
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code != 1000)
            {
                return BizVo.Failure(remouteBody.Code, remouteBody.Mistake);
            }




            return BizVo.Success();
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BizVo RemoveProduct(string id,string validCode)
        {
            // id and validCode are both forwarded as given, with no local check. Any rejection
            // comes back through the body Code and Mistake below.
            var request = new ProductDelReqRO();
            request.Id = id;
            request.ValidCode = validCode;

            var resp = ProductHttpService.Del(request);

            if (resp == null)
            {
                ///*网络状态异常*/
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code != 1000)
            {
                return BizVo.Failure(remouteBody.Code, remouteBody.Mistake);
            }

            // A successful delete returns Success with no data.
            return BizVo.Success();
        }

        /// <summary>
        /// Returns every product without paging or filter, with only the fields needed for pricing.
        /// </summary>
        public BizVo<List<ProductVo>> GetDetailList()
        {
            //远程请求结果
            var resp =ProductHttpService.DetailList();

            if (resp == null)
            {
                ///*网络状态异常*/
                return BizVo.Failure<List<ProductVo>>(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody == null)
            {
                return BizVo.Failure<List<ProductVo>>("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code != 1000)
            {
                return BizVo.Failure<List<ProductVo>>(remouteBody.Code, remouteBody.Mistake);
            }

            var productList = new List<ProductVo>();
            var remoteProducts = remouteBody.Data;

            if (remoteProducts != null && remoteProducts.Count > 0)
            {
                foreach (var item in remoteProducts)
                {
                    // Only Id and Name are mapped. Enabled, image url and the times keep their
                    // defaults, so Enabled is not set to 1 here.
                    var product = new ProductVo()
                    {
                        Id = item.Id,
                        Name = item.Name,
                    };

                    var features = item.ProductFeatureList;
                    var productFeatures = new List<ProductFeatureVo>();
                    // The Count check changes nothing: a null list and an empty list both give an
                    // empty ProductFeatures.
                    if (features != null && features.Count>0)
                    {
                        foreach (var feature in features)
                        {
                            // Null price and volume values from the remote feature become 0. Here
                            // a missing FixSinglePrice gives 0, not the null that a blank config
                            // value gives in GetSimpleListWithConfig.
                            var productFeature = new ProductFeatureVo()
                            {
                                Id=feature.Id,
                                Name=feature.Name,
                                FixSinglePrice=feature.FixSinglePrice ?? 0,
                                RankDifferPrice=feature.RankDifferPrice ?? 0,
                                PrepareSingleVolume=feature.PrepareSingleVolume ?? 0,
                            };

                            productFeatures.Add(productFeature);
                        }
                    }

                    product.ProductFeatures = productFeatures;

                    productList.Add(product);
                }
            }


            return BizVo.Success<List<ProductVo>>(productList);
        }


        /// <summary>
        /// 发送删除验证码
        /// </summary>
        /// <returns></returns>
        public BizVo SendDelValidCode()
        {

            //远程请求结果
            var resp = ProductHttpService.SendDelValidCode();

            if (resp == null)
            {
                ///*网络状态异常*/
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }

            if (resp.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }

            //远程服务器
            var remouteBody = resp.Body;

            if (remouteBody == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (remouteBody.Code != 1000)
            {
                return BizVo.Failure(remouteBody.Code, remouteBody.Mistake);
            }


            return BizVo.Success();
        }
    }
}
