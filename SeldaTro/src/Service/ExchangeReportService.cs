/*
 * Fetches exchange report data from a remote HTTP service and maps it into view objects wrapped in
 * BizVo results. Each public method builds an ExchangeReportScanReqRO from the same time range,
 * shipper id list and product id, and calls one endpoint on the injected
 * ExchangeReportHttpService. It then checks the reply in a fixed order: missing response, non-200
 * HTTP status, missing body, and a business code other than 1000. Only after all four checks pass
 * is the payload copied field by field, with nullable values collapsed to their defaults. The
 * methods share no state beyond the injected client, so they can be called in any order.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// Registered for injection and holding nothing but the HTTP client property, so every method
    /// is a self-contained request followed by a mapping.
    /// </summary>
    [InjectService]
    public class ExchangeReportService
    {
        /// <summary>
        /// Filled in by the injection container through the attribute; every method dereferences it
        /// without a null check, so an instance not populated by the container throws
        /// NullReferenceException on the first call.
        /// </summary>
        [InjectProperty]
        public ExchangeReportHttpService ExchangeReportHttpService { get; set; }

        /// <summary>
        /// Returns per-day collect volumes for the given range. sTime and eTime are passed through
        /// as strings unchanged, so their format must be what the remote endpoint expects, while
        /// shipperIdList and productId narrow the query. Reply rows are mapped one to one in the
        /// order the server sends them.
        /// </summary>
        public BizVo<List<ReportDayOfMonthCollectVolumeVo>> GetLastMonthCollectVolume(string sTime,string eTime, List<string> shipperIdList, string productId)
        {
            ExchangeReportScanReqRO exchangeReportScanReqRO = new ExchangeReportScanReqRO();
            exchangeReportScanReqRO.ShipperIdList = shipperIdList;
            exchangeReportScanReqRO.ProductId = productId;
            exchangeReportScanReqRO.EndTime = eTime;
            exchangeReportScanReqRO.StartTime = sTime;

            RemoteResponse<HttpRemote<List<ExchangeReportVolumeRespRO>>> response = ExchangeReportHttpService.VolumeList(exchangeReportScanReqRO);

            // A null response is treated as a network failure and is the only case reported with
            // code 1500 and the network message; it must be checked first because the next check
            // reads StatusCode from it.
            if (response == null)
            {
                return BizVo.Failure<List<ReportDayOfMonthCollectVolumeVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Any status other than exactly 200, including other 2xx codes such as 204, fails here
            // with the generic server message and no explicit code, before the body is touched.
            if ((int)response.StatusCode != 200)
            {
                return BizVo.Failure<List<ReportDayOfMonthCollectVolumeVo>>("服务器发生错了");
            }

            HttpRemote<List<ExchangeReportVolumeRespRO>> httpResp = response.Body;
            // A 200 reply whose body is null is reported as invalid data rather than passed on as
            // an empty success.
            if (httpResp == null)
            {
                return BizVo.Failure<List<ReportDayOfMonthCollectVolumeVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the only business code accepted as success; any other code and the server's
            // Mistake text are forwarded unchanged, so a body with Code 2001 yields a failure
            // carrying 2001.
            if (httpResp.Code != 1000)
            {
                return BizVo.Failure<List<ReportDayOfMonthCollectVolumeVo>>(httpResp.Code, httpResp.Mistake);
            }

            // A null Data list after a successful code is treated as zero rows, so the caller gets
            // a success with an empty list instead of a failure.
            List<ExchangeReportVolumeRespRO> supSo = httpResp.Data ?? new List<ExchangeReportVolumeRespRO>();
            List<ReportDayOfMonthCollectVolumeVo> returnVal = new List<ReportDayOfMonthCollectVolumeVo>();
            foreach (var s in supSo)
            {
                ReportDayOfMonthCollectVolumeVo v = new ReportDayOfMonthCollectVolumeVo();
                // Converted with Convert.ToDateTime, so a null OrderTime yields DateTime.MinValue,
                // and text that does not parse throws out of this method instead of producing a
                // BizVo failure.
                v.MonthDay = Convert.ToDateTime(s.OrderTime);
                // A missing Volume becomes the type's default, zero for numbers, so absent data
                // and a real zero look the same to the caller.
                v.Volume = s.Volume.GetValueOrDefault();
                returnVal.Add(v);
            }
            return BizVo.Success(returnVal);
        }
        /// <summary>
        /// Same request and the same four checks as GetLastMonthCollectVolume, against the feature
        /// volume endpoint; each row keeps the feature id and name as sent, with its volume
        /// defaulted when null.
        /// </summary>
        public BizVo<List<ReportFeatureVolumeVo>> GetFeatureVolume(string sTime,string eTime, List<string> shipperIdList, string productId)
        {
            ExchangeReportScanReqRO exchangeReportScanReqRO = new ExchangeReportScanReqRO();
            exchangeReportScanReqRO.ShipperIdList = shipperIdList;
            exchangeReportScanReqRO.ProductId = productId;
            exchangeReportScanReqRO.EndTime = eTime;
            exchangeReportScanReqRO.StartTime = sTime;

            RemoteResponse<HttpRemote<List<ExchangeReportFeatureVolumeRespRO>>> response = ExchangeReportHttpService.FeatureVolumeList(exchangeReportScanReqRO);

            if (response == null)
            {
                return BizVo.Failure<List<ReportFeatureVolumeVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if ((int)response.StatusCode != 200)
            {
                return BizVo.Failure<List<ReportFeatureVolumeVo>>("服务器发生错了");
            }

            HttpRemote<List<ExchangeReportFeatureVolumeRespRO>> httpResp = response.Body;
            if (httpResp == null)
            {
                return BizVo.Failure<List<ReportFeatureVolumeVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpResp.Code != 1000)
            {
                return BizVo.Failure<List<ReportFeatureVolumeVo>>(httpResp.Code, httpResp.Mistake);
            }

            List<ExchangeReportFeatureVolumeRespRO> supSo = httpResp.Data ?? new List<ExchangeReportFeatureVolumeRespRO>();
            List<ReportFeatureVolumeVo> returnVal = new List<ReportFeatureVolumeVo>();
            foreach (var s in supSo)
            {
                ReportFeatureVolumeVo v = new ReportFeatureVolumeVo();
                v.FeatureId = s.FeatureId;
                v.FeatureName = s.FeatureName;
                v.Volume = s.Volume.GetValueOrDefault();
                returnVal.Add(v);
            }
            return BizVo.Success(returnVal);
        }
        /// <summary>
        /// Calls the trend feature price endpoint with the shared filter and copies every price and
        /// volume column for each feature.
        /// </summary>
        public BizVo<List<ReportTrendFeaturePriceVo>> GetTrendFeaturePrice(string sTime,string eTime, List<string> shipperIdList, string productId)
        {
            ExchangeReportScanReqRO exchangeReportScanReqRO = new ExchangeReportScanReqRO();
            exchangeReportScanReqRO.ShipperIdList = shipperIdList;
            exchangeReportScanReqRO.ProductId = productId;
            exchangeReportScanReqRO.EndTime = eTime;
            exchangeReportScanReqRO.StartTime = sTime;

            RemoteResponse<HttpRemote<List<ExchangeReportTrendFeaturePriceRespRO>>> response = ExchangeReportHttpService.TrendFeaturePriceList(exchangeReportScanReqRO);

            if (response == null)
            {
                return BizVo.Failure<List<ReportTrendFeaturePriceVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if ((int)response.StatusCode != 200)
            {
                return BizVo.Failure<List<ReportTrendFeaturePriceVo>>("服务器发生错了");
            }

            HttpRemote<List<ExchangeReportTrendFeaturePriceRespRO>> httpResp = response.Body;
            if (httpResp == null)
            {
                return BizVo.Failure<List<ReportTrendFeaturePriceVo>>("服务器发生错了,原因：无效数据");
            }

            if (httpResp.Code != 1000)
            {
                return BizVo.Failure<List<ReportTrendFeaturePriceVo>>(httpResp.Code, httpResp.Mistake);
            }

            List<ExchangeReportTrendFeaturePriceRespRO> supSo = httpResp.Data ?? new List<ExchangeReportTrendFeaturePriceRespRO>();
            List<ReportTrendFeaturePriceVo> returnVal = new List<ReportTrendFeaturePriceVo>();
            foreach (var s in supSo)
            {
                ReportTrendFeaturePriceVo v = new ReportTrendFeaturePriceVo();
                v.FeatureId = s.FeatureId;
                v.FeatureName = s.FeatureName;
                // Each nullable figure is defaulted on its own, so a row missing only today's
                // price still carries its other volumes and prices, with that one value at zero.
                v.Volume = s.Volume.GetValueOrDefault();
                v.Price = s.Price.GetValueOrDefault();
                v.AvgPrice = s.AvgPrice.GetValueOrDefault();
                v.TodayVolume = s.TodayVolume.GetValueOrDefault();
                v.ToDayPrice = s.ToDayPrice.GetValueOrDefault();
                v.YesterdayVolume = s.YesterdayVolume.GetValueOrDefault();
                v.YesterdayPrice = s.YesterdayPrice.GetValueOrDefault();
                v.LastTodayVolume = s.LastTodayVolume.GetValueOrDefault();
                v.LastTodayPrice = s.LastTodayPrice.GetValueOrDefault();
                returnVal.Add(v);
            }
            return BizVo.Success(returnVal);
        }
        /// <summary>
        /// Unlike the other methods, this one also sends searchFeatureId as FeatureId. Its payload
        /// is a single object holding a total average plus a per-year nesting of daily figures, not
        /// a flat list.
        /// </summary>
        public BizVo<ReportTrendSummaryVo> GetTrendThirtyAvgPrice(string sTime,string eTime, List<string> shipperIdList, string productId,string searchFeatureId)
        {
            ExchangeReportScanReqRO exchangeReportScanReqRO = new ExchangeReportScanReqRO();
            exchangeReportScanReqRO.ShipperIdList = shipperIdList;
            exchangeReportScanReqRO.ProductId = productId;
            exchangeReportScanReqRO.EndTime = eTime;
            exchangeReportScanReqRO.StartTime = sTime;
            exchangeReportScanReqRO.FeatureId = searchFeatureId;

            RemoteResponse<HttpRemote<ExchangeReportTrendThirtyRespRO>> response = ExchangeReportHttpService.TrendThirtyAvgPriceList(exchangeReportScanReqRO);

            if (response == null)
            {
                return BizVo.Failure<ReportTrendSummaryVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if ((int)response.StatusCode != 200)
            {
                return BizVo.Failure<ReportTrendSummaryVo>("服务器发生错了");
            }

            HttpRemote<ExchangeReportTrendThirtyRespRO> httpResp = response.Body;
            if (httpResp == null)
            {
                return BizVo.Failure<ReportTrendSummaryVo>("服务器发生错了,原因：无效数据");
            }

            if (httpResp.Code != 1000)
            {
                return BizVo.Failure<ReportTrendSummaryVo>(httpResp.Code, httpResp.Mistake);
            }

            // YearSummaryList is created before Data is inspected, so when Data is null the method
            // still returns success with an empty list and TotalAvgPrice at its default, never a
            // null list.
            ReportTrendSummaryVo returnVal = new ReportTrendSummaryVo();
            returnVal.YearSummaryList = new List<ReportYearSummaryVo>();
            ExchangeReportTrendThirtyRespRO exchangeReportTrendThirtyRespRO = httpResp.Data;

            if (exchangeReportTrendThirtyRespRO != null)
            {
                returnVal.TotalAvgPrice = exchangeReportTrendThirtyRespRO.TotalAvgPrice.GetValueOrDefault();

                List<ReportYearSummaryVo> yearSummaryVoList = new List<ReportYearSummaryVo>();
                List<ExchangeReportTrendYearThirtyAvgPriceRespRO> yearList = exchangeReportTrendThirtyRespRO.TrendYearThirtyAvgPriceList;
                // A null or empty year list leaves yearSummaryVoList empty; the null test is what
                // guards the loop, since iterating an empty list would do nothing anyway.
                if (yearList != null && yearList.Count > 0)
                {
                    foreach (var y in yearList)
                    {
                        ReportYearSummaryVo yearSummaryVo = new ReportYearSummaryVo();
                        yearSummaryVo.Year = Convert.ToString(y.Year);
                        List<ExchangeReportTrendThirtyAvgPriceRespRO> trendThirtyAvgPriceRespROList = y.TrendThirtyAvgPriceList;
                        List<ReportMonthDaySummaryVo> monthDaySummaryVoList = new List<ReportMonthDaySummaryVo>();
                        // A year with no daily entries still appears in the result with an empty
                        // MonthDaySummaryList, so callers can rely on the inner list being
                        // non-null for every year returned.
                        if (trendThirtyAvgPriceRespROList != null && trendThirtyAvgPriceRespROList.Count > 0)
                        {
                            foreach (var t in trendThirtyAvgPriceRespROList)
                            {
                                ReportMonthDaySummaryVo monthDaySummaryVo = new ReportMonthDaySummaryVo();
                                // Same date conversion as the daily volume mapping: a null
                                // OrderTime becomes DateTime.MinValue.
                                monthDaySummaryVo.MonthDay = Convert.ToDateTime(t.OrderTime);
                                monthDaySummaryVo.Price = t.Price.GetValueOrDefault();
                                monthDaySummaryVo.Volume = t.Volume.GetValueOrDefault();
                                monthDaySummaryVo.AvgPrice = t.AvgPrice.GetValueOrDefault();
                                monthDaySummaryVoList.Add(monthDaySummaryVo);
                            }
                        }
                        yearSummaryVo.MonthDaySummaryList = monthDaySummaryVoList;
                        yearSummaryVoList.Add(yearSummaryVo);
                    }
                }

                // Years are built in a separate list and appended at once, keeping server order;
                // when there are no years nothing is added and the list created above stays empty.
                returnVal.YearSummaryList.AddRange(yearSummaryVoList);
            }
            return BizVo.Success(returnVal);
        }
        /// <summary>
        /// Calls the QualityComparisonList endpoint and maps each returned year into a
        /// ReportYearCollectVolumeVo whose daily entries reuse the per-day volume shape of
        /// GetLastMonthCollectVolume, with the same null handling for dates and volumes.
        /// </summary>
        public BizVo<List<ReportYearCollectVolumeVo>> GetCollectVolumeComparison(string sTime, string eTime, List<string> shipperIdList, string productId)
        {
            ExchangeReportScanReqRO exchangeReportScanReqRO = new ExchangeReportScanReqRO();
            exchangeReportScanReqRO.ShipperIdList = shipperIdList;
            exchangeReportScanReqRO.ProductId = productId;
            exchangeReportScanReqRO.EndTime = eTime;
            exchangeReportScanReqRO.StartTime = sTime;

            RemoteResponse<HttpRemote<List<ExchangeReportQualityComparisonRespRO>>> response = ExchangeReportHttpService.QualityComparisonList(exchangeReportScanReqRO);

            if (response == null)
            {
                return BizVo.Failure<List<ReportYearCollectVolumeVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if ((int)response.StatusCode != 200)
            {
                return BizVo.Failure<List<ReportYearCollectVolumeVo>>("服务器发生错了");
            }

            HttpRemote<List<ExchangeReportQualityComparisonRespRO>> httpResp = response.Body;
            if (httpResp == null)
            {
                return BizVo.Failure<List<ReportYearCollectVolumeVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpResp.Code != 1000)
            {
                return BizVo.Failure<List<ReportYearCollectVolumeVo>>(httpResp.Code, httpResp.Mistake);
            }

            List<ExchangeReportQualityComparisonRespRO> supSo = httpResp.Data ?? new List<ExchangeReportQualityComparisonRespRO>();
            List<ReportYearCollectVolumeVo> returnVal = new List<ReportYearCollectVolumeVo>();
            foreach (var s in supSo)
            {
                ReportYearCollectVolumeVo v = new ReportYearCollectVolumeVo();
                v.Year = Convert.ToString(s.Year);
                // The inner list is created before the VolumeList check, so a year without daily
                // data still yields an entry with an empty list rather than null.
                v.DayOfMonthCollectVolumes = new List<ReportDayOfMonthCollectVolumeVo>();
                List<ExchangeReportVolumeRespRO> volumeList = s.VolumeList;
                if (volumeList != null && volumeList.Count > 0)
                {
                    foreach (var l in volumeList)
                    {
                        ReportDayOfMonthCollectVolumeVo dayOfMonthCollectVolumeVo = new ReportDayOfMonthCollectVolumeVo();
                        dayOfMonthCollectVolumeVo.MonthDay = Convert.ToDateTime(l.OrderTime);
                        dayOfMonthCollectVolumeVo.Volume = l.Volume.GetValueOrDefault();
                        v.DayOfMonthCollectVolumes.Add(dayOfMonthCollectVolumeVo);
                    }
                }
                returnVal.Add(v);
            }
            return BizVo.Success(returnVal);
        }

        /// <summary>
        /// Returns shipper ranking rows in the order the server sends them; nothing here sorts by
        /// Rank, so ordering depends on the endpoint.
        /// </summary>
        public BizVo<List<ReportRankingShipperVo>> GetRankingShipper(string sTime,string eTime, List<string> shipperIdList, string productId)
        {
            ExchangeReportScanReqRO exchangeReportScanReqRO = new ExchangeReportScanReqRO();
            exchangeReportScanReqRO.ShipperIdList = shipperIdList;
            exchangeReportScanReqRO.ProductId = productId;
            exchangeReportScanReqRO.EndTime = eTime;
            exchangeReportScanReqRO.StartTime = sTime;

            RemoteResponse<HttpRemote<List<ExchangeReportRankingShipperRespRO>>> response = ExchangeReportHttpService.RankingShipperList(exchangeReportScanReqRO);

            if (response == null)
            {
                return BizVo.Failure<List<ReportRankingShipperVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if ((int)response.StatusCode != 200)
            {
                return BizVo.Failure<List<ReportRankingShipperVo>>("服务器发生错了");
            }

            HttpRemote<List<ExchangeReportRankingShipperRespRO>> httpResp = response.Body;
            if (httpResp == null)
            {
                return BizVo.Failure<List<ReportRankingShipperVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpResp.Code != 1000)
            {
                return BizVo.Failure<List<ReportRankingShipperVo>>(httpResp.Code, httpResp.Mistake);
            }

            List<ExchangeReportRankingShipperRespRO> supSo = httpResp.Data ?? new List<ExchangeReportRankingShipperRespRO>();
            List<ReportRankingShipperVo> returnVal = new List<ReportRankingShipperVo>();
            foreach (var s in supSo)
            {
                ReportRankingShipperVo v = new ReportRankingShipperVo();
                // Rank is cast to object so that Convert.ToString(object) is chosen, which turns a
                // null Rank into an empty string rather than null.
                v.Rank = Convert.ToString((object)s.Rank);
                v.ShipperId = s.ShipperId;
                v.ShipperName = s.ShipperName;
                v.ShipperPhone = s.ShipperPhone;
                // Collect, sale, remain and summary figures default independently, so a shipper
                // with only collect data reports zero for its sale and remain values.
                v.CollectVolume = s.CollectVolume.GetValueOrDefault();
                v.CollectTonnage = s.CollectTonnage.GetValueOrDefault();
                v.SaleVolume = s.SaleVolume.GetValueOrDefault();
                v.SaleTonnage = s.SaleTonnage.GetValueOrDefault();
                v.RemainVolume = s.RemainVolume.GetValueOrDefault();
                v.SummaryVolume = s.SummaryVolume.GetValueOrDefault();
                returnVal.Add(v);
            }
            return BizVo.Success(returnVal);
        }
    }
}
