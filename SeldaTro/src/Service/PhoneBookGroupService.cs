/*
 * Wraps the remote phone book group calls for the simple list, detail, add, edit, reorder and
 * removal, and converts each response into a BizVo. Every method runs the same checks in order: a
 * null response gives code 1500, a non-200 status or a null body gives a message-only failure, and
 * a body Code other than 1000 returns the server's Code and Mistake. Only when Code is 1000 is
 * Data mapped into PhoneBookGroupVo objects. The injected PhoneBookGroupHttpService is the only
 * shared state and must be set before any method is called.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// 电话簿组服务类
    /// </summary>
    [InjectService]
    public class PhoneBookGroupService
    {
        #region 属性

        /// <summary>
        /// Http服务类
        /// </summary>
        [InjectProperty]
        public PhoneBookGroupHttpService PhoneBookGroupHttpService { get; set; }

        #endregion

        #region 公开方法

        /// <summary>
        /// 获取简易列表
        /// </summary>
        /// <returns></returns>
        public BizVo<List<PhoneBookGroupVo>> SimpleList()
        {
            // No arguments are sent: there is no paging or filter for this list.
            var remoteResponse = PhoneBookGroupHttpService.SimpleList();
            if (remoteResponse == null)
            {
                return BizVo.Failure<List<PhoneBookGroupVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // Any status other than 200 ends here with a message but no explicit code.
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<List<PhoneBookGroupVo>>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<List<PhoneBookGroupVo>>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<List<PhoneBookGroupVo>>(httpRemote.Code, httpRemote.Mistake);
            }
            // The list starts empty, so a null or empty Data gives a successful empty list.
            List<PhoneBookGroupVo> list = new List<PhoneBookGroupVo>();
            var listRO = httpRemote.Data;
            if(listRO != null && listRO.Count > 0)
            {
                foreach (PhoneBookGroupRespRO phoneBookGroupRespRO in listRO)
                {
                    PhoneBookGroupVo phoneBookGroupVo = new PhoneBookGroupVo();
                    phoneBookGroupVo.Id = phoneBookGroupRespRO.Id;
                    phoneBookGroupVo.Name = phoneBookGroupRespRO.Name;
                    // A missing Sequence becomes its type's default, such as 0 for a number, so
                    // every item in this list has a Sequence value.
                    phoneBookGroupVo.Sequence = phoneBookGroupRespRO.Sequence.GetValueOrDefault();
                    phoneBookGroupVo.AddTime = phoneBookGroupRespRO.AddTime;
                    phoneBookGroupVo.LastUpdateTime = phoneBookGroupRespRO.LastUpdateTime;
                    list.Add(phoneBookGroupVo);
                }
            }
            return BizVo.Success<List<PhoneBookGroupVo>>(list);
        }

        /// <summary>
        /// 添加电话簿组
        /// </summary>
        /// <param name="name">电话簿组名</param>
        /// <returns></returns>
        public BizVo AddPhoneBookGroup(string name)
        {
            // The name is sent unchecked; an empty or duplicate name is left for the server to
            // accept or reject through its Code.
            var remoteResponse = PhoneBookGroupHttpService.Add(name);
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
            // Success carries no data from the response body.
            return BizVo.Success();
        }

        /// <summary>
        /// 编辑电话簿组
        /// </summary>
        /// <param name="id">电话簿组Id</param>
        /// <param name="name">电话簿组名</param>
        /// <returns></returns>
        public BizVo EditPhoneBookGroup(long id, string name)
        {
            // Id and the new name pass through unchanged; no check is made on either here.
            var remoteResponse = PhoneBookGroupHttpService.Edit(id, name);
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
        public BizVo<PhoneBookGroupVo> GetDetail(string id)
        {
            // GetDetail takes a string id, while Edit, Move and Remove take a long.
            var remoteResponse = PhoneBookGroupHttpService.View(id);
            if (remoteResponse == null)
            {
                return BizVo.Failure<PhoneBookGroupVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (remoteResponse.StatusCode != 200)
            {
                return BizVo.Failure<PhoneBookGroupVo>("服务器发生错了");
            }
            var httpRemote = remoteResponse.Body;
            if (httpRemote == null)
            {
                return BizVo.Failure<PhoneBookGroupVo>("服务器发生错了,原因：无效数据");
            }
            if (httpRemote.Code != 1000)
            {
                return BizVo.Failure<PhoneBookGroupVo>(httpRemote.Code, httpRemote.Mistake);
            }
            // A missing Data is a failure here, unlike SimpleList, where it gives an empty list.
            if (httpRemote.Data == null)
            {
                return BizVo.Failure<PhoneBookGroupVo>("服务器发生错了,原因：无效数据");
            }
            var phoneBookGroupRespRO = httpRemote.Data;
            // Sequence is copied as is, keeping null, and LastUpdateTime is not set, so it keeps
            // PhoneBookGroupVo's default value.
            return BizVo.Success<PhoneBookGroupVo>(new PhoneBookGroupVo()
            {
                Id = phoneBookGroupRespRO.Id,
                Name = phoneBookGroupRespRO.Name,
                Sequence = phoneBookGroupRespRO.Sequence,
                AddTime = phoneBookGroupRespRO.AddTime
            });
        }

        /// <summary>
        /// 移动秩序
        /// </summary>
        /// <param name="id">电话簿组Id</param>
        /// <param name="direction">方向 上移：1 下移：2</param>
        /// <returns></returns>
        public BizVo Move(long id, int direction)
        {
            // direction is passed through unvalidated; per the parameter notes 1 moves up and 2
            // moves down, and any other value is left to the server.
            var remoteResponse = PhoneBookGroupHttpService.Move(id, direction);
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
        /// Deletes a group by its numeric Id, with the same response checks as the other methods.
        /// </summary>
        public BizVo Remove(long id)
        {
            var remoteResponse = PhoneBookGroupHttpService.Del(id);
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
