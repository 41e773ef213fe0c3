/*
 * Wraps the remote notepad calls for paged listing, detail, add, edit, un-pinning and removal, and
 * turns each raw response into a BizVo result. Every method checks the response in the same order:
 * a null response fails with code 1500, a non-200 status or a null body fails with a message only,
 * and a body Code other than 1000 returns the server's own Code and Mistake. Only after all four
 * checks pass are remote objects copied into NotepadVo instances. The injected NotepadHttpService
 * is the only shared state, and each method dereferences it, so it must be set before any call.
 */
using System.Collections.Generic;
using SeldaTro.Model.Vo;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Remote.RBO;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 备忘录服务类
    /// </summary>
    [InjectService]
    public class NotepadService
    {
        #region 属性

        /// <summary>
        /// Http服务
        /// </summary>
        [InjectProperty]
        public NotepadHttpService NotepadHttpService { get; set; }

        #endregion

        #region 公开方法

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="keyword">关键词</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns></returns>
        public BizVo<List<NotepadVo>> GetAllByPage(string keyword, int pageIndex = 1, int pageSize = 30)
        {
            // Keyword, page index and page size go to the remote list call unchanged; the defaults
            // 1 and 30 apply only when the caller leaves them out.
            var remoteResponse = NotepadHttpService.List(keyword, pageIndex, pageSize);
            // A null response is reported with code 1500, which lets callers tell a missing answer
            // apart from a failure the server reported.
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<NotepadVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Any status other than 200, such as 404 or 500, ends here with a message but no
            // explicit code.
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<NotepadVo>>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<NotepadVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the only body code treated as success; any other value is handed back to the
            // caller together with the server's Mistake text.
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<NotepadVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            // The list starts empty, so a null or empty Data still gives a successful, empty
            // result instead of a failure.
            List<NotepadVo> list = new List<NotepadVo>();
            var listRO = httpRemote.Data;
            if (listRO != null && listRO.Count > 0)
            {
                foreach (NotepadRespRO notepadRespRO in listRO)
                {
                    // List items are built without Content; of these methods, only GetDetail fills
                    // it.
                    NotepadVo notepadVo = new NotepadVo();
                    notepadVo.Id = notepadRespRO.Id;
                    notepadVo.Title = notepadRespRO.Title;
                    notepadVo.Myself = notepadRespRO.Myself;
                    // A missing Top becomes its type's default here, whereas GetDetail copies it
                    // as is and keeps null.
                    notepadVo.Top = notepadRespRO.Top.GetValueOrDefault();
                    notepadVo.UserId = notepadRespRO.UserId;
                    notepadVo.UserName = notepadRespRO.UserName;
                    notepadVo.AddTime = notepadRespRO.AddTime;
                    notepadVo.LastUpdateTime = notepadRespRO.LastUpdateTime;
                    list.Add(notepadVo);
                }
            }
            return BizVo.Success<List<NotepadVo>>(list);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="notepadVo">备忘录信息</param>
        /// <returns></returns>
        public BizVo AddNotepad(NotepadVo notepadVo)
        {
            // A Title or Content that is null, empty or only whitespace, such as "  ", is rejected
            // before any remote call; notepadVo itself must not be null.
            if (string.IsNullOrWhiteSpace(notepadVo.Title))
            {
                return BizVo.Failure("标题不能为空");
            }
            if (string.IsNullOrWhiteSpace(notepadVo.Content))
            {
                return BizVo.Failure("正文不能为空");
            }
            NotepadAddReqRO notepadAddReqRO = new NotepadAddReqRO();
            notepadAddReqRO.Title = notepadVo.Title;
            notepadAddReqRO.Content = notepadVo.Content;
            // An unset Top is sent as its type's default.
            notepadAddReqRO.Top = notepadVo.Top.GetValueOrDefault();
            // An unset Myself is sent as 1 when adding, while EditNotepad sends its type's default
            // for the same case.
            notepadAddReqRO.MySelf = notepadVo.Myself ?? 1;
            var remoteResponse = NotepadHttpService.Add(notepadAddReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            // Success carries no data; nothing from the response body is read beyond Code.
            return BizVo.Success();
        }

        /// <summary>
        /// 编辑备忘录
        /// </summary>
        /// <param name="notepadVo">备忘录信息</param>
        /// <returns></returns>
        public BizVo EditNotepad(NotepadVo notepadVo)
        {
            // Same validation as AddNotepad, so an edit cannot send an empty title or body.
            if (string.IsNullOrWhiteSpace(notepadVo.Title))
            {
                return BizVo.Failure("标题不能为空");
            }
            if (string.IsNullOrWhiteSpace(notepadVo.Content))
            {
                return BizVo.Failure("正文不能为空");
            }
            NotepadEditReqRO notepadEditReqRO = new NotepadEditReqRO();
            // Id is passed through without any check here.
            notepadEditReqRO.Id = notepadVo.Id;
            notepadEditReqRO.Title = notepadVo.Title;
            notepadEditReqRO.Content = notepadVo.Content;
            notepadEditReqRO.Top = notepadVo.Top.GetValueOrDefault();
            // A null Myself becomes its type's default, for a numeric type 0, not the 1 that
            // AddNotepad uses.
            notepadEditReqRO.Myself = notepadVo.Myself.GetValueOrDefault();
            var remoteResponse = NotepadHttpService.Edit(notepadEditReqRO);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        /// <param name="id">记录Id</param>
        /// <returns></returns>
        public BizVo<NotepadVo> GetDetail(string id)
        {
            // The id goes to the remote view call unchecked, so an empty or unknown id is left for
            // the server to answer through its Code.
            var remoteResponse = NotepadHttpService.View(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure<NotepadVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<NotepadVo>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<NotepadVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<NotepadVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // Unlike the list method, a missing Data is a failure here, since there is no record
            // to return.
            if (httpRemote.Data == null)
            {
                return BizVo.Failure<NotepadVo>("服务器发生错了,原因：无效数据");
            }
            var notepadRespRO = httpRemote.Data;
            NotepadVo notepadVo = new NotepadVo();
            notepadVo.Id = notepadRespRO.Id;
            notepadVo.Title = notepadRespRO.Title;
            notepadVo.Content = notepadRespRO.Content;
            notepadVo.Myself = notepadRespRO.Myself;
            // Top and Myself are copied as they are, so null stays null.
            notepadVo.Top = notepadRespRO.Top;
            notepadVo.UserId = notepadRespRO.UserId;
            notepadVo.UserName = notepadRespRO.UserName;
            notepadVo.AddTime = notepadRespRO.AddTime;
            notepadVo.LastUpdateTime = notepadRespRO.LastUpdateTime;
            return BizVo.Success<NotepadVo>(notepadVo);
        }

        /// <summary>
        /// 取消置顶
        /// </summary>
        /// <param name="id">记录Id</param>
        /// <returns></returns>
        public BizVo CancelTop(string id)
        {
            // Un-pins the record through the remote call; only the shared four-step response check
            // follows.
            var remoteResponse = NotepadHttpService.CancelTop(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 删除备忘录
        /// </summary>
        /// <param name="id">记录Id</param>
        /// <returns></returns>
        public BizVo Remove(string id)
        {
            // The result depends only on the response checks; nothing local is changed.
            var remoteResponse = NotepadHttpService.Del(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure(httpRemote.Code, httpRemote.Mistake);
            }
            return BizVo.Success();
        }

        #endregion
    }
}
