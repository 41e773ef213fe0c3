using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using System;
using System.Collections.Generic;

namespace SeldaTro.Service
{
    /// <summary>
    /// 待办提醒Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Main/Remind")]
    public interface RemindHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<RemindRespRO>>> List(int level, int status, String month, int pageIndex, int pageSize);

        /// <summary>
        /// 按月度统计列表
        /// </summary>
        [PostMapping("listByMonth")]
        RemoteResponse<HttpRemote<List<RemindRespRO>>> ListByMonth(int level, int status, String month);

        /// <summary>
        /// topListByMonth
        /// </summary>
        [PostMapping("topList")]
        RemoteResponse<HttpRemote<List<RemindRespRO>>> topList();

        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<RemindRespRO>> View(String id);

        /// <summary>
        /// 新增
        /// </summary>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(RemindAddReqRO remindAddReqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(RemindEditReqRO remindEditReqRo);

        /// <summary>
        /// 完成
        /// </summary>
        [PostMapping("done")]
        RemoteResponse<HttpRemote> Done(String id);

        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(String id);


    }
}
