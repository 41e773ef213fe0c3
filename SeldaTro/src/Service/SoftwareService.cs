/*
 * Wraps the remote data-clear and software-version calls, turning each raw response into a BizVo
 * result. Each method calls the injected SoftwareHttpService and then checks in a fixed order: a
 * null response, then the HTTP status, then a null body, then the business code. Data is read only
 * after all four checks pass. Every method dereferences SoftwareHttpService without a null check,
 * so it must be set before any call.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.Settings;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using SeldaTro.Model.Remote.RBO;
namespace SeldaTro.Service
{
	/// <summary>
	/// 软件升级服务
	/// </summary>
	[InjectService]
	public class SoftwareService
	{
		/// <summary>
		/// 软件升级服务注入
		/// </summary>
		[InjectProperty]
		public SoftwareHttpService SoftwareHttpService { get; set; }

		/// <summary>
		/// 数据清除校验
		/// </summary>
		/// <param name="validCode">验证码</param>
		/// <returns>票据</returns>
		public BizVo<string> ClearConfirm(string validCode)
		{
			// The validation code is the only field this request carries.
			DataClearConfirmReqRO dataClearConfirmReqRO = new DataClearConfirmReqRO();
			dataClearConfirmReqRO.ValidCode = validCode;
			RemoteResponse<HttpRemote<DataClearConfirmRespRO>> response = this.SoftwareHttpService.ClearConfirm(dataClearConfirmReqRO);
			// Only this method treats HTTP 408 (request timeout) like a null response and returns
			// code 1500. In the other methods a 408 falls through to the generic server-error
			// branch.
			if (response == null || (int)response.StatusCode == 408)
				return BizVo.Failure<string>(1500, "您的网络状态异常，请检查后重试！");

			// Any other non-200 status, such as 500, yields a failure without a numeric code.
			if ((int)response.StatusCode != 200)
				return BizVo.Failure<string>("服务器发生错了");

			HttpRemote<DataClearConfirmRespRO> respMsg = response.Body;
			if (respMsg == null)
				return BizVo.Failure<string>("服务器发生错了,原因：无效数据");

			// 1000 is the only business code treated as success. Any other code is passed through
			// unchanged together with its Mistake text.
			if (respMsg.Code != 1000)
				return BizVo.Failure<string>(respMsg.Code, respMsg.Mistake);

			// If Data is null despite code 1000, the method still returns success, with a null
			// ticket.
			DataClearConfirmRespRO data = respMsg.Data;
			return BizVo.Success<string>(data?.Ticket);
		}

		/// <summary>
		/// 数据清除
		/// </summary>
		/// <param name="exchangeOrderClear">清除置换订单（1:清 2：不清）</param>
		/// <param name="stockOrderClear">清除库存单（1:清 2：不清）</param>
		/// <param name="stockClear">清除库存（1:清 2：不清）</param>
		/// <param name="productClear">清除产品（1:清 2：不清）</param>
		/// <param name="shipperClear">清除货主（1:清 2：不清）</param>
		/// <param name="usernameClear">清除操作员（1:清 2：不清）</param>
		/// <param name="ticket">票据</param>
		/// <param name="confirmWord">数据清除关键字</param>
		/// <returns>清除结果</returns>
		public BizVo Clear(
			int exchangeOrderClear,
			int stockOrderClear,
			int stockClear,
			int productClear,
			int shipperClear,
			int usernameClear,
			string ticket,
			string confirmWord)
		{
			// The six flags are forwarded as given, with no range check, so any int reaches the
			// remote side.
			DataClearReqRO dataClearReqRO = new DataClearReqRO();
			dataClearReqRO.ExchangeOrderClear = exchangeOrderClear;
			dataClearReqRO.StockOrderClear = stockOrderClear;
			dataClearReqRO.StockClear = stockClear;
			dataClearReqRO.ProductClear = productClear;
			dataClearReqRO.ShipperClear = shipperClear;
			dataClearReqRO.UsernameClear = usernameClear;
			dataClearReqRO.Ticket = ticket;
			dataClearReqRO.ConfirmWord = confirmWord;
			RemoteResponse<HttpRemote> response = this.SoftwareHttpService.Clear(dataClearReqRO);
			// Unlike ClearConfirm, a 408 status is not singled out here.
			if (response == null)
				return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");

			if ((int)response.StatusCode != 200)
				return BizVo.Failure("服务器发生错了");

			HttpRemote respMsg = response.Body;
			if (respMsg == null)
				return BizVo.Failure("服务器发生错了,原因：无效数据");

			if (respMsg.Code != 1000)
				return BizVo.Failure(respMsg.Code, respMsg.Mistake);

			return BizVo.Success();
		}

		/// <summary>
		/// 发送数据清除验证码
		/// </summary>
		/// <returns>结果</returns>
		public BizVo SendDataClearValidCode()
		{
			// This call takes no request object. On a null response the failure message has a
			// prefix and no 1500 code.
			RemoteResponse<HttpRemote> response = this.SoftwareHttpService.SendDataClearValidCode();
			if (response == null)
				return BizVo.Failure("请求出错,原因：您的网络状态异常，请检查后重试！");

			if ((int)response.StatusCode != 200)
				return BizVo.Failure("服务器发生错了");

			HttpRemote respMsg = response.Body;
			if (respMsg == null)
				return BizVo.Failure("服务器发生错了,原因：无效数据");

			if (respMsg.Code != 1000)
				return BizVo.Failure(respMsg.Code, respMsg.Mistake);

			return BizVo.Success();
		}

		/// <summary>
		/// 获取最新的软件版本信息
		/// </summary>
		/// <returns>最新的软件版本</returns>
		public BizVo<SysSoftwareVersionVo> GetLatest()
		{
			RemoteResponse<HttpRemote<SysSoftwareVersionRespRO>> response = this.SoftwareHttpService.Release();

			if (response == null)
				return BizVo.Failure<SysSoftwareVersionVo>(1500, "您的网络状态异常，请检查后重试！");

			if ((int)response.StatusCode != 200)
				return BizVo.Failure<SysSoftwareVersionVo>("服务器发生错了");

			HttpRemote<SysSoftwareVersionRespRO> respMsg = response.Body;
			if (respMsg == null)
				return BizVo.Failure<SysSoftwareVersionVo>("服务器发生错了,原因：无效数据");

			if (respMsg.Code != 1000)
				return BizVo.Failure<SysSoftwareVersionVo>(respMsg.Code, respMsg.Mistake);

			SysSoftwareVersionRespRO sysSoftwareVersionRespRO = respMsg.Data;
			// Unlike ClearConfirm, null data is a failure here. Its code is respMsg.Code, which
			// must be 1000 at this point, so the caller gets a failure that carries code 1000.
			if (sysSoftwareVersionRespRO == null)
				return BizVo.Failure<SysSoftwareVersionVo>(respMsg.Code, "返回的版本信息是空的");

			// Each field is copied one to one from the response object into the view object.
			SysSoftwareVersionVo sysSoftwareVersionVo = new SysSoftwareVersionVo()
			{
				Id = sysSoftwareVersionRespRO.Id,
				Title = sysSoftwareVersionRespRO.Title,
				Description = sysSoftwareVersionRespRO.Description,
				Version = sysSoftwareVersionRespRO.Version,
				FileUrl = sysSoftwareVersionRespRO.FileUrl,
				Forced = sysSoftwareVersionRespRO.Forced
			};
			return BizVo.Success(sysSoftwareVersionVo);
		}
	}
}
