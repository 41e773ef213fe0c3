/*
 * Declares the track-template contract under Applet/TrackTemplate with paged listing by keyword,
 * add, edit, view and delete. Add and Edit send request objects as JSON and return an untyped
 * HttpRemote.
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
    [HttpMapping("Applet/TrackTemplate")]
    public interface TrackTemplateHttpService
    {
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<TrackTemplateRespRO>>> List(string keyword, int pageIndex, int pageSize);

        [PostMapping("add", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Add(TrackTemplateAddReqRO trackTemplateAddTrackTemplateDto);

        [PostMapping("edit", ContentType = "application/json")]
        RemoteResponse<HttpRemote> Edit(TrackTemplateEditReqRO trackTemplateEditTrackTemplateDto);

        /// <summary>
        /// View and Del key templates by a long id, unlike the string ids used by the tally
        /// contracts.
        /// </summary>
        [PostMapping("view")]
        RemoteResponse<HttpRemote<TrackTemplateRespRO>> View(long id);

        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(long id);
    }
}
