/*
 * Declares two calls under Applet/TallyTrader: a name-filtered paged list of traders and a delete
 * by string id, which returns an untyped HttpRemote.
 */
using System.Collections.Generic;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO;

namespace SeldaTro.Service
{
    [InjectRemote]
    [HttpMapping("Applet/TallyTrader")]
    public interface TallyTraderHttpService
    {
        [PostMapping("list")]
        RemoteResponse<HttpRemote<List<TallyTraderRespRO>>> List(string name, int pageIndex, int pageSize);

        [PostMapping("del")]
        RemoteResponse<HttpRemote> Del(string id);
    }
}
