/*
 * Declares the print-tracking calls under Applet/TrackPrint. List pages print records by time
 * range and keyword, and Print sends a PrintTrackTemplateRDTO as JSON, getting back a list of long
 * values. The item call takes a print's long id and returns its item rows, and Detail takes one
 * item's long id.
 */
using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO.MyApp;
using SeldaTro.Model.Remote.RDTO;

namespace SeldaTro.Service
{
    [InjectRemote]
    [HttpMapping("Applet/TrackPrint")]
    public interface TrackPrintHttpService
    {
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<TrackPrintRespRO>>> List(string startTime, string endTime, string keyword, int pageIndex, int pageSize);

        [PostMapping("print", ContentType = "application/json")]
        RemoteResponse<HttpRemote<List<long>>> Print(PrintTrackTemplateRDTO printTrackTemplateRdto);

        /// <summary>
        /// Keyed by trackPrintId; Detail below is keyed by trackPrintItemId.
        /// </summary>
        [PostMapping("item")]
        RemoteResponse<HttpRemote<List<TrackPrintItemRespRO>>> item(long trackPrintId);

        [PostMapping("detail")]
        RemoteResponse<HttpRemote<TrackPrintItemRespRO>> Detail(long trackPrintItemId);
    }
}
