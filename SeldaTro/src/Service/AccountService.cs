/*
 * Wraps each account call made through the injected AccountHttpService and turns its reply into a
 * BizVo success or failure for callers. Every method runs the same four checks in the same order:
 * a null result, a non-200 HTTP status, a null body, and a body Code other than 1000, each giving
 * its own failure. The read methods copy AccountRespRO data into AccountVo objects only after all
 * four checks pass. The write methods return a bare success. Apart from the injected HTTP client,
 * which every method uses without a null check, the class keeps no state.
 */
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RDTO;
using SeldaTro.Model.Vo;
using SeldaTro.Support;
using Valnetia.SDK.Inject.Annotation;

namespace SeldaTro.Service
{
    [InjectService]
    public class AccountService
    {
        /// <summary>
        /// Must be set by injection before any method runs; a manually constructed instance throws
        /// NullReferenceException on the first call.
        /// </summary>
        [InjectProperty]
        public AccountHttpService AccountHttpService { get; set; }

        /// <summary>
        /// 获取所有账户信息（分页）
        /// </summary>
        public BizVo<List<AccountVo>> GetAllPage(string keyword, int pageIndex = 1, int pageSize = 20)
        {
            // A null result is treated as no reply at all and mapped to failure code 1500. The
            // check must come first because every later step dereferences result.
            var result = AccountHttpService.List(keyword, pageIndex, pageSize);
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure<List<AccountVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            // The status is checked before Body is read, so a failed HTTP exchange is never read
            // as account data. This failure carries only a message, no code.
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<AccountVo>>("服务器发生错了");
            }
            var body = result.Body;
            // A 200 reply with no parsable body is reported separately from a failed status.
            if (body == null)
            {
                return BizVo.Failure<List<AccountVo>>("服务器发生错了,原因：无效数据");
            }

            // 1000 is the only Code this class treats as success. Any other Code is passed through
            // unchanged, together with the server's Mistake text.
            if (body.Code != 1000)
            {
                return BizVo.Failure<List<AccountVo>>(body.Code, body.Mistake);
            }
            var accountVoList = new List<AccountVo>();
            var data = body.Data;
            // A null or empty Data still returns success with an empty list, so callers see no
            // difference between no accounts and no Data field.
            if (data != null && data.Count > 0)
            {
                foreach (AccountRespRO accountRespRo in data)
                {
                    var accountVo = new AccountVo();
                    accountVo.Id = accountRespRo.Id;
                    accountVo.Name = accountRespRo.Name;
                    // Nullable values collapse to their type's default, so a missing amount
                    // arrives as 0 rather than null. For example, OriginPrice null and RealPrice
                    // 12.5 give an AccountVo with 0 and 12.5.
                    accountVo.OriginPrice = accountRespRo.OriginPrice.GetValueOrDefault();
                    accountVo.RealPrice = accountRespRo.RealPrice.GetValueOrDefault();
                    accountVo.RemainPrice = accountRespRo.RemainPrice.GetValueOrDefault();
                    accountVo.Enabled = accountRespRo.Enabled.GetValueOrDefault();
                    accountVo.Description = accountRespRo.Description;
                    // The timestamps and Description are copied as they are, so null stays null.
                    accountVo.AddTime = accountRespRo.AddTime;
                    accountVo.LastUpdateTime = accountRespRo.LastUpdateTime;
                    accountVoList.Add(accountVo);
                }
            }
            return BizVo.Success(accountVoList);
        }
        /// <summary>
        /// </summary>
        /// <param name="enabled">状态筛选：-1:不筛选状态,0:禁用,1:启用</param>
        public BizVo<List<AccountVo>> GetSimpleList(int enabled = -1)
        {
            // enabled is forwarded unchanged. Per the parameter doc, -1 disables filtering. Values
            // outside -1 to 1 are not checked here.
            var result = AccountHttpService.ListSimple(enabled);
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure<List<AccountVo>>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<List<AccountVo>>("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure<List<AccountVo>>("服务器发生错了,原因：无效数据");
            }

            if (body.Code != 1000)
            {
                return BizVo.Failure<List<AccountVo>>(body.Code, body.Mistake);
            }
            var accountVoList = new List<AccountVo>();
            var data = body.Data;
            if (data != null && data.Count > 0)
            {
                // This mapping duplicates the one in GetAllPage field for field. A change to which
                // fields are copied has to be made in both places to keep the two lists
                // consistent.
                foreach (AccountRespRO accountRespRo in data)
                {
                    var accountVo = new AccountVo();
                    accountVo.Id = accountRespRo.Id;
                    accountVo.Name = accountRespRo.Name;
                    accountVo.OriginPrice = accountRespRo.OriginPrice.GetValueOrDefault();
                    accountVo.RealPrice = accountRespRo.RealPrice.GetValueOrDefault();
                    accountVo.RemainPrice = accountRespRo.RemainPrice.GetValueOrDefault();
                    accountVo.Enabled = accountRespRo.Enabled.GetValueOrDefault();
                    accountVo.Description = accountRespRo.Description;
                    accountVo.AddTime = accountRespRo.AddTime;
                    accountVo.LastUpdateTime = accountRespRo.LastUpdateTime;
                    accountVoList.Add(accountVo);
                }
            }
            return BizVo.Success(accountVoList);
        }

        /// <summary>
        /// 账户详细
        /// </summary>
        public BizVo<AccountVo> GetAccountDetail(string id)
        {
            // The id is passed straight to View without any check for null or empty.
            var result = AccountHttpService.View(id);
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure<AccountVo>(1500, "您的网络状态异常，请检查后重试！");
            }
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure<AccountVo>("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure<AccountVo>("服务器发生错了,原因：无效数据");
            }

            if (body.Code != 1000)
            {
                return BizVo.Failure<AccountVo>(body.Code, body.Mistake);
            }
            // Unlike the list methods, a null Data is a failure here, because the caller needs
            // exactly one account. It reuses the invalid-data message.
            if (body.Data == null)
            {
                return BizVo.Failure<AccountVo>("服务器发生错了,原因：无效数据");
            }
            var respData = body.Data;
            // The nullable amounts and Enabled are defaulted with GetValueOrDefault, the same way
            // as in the list mapping.
            return BizVo.Success(new AccountVo
            {
                Id = respData.Id,
                Name = respData.Name,
                OriginPrice = respData.OriginPrice.GetValueOrDefault(),
                RemainPrice = respData.RemainPrice.GetValueOrDefault(),
                Enabled = respData.Enabled.GetValueOrDefault(),
                AddTime = respData.AddTime,
                LastUpdateTime = respData.LastUpdateTime,
                Description = respData.Description
            });
        }

        /// <summary>
        /// 新增账户
        /// </summary>
        public BizVo AddAccount(AccountVo accountVo)
        {
            //将新增账户的记录更新至对应的服务端
            var result = AccountHttpService.Add(new AccountAddReqRO() { Name = accountVo.Name, Enabled = accountVo.Enabled, Description = accountVo.Description });
            // The add request above carries only Name, Enabled and Description. Any Id or amounts
            // already in accountVo are not sent, and a null accountVo throws before any request is
            // made.
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 编辑账户
        /// </summary>
        public BizVo EditAccount(AccountVo accountVo)
        {
            // The edit request sends Id to identify the record, plus the same three editable
            // fields. Amounts are not part of it; the starting amount is changed through
            // EditAccountOriginPrice instead.
            var result =
                AccountHttpService.Edit(new AccountEditReqRO()
                {
                    Id = accountVo.Id,
                    Name = accountVo.Name,
                    Enabled = accountVo.Enabled,
                    Description = accountVo.Description
                });
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 调整账户初始金额
        /// </summary>
        public BizVo EditAccountOriginPrice(string accountId, decimal originPrice)
        {
            // AdjustOriginPriceRespRO is used as the request body. originPrice is not
            // range-checked here, so zero or negative values are sent as given.
            var result =
                AccountHttpService.AdjustOriginPrice(new AdjustOriginPriceRespRO()
                {
                    Id = accountId,
                    OriginPrice = originPrice
                });
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            return BizVo.Success();
        }

        /// <summary>
        /// 转账交易
        /// </summary>
        public BizVo TransferAccountPrice(string fromAccountId, string toAccountId, string description, decimal price)
        {
            // Both account ids, the description and the amount go out in a single request. The
            // result depends only on the returned Code. No AccountVo held by the caller is
            // updated, so balances have to be reloaded to show the change.
            var result =
                AccountHttpService.TransferAccount(new TransferAccountRespRO()
                {
                    FromAccountId = fromAccountId,
                    ToAccountId = toAccountId,
                    Description = description,
                    TransferPrice = price
                });
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            // A non-1000 Code here also passes back the server's Mistake text unchanged, so the
            // caller sees the server's reason for a refused transfer.
            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            return BizVo.Success();
        }




        /// <summary>
        /// 删除账户
        /// </summary>
        public BizVo RemoveAccount(string id)
        {
            // The account is removed by id alone. Success means only that the server answered with
            // Code 1000. The reply body carries no data.
            var result = AccountHttpService.Del(id);
            if (result == null)
            {
                //网络已断开或者服务器已停用
                return BizVo.Failure(1500, "您的网络状态异常，请检查后重试！");
            }
            if (result.StatusCode != System.Net.HttpStatusCode.OK)
            {
                return BizVo.Failure("服务器发生错了");
            }
            var body = result.Body;
            if (body == null)
            {
                return BizVo.Failure("服务器发生错了,原因：无效数据");
            }

            // Same pass-through as the other writes: the server's Code and Mistake reach the
            // caller unchanged.
            if (body.Code != 1000)
            {
                return BizVo.Failure(body.Code, body.Mistake);
            }
            return BizVo.Success();
        }
    }
}
