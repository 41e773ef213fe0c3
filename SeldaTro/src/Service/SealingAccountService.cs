/*
 * Wraps three remote calls on an injected HTTP service (paged listing, adding and cancelling
 * sealing-account records) and turns each reply into a BizVo result. Every method runs the same
 * checks in order. A null response maps to code 1500 with a network message, a non-200 HTTP status
 * to a generic server failure, and a null body to an invalid-data failure. A body code other than
 * 1000 becomes a failure carrying the server's code and Mistake text. The HTTP service property
 * must be set by injection before any method is called.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using System.Collections.Generic;

namespace SeldaTro.Service
{
	/// <summary>
	/// 封账服务
	/// </summary>
	[InjectService]
	public class SealingAccountService
	{
		/// <summary>
		/// 封账接口服务注入
		/// </summary>
		[InjectProperty]
		public SealingAccountHttpService SealingAccountHttpService { get; set; }

		/// <summary>
		/// 获取所有封账信息
		/// </summary>
		/// <param name="pageIndex">页码索引</param>
		/// <param name="pageSize">页数量</param>
		/// <returns>封账信息列表</returns>
		public BizVo<List<SealingAccountVo>> GetAllByPage(int pageIndex = 1, int pageSize = 30)
		{
			// The page arguments default to page 1 with 30 items and are passed to the server
			// unchanged.
			RemoteResponse<HttpRemote<List<SealingAccountRespRO>>> response = this.SealingAccountHttpService.List(pageIndex, pageSize);
			if (response == null)
				return BizVo.Failure<List<SealingAccountVo>>(1500, "您的网络状态异常，请检查后重试！");

			// The status is cast to int and compared numerically, so a 404 or 500 fails here
			// without the body being read.
			if ((int)response.StatusCode != 200)
				return BizVo.Failure<List<SealingAccountVo>>("服务器发生错了");

			HttpRemote<List<SealingAccountRespRO>> respMsg = response.Body;
			if (respMsg == null)
				return BizVo.Failure<List<SealingAccountVo>>("服务器发生错了,原因：无效数据");

			// 1000 is the only accepted business code; any other code is passed back together with
			// the server's own message.
			if (respMsg.Code != 1000)
				return BizVo.Failure<List<SealingAccountVo>>(respMsg.Code, respMsg.Mistake);

			List<SealingAccountVo> sealingAccountVoList = new List<SealingAccountVo>();
			// A null or empty Data list still yields success, with an empty list rather than a
			// failure.
			if (respMsg.Data != null && respMsg.Data.Count > 0)
			{
				foreach (SealingAccountRespRO sealingAccountRespRO in respMsg.Data)
				{
					// Seven fields are copied one for one, so a field added to the response must
					// also be mapped here.
					SealingAccountVo sealingAccountVo = new SealingAccountVo();
					sealingAccountVo.Id = sealingAccountRespRO.Id;
					sealingAccountVo.SealingTime = sealingAccountRespRO.SealingTime;
					sealingAccountVo.Description = sealingAccountRespRO.Description;
					sealingAccountVo.WorkerId = sealingAccountRespRO.WorkerId;
					sealingAccountVo.WorkerName = sealingAccountRespRO.WorkerName;
					sealingAccountVo.AddTime = sealingAccountRespRO.AddTime;
					sealingAccountVo.LastUpdateTime = sealingAccountRespRO.LastUpdateTime;
					sealingAccountVoList.Add(sealingAccountVo);
				}
			}
			return BizVo.Success(sealingAccountVoList);
		}

		/// <summary>
		/// 增加封账时间
		/// </summary>
		/// <param name="sealingAccountVo">封账时间实体</param>
		/// <returns>封账结果</returns>
		public BizVo AddSealingAccount(SealingAccountVo sealingAccountVo)
		{
			// Only SealingTime is checked, and a whitespace-only value such as "  " is rejected
			// before any remote call; Description may be empty.
			if (string.IsNullOrWhiteSpace(sealingAccountVo.SealingTime))
				return BizVo.Failure("封账时间不能为空");
			SealingAccountAddReqRO sealingAccountAddReqRO = new SealingAccountAddReqRO();
			// Only these two fields are sent, and the Id and worker fields on the input are
			// ignored.
			sealingAccountAddReqRO.SealingTime = sealingAccountVo.SealingTime;
			sealingAccountAddReqRO.Description = sealingAccountVo.Description;
			RemoteResponse<HttpRemote> response = this.SealingAccountHttpService.Sealing(sealingAccountAddReqRO);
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
		/// 取消封账
		/// </summary>
		/// <param name="id">封账标识</param>
		/// <returns>取消结果</returns>
		public BizVo RemoveSealingAccount(string id)
		{
			// The id is sent as given, so a bad id comes back as a non-1000 code from the server.
			RemoteResponse<HttpRemote> response = this.SealingAccountHttpService.Cancel(id);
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
	}
}
