/*
 * Declares the payer ledger contract under Applet/TallyPayer, mirroring the payee contract method
 * for method. List takes separate time, account, keyword and paging arguments. Add and Edit send
 * JSON request objects. View and Del use a string id, and DelBatch shares TallyDelBatchReqRO with
 * the payee contract.
 */
using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;

namespace SeldaTro.Service
{
    [InjectRemote]
    [HttpMapping("Applet/TallyPayer")]
    public interface TallyPayerHttpService
    {
        /// <summary>
        /// Takes six separate arguments instead of a request object, and this mapping declares no
        /// JSON content type.
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<TallyPayerRespRO>>> List(string startTime, string endTime, string accountIds, string keyword, int pageIndex, int pageSize);

        [PostMapping("view")]
        RemoteResponse<HttpRemote<TallyPayerRespRO>> View(string id);

        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(TallyPayerAddReqRO tallyPayerAddReqRo);

        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(TallyPayerEditReqRO tallyPayerEditTallyPayerRemote);

        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string id);

        [PostMapping("delBatch", ContentType = "application/json")]
        RemoteResponse<HttpRemote> DelBatch(TallyDelBatchReqRO reqRo);
    }
}
