using System;
using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote.Annotation;
using SeldaTro.Model.Remote.RBO;
using Valnetia.SDK.Remote;
using SeldaTro.Model.Remote;

namespace SeldaTro.Service
{
    /// <summary>
    /// 通讯录分组Http接口
    /// </summary>
    [InjectRemote]
    [HttpMapping("Applet/PhoneBookGroup")]
    public interface PhoneBookGroupHttpService
    {
        /// <summary>
        /// 简易列表
        /// </summary>
        [PostMapping("simpleList")]
        RemoteResponse<HttpRemote<List<PhoneBookGroupRespRO>>> SimpleList();

        /// <summary>
        /// 详情
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<PhoneBookGroupRespRO>> View(String id);

        /// <summary>
        /// 新增
        /// </summary>
        [PostMapping("add")]
        RemoteResponse<HttpRemote> Add(String name);

        /// <summary>
        /// 编辑
        /// </summary>
        [PostMapping("edit")]
        RemoteResponse<HttpRemote> Edit(long id, String name);

        /// <summary>
        /// 移动
        /// </summary>
        [PostMapping("move")]
        RemoteResponse<HttpRemote> Move(long id, int direction);

        /// <summary>
        /// 删除
        /// </summary>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(long id);
    }
}
