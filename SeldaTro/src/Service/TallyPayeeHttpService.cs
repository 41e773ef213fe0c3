/*
 * Declares the payee ledger contract under Applet/TallyPayee with list, view, add, edit, delete
 * and batch-delete calls. Add and Edit send typed request objects as JSON and return an untyped
 * HttpRemote. View and Del take a single string id.
 */
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote.Annotation;
using Valnetia.SDK.Remote;
using NPOI.OpenXmlFormats.Dml.Diagram;
using System.Collections.Generic;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Remote.RDTO;

namespace SeldaTro.Service
{
    [InjectRemote]
    [HttpMapping("Applet/TallyPayee")]
    public interface TallyPayeeHttpService
    {
        /// <summary>
        /// Filtering and paging arrive as six separate arguments. The accountIds value is one
        /// string rather than a collection.
        /// </summary>
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<TallyPayeeRespRO>>> List(string startTime, string endTime, string accountIds, string keyword, int pageIndex, int pageSize);

        [PostMapping("view")]
        RemoteResponse<HttpRemote<TallyPayeeRespRO>> View(string id);

        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(TallyPayeeAddReqRO tallyPayeeAddReqRo);

        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(TallyPayeeEditReqRO tallyPayeeEditTallyPayeeRemote);

        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string id);

        /// <summary>
        /// Removes several entries through one TallyDelBatchReqRO sent as JSON, whereas Del removes
        /// one entry by its string id.
        /// </summary>
        [PostMapping("delBatch", ContentType = "application/json")]
        RemoteResponse<HttpRemote> DelBatch(TallyDelBatchReqRO reqRo);
    }
}
