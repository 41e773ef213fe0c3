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
    /// 通讯录Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Applet/PhoneBook")]
    public interface PhoneBookHttpService
    {
        /// <summary>
        /// 列表
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<PhoneBookRespRO>>> List(string keyword, long phoneBookGroupId, int pageIndex, int pageSize);

        /// <summary>
        /// 简易列表，用于选择手机号
        /// </summary>
        [PostMapping("listSimple")]
        RemoteResponse<HttpRemote<List<PhoneBookRespRO>>> ListSimple(string keyword);

        /// <summary>
        /// 导出列表
        /// </summary>
        [PostMapping("listExport")]
        RemoteResponse<HttpRemote<String>> ListExport(string keyword, long phoneBookGroupId);

        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<PhoneBookRespRO>> View(long id);

        /// <summary>
        /// 新增
        /// </summary>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(PhoneBookAddReqRO phoneBookAddReqRo);

        /// <summary>
        /// 编辑
        /// </summary>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(PhoneBookEditReqRO phoneBookEditReqRo);

        /// <summary>
        /// 移动
        /// </summary>
        [PostMapping("move")]
        RemoteResponse<HttpRemote> Move(string ids, long phoneBookGroupId);

        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(long id);

        /// <summary>
        /// 批量删除
        /// </summary>
        [PostMapping("deleteBatch")]
        RemoteResponse<HttpRemote> DeleteBatch(string ids);
    }
}
