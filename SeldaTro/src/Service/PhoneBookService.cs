/*
 * Turns phone-book HTTP calls made through the injected PhoneBookHttpService into BizVo results
 * that callers can check without touching HTTP types. Every method runs the same ladder of checks.
 * A null response becomes code 1500 (network problem). A non-200 status becomes a generic server
 * error. A null body becomes an invalid-data error. A business Code other than 1000 is passed up
 * with the server's Code and Mistake. Only then is the server data mapped into PhoneBookVo
 * objects. Export adds one more step: it downloads a file from the URL the server returns and
 * writes it to a local path.
 */
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;
using System.Collections.Generic;
using System;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;
using System.Net;
using System.IO;

namespace SeldaTro.Service
{
    /// <summary>
    /// The class keeps no state of its own; every method depends only on its arguments and the
    /// injected HTTP service.
    /// </summary>
    [InjectService]
    public class PhoneBookService
    {
        /// <summary>
        /// Must be set before any method is called, because each method calls it first without a
        /// null check.
        /// </summary>
        [InjectProperty]
        public PhoneBookHttpService PhoneBookHttpService { get; set; }

        /// <summary>
        /// 查询通讯录列表
        /// </summary>
        /// <param name="keyword">查询关键字</param>
        /// <param name="phoneBookGroupId">所属分组ID(0=全部)</param>
        /// <returns></returns>
        public BizVo<List<PhoneBookVo>> GetAllByPage(string keyword, long phoneBookGroupId, int pageIndex = 1, int pageSize = 30)
        {
            // Paging values pass straight through (defaults: page 1, 30 rows per page); zero or
            // negative values are not checked here, so the server decides how to treat them.
            var httpRep = PhoneBookHttpService.List(keyword, phoneBookGroupId, pageIndex, pageSize);
            // A null response stands for a request that got no reply, reported as 1500 so it can
            // be told apart from the server's own business codes.
            if (httpRep == null)
            {
                return BizVo.Failure<List<PhoneBookVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure<List<PhoneBookVo>>("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote<List<PhoneBookRespRO>> result = httpRep.Body;
            if (result == null)
            {//Body出错,请求错误
                return BizVo.Failure<List<PhoneBookVo>>("服务器发生错了,原因：无效数据");
            }
            // 1000 is the server envelope's success code; any other value is returned as-is
            // together with the server's Mistake text.
            if (result.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure<List<PhoneBookVo>>(result.Code, result.Mistake);
            }

            var biz = new List<PhoneBookVo>();
            var rDatas = result.Data;
            // A null or empty Data still counts as success and yields an empty list, so callers
            // see "no matches" either way.
            if (rDatas != null && rDatas.Count > 0)
            {
                foreach (var p in rDatas)
                {
                    // Gender falls back to 1 when the server omits it, the same default
                    // AddPhoneBook and EditPhoneBook send. This mapping also copies
                    // PhoneBookGroupName and LastUpdateTime, which GetDetail leaves unset.
                    var item = new PhoneBookVo()
                    {
                        Id = p.Id,
                        ContactName = p.ContactName,
                        ContactPhone = p.ContactPhone,
                        Gender = p.Gender ?? 1,
                        Address = p.Address,
                        Remark = p.Remark,
                        PhoneBookGroupId = p.PhoneBookGroupId,
                        PhoneBookGroupName = p.PhoneBookGroupName,
                        WorkerId = p.WorkerId,
                        WorkerName = p.WorkerName,
                        AddTime = p.AddTime,
                        LastUpdateTime = p.LastUpdateTime
                    };
                    biz.Add(item);
                }
            }

            return BizVo.Success(data: biz);
        }

        /// <summary>
        /// 查询指定的通讯录列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public BizVo<List<PhoneBookVo>> GetSimpleList(string keyword)
        {
            // Same checks as GetAllByPage but without paging; only Id, ContactName and
            // ContactPhone are mapped, so every other PhoneBookVo field keeps its default.
            var httpRep = PhoneBookHttpService.ListSimple(keyword);
            if (httpRep == null)
            {
                return BizVo.Failure<List<PhoneBookVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure<List<PhoneBookVo>>("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote<List<PhoneBookRespRO>> result = httpRep.Body;
            if (result == null)
            {//Body出错,请求错误
                return BizVo.Failure<List<PhoneBookVo>>("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure<List<PhoneBookVo>>(result.Code, result.Mistake);
            }

            var biz = new List<PhoneBookVo>();
            var rDatas = result.Data;
            if (rDatas != null && rDatas.Count > 0)
            {
                foreach (var p in rDatas)
                {
                    var item = new PhoneBookVo()
                    {
                        Id = p.Id,
                        ContactName = p.ContactName,
                        ContactPhone = p.ContactPhone
                    };
                    biz.Add(item);
                }
            }
            return BizVo.Success(data: biz);
        }

        /// <summary>
        /// 导出指定的联系人列表
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public BizVo Export(string keyword, long phoneBookGroupId, string saveFileName)
        {
            // For export the server returns a download URL in Data rather than the file itself;
            // the file is fetched in a second request below.
            var httpRep = PhoneBookHttpService.ListExport(keyword, phoneBookGroupId);
            if (httpRep == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote<string> bizRep = httpRep.Body;
            if (bizRep == null)
            {//Body出错,请求错误
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (bizRep.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure(bizRep.Code, bizRep.Mistake);
            }

            // Data is used as the URL with no check of its own. If it is null or malformed,
            // WebRequest.Create throws, and the catch below turns that into a failure result.
            string downloadUrl = bizRep.Data;
            try {
                // WebRequest.Create returns an HttpWebRequest for http and https URLs; for any
                // other scheme this cast throws and ends in the catch block.
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(downloadUrl);
                // GetResponse throws a WebException for error HTTP statuses, so reaching the next
                // line means the download server accepted the request.
                HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                Stream networkStream = httpResponse.GetResponseStream();
                // FileMode.Create makes a new file or truncates an existing one at saveFileName,
                // so an earlier export to the same path is replaced.
                Stream localStream = new FileStream(saveFileName, FileMode.Create);
                byte[] buffer = new byte[1024];
                // Copies in 1024-byte chunks, writing exactly the i bytes each Read returned; Read
                // returns 0 at end of stream. A 2500-byte file, for example, is read as 1024, 1024
                // and 452 bytes, and then 0 ends the loop.
                int i = networkStream.Read(buffer, 0, buffer.Length);
                while (i > 0)
                {
                    localStream.Write(buffer, 0, i);
                    i = networkStream.Read(buffer, 0, buffer.Length);
                }
                // Closing the FileStream flushes its buffered bytes to disk; after that the
                // network stream and the response are released.
                localStream.Close();
                networkStream.Close();
                httpResponse.Close();
                httpRequest.Abort();
            } catch(Exception ex) {
                // Any exception from URL creation, download or file writing is returned as a
                // failure with its message instead of being thrown to the caller.
                return BizVo.Failure("保存文件失败。原因：" + ex.Message);
            }

            return BizVo.Success();
        }

        /// <summary>
        /// 添加联系人
        /// </summary>
        /// <param name="phoneBookVo"></param>
        /// <returns></returns>
        public BizVo AddPhoneBook(PhoneBookVo phoneBookVo)
        {
            // A null Gender becomes 1 and a null group becomes 0. GetAllByPage's parameter doc
            // describes group 0 as "all" when querying.
            var reqRO = new PhoneBookAddReqRO()
            {
                ContactName = phoneBookVo.ContactName,
                ContactPhone = phoneBookVo.ContactPhone,
                Gender = phoneBookVo.Gender ?? 1,
                Address = phoneBookVo.Address,
                Remark = phoneBookVo.Remark,
                PhoneBookGroupId = phoneBookVo.PhoneBookGroupId ?? 0
            };
            var httpRep = PhoneBookHttpService.Add(reqRO);
            if (httpRep == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote result = httpRep.Body;
            // Add, Edit, Move, Remove and RemoveBatch use the non-generic HttpRemote body, so only
            // Code and Mistake are checked; no payload is read on success.
            if (result == null)
            {//Body出错,请求错误
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure(result.Code, result.Mistake);
            }

            return BizVo.Success();
        }


        /// <summary>
        /// 修改联系人
        /// </summary>
        /// <param name="phoneBookVo"></param>
        /// <returns></returns>
        public BizVo EditPhoneBook(PhoneBookVo phoneBookVo)
        {
            // A null Id is sent as 0; this method does not reject a missing id, so the server
            // decides what editing id 0 means.
            var reqRO = new PhoneBookEditReqRO() { 
                Id = phoneBookVo.Id ?? 0,
                ContactName = phoneBookVo.ContactName,
                ContactPhone = phoneBookVo.ContactPhone,
                Gender = phoneBookVo.Gender ?? 1,
                Address = phoneBookVo.Address,
                Remark = phoneBookVo.Remark,
                PhoneBookGroupId = phoneBookVo.PhoneBookGroupId ?? 0
            };
            var httpRep = PhoneBookHttpService.Edit(reqRO);
            if (httpRep == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote result = httpRep.Body;
            if (result == null)
            {//Body出错,请求错误
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure(result.Code, result.Mistake);
            }

            return BizVo.Success();
        }

        /// <summary>
        /// 查看指定联系人的详细信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BizVo<PhoneBookVo> GetDetail(long id)
        {
            // The record to fetch is chosen by id alone; no local cache is consulted, so each call
            // goes to the server.
            var httpRep = PhoneBookHttpService.View(id);
            if (httpRep == null)
            {
                return BizVo.Failure<PhoneBookVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure<PhoneBookVo>("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote<PhoneBookRespRO> result = httpRep.Body;
            if (result == null)
            {//Body出错,请求错误
                return BizVo.Failure<PhoneBookVo>("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure<PhoneBookVo>(result.Code, result.Mistake);
            }
            // Unlike the list methods, a missing Data counts as a failure here, because a single
            // record is required to build the result.
            if (result.Data == null)
            {
                return BizVo.Failure<PhoneBookVo>("服务器发生错了,原因：无效数据");
            }

            var phoneBook = result.Data;
            // Gender is copied without the default of 1, so it may be null. PhoneBookGroupName and
            // LastUpdateTime are not copied, unlike in GetAllByPage.
            var biz = new PhoneBookVo()
            {
                Id = phoneBook.Id,
                ContactName = phoneBook.ContactName,
                ContactPhone = phoneBook.ContactPhone,
                Gender = phoneBook.Gender,
                Address = phoneBook.Address,
                Remark = phoneBook.Remark,
                PhoneBookGroupId = phoneBook.PhoneBookGroupId,
                WorkerId = phoneBook.WorkerId,
                WorkerName = phoneBook.WorkerName,
                AddTime = phoneBook.AddTime
            };
            return BizVo.Success(data: biz);
        }


        /// <summary>
        /// 移动联系人到指定分组
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="phoneBookGroupId"></param>
        /// <returns></returns>
        public BizVo Move(string ids, long phoneBookGroupId)
        {
            // ids is one string handed on unchanged; its format is decided by PhoneBookHttpService
            // and the server, not checked here.
            var httpRep = PhoneBookHttpService.Move(ids, phoneBookGroupId);
            if (httpRep == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote result = httpRep.Body;
            if (result == null)
            {//Body出错,请求错误
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure(result.Code, result.Mistake);
            }

            return BizVo.Success();
        }

        /// <summary>
        /// 移除通讯录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BizVo Remove(long id)
        {
            // Deletes one contact by id using the same check ladder; success carries no data.
            var httpRep = PhoneBookHttpService.Del(id);
            if (httpRep == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote result = httpRep.Body;
            if (result == null)
            {//Body出错,请求错误
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure(result.Code, result.Mistake);
            }

            return BizVo.Success();
        }

        /// <summary>
        /// 批量移除通讯录
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public BizVo RemoveBatch(string ids)
        {
            // Batch form of Remove: the ids string is passed through as given, and one Code covers
            // the whole batch, so partial results are not reported.
            var httpRep = PhoneBookHttpService.DeleteBatch(ids);
            if (httpRep == null)
            {
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (httpRep.StatusCode != 200)
            {//非200状态码的请求,请求错误
                return BizVo.Failure("服务器发生错了");
            }

            //httpRep.Body通讯录列表请求的响应数据
            HttpRemote result = httpRep.Body;
            if (result == null)
            {//Body出错,请求错误
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }
            if (result.Code != 1000)
            {//服务器通信成功但通讯录列表请求业务失败
                return BizVo.Failure(result.Code, result.Mistake);
            }

            return BizVo.Success();
        }
    }
}
