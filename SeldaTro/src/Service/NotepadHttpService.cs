using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    [HttpMapping("Applet/Notepad")]
    [InjectRemote]
    public interface NotepadHttpService
    {

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<NotepadRespRO>>> List(string keyword, int pageIndex, int pageSize);

        /// <summary>
        /// 查看
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<NotepadRespRO>> View(string id);

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="notepadAddReqRo"></param>
        /// <returns></returns>
        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(NotepadAddReqRO notepadAddReqRo);


        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="notepadEditReqRo"></param>
        /// <returns></returns>
        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(NotepadEditReqRO notepadEditReqRo);

        /// <summary>
        /// 取消置顶
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [PostMapping("cancelTop")]
        RemoteResponse<HttpRemote> CancelTop(string id);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string id);

    }
}
