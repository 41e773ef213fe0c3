/*
 * Declares one parameterless POST call, video, under Applet/TrackSys that returns a string result
 * wrapped in RemoteResponse and HttpRemote.
 */
using SeldaTro.Model.Remote;
using SeldaTro.Model.Remote.RBO.MyApp;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    [InjectRemote]
    [HttpMapping("Applet/TrackSys")]
    public interface TrackSysHttpService
    {
        [PostMapping("video")]
        RemoteResponse<HttpRemote<string>> Video();
    }
}
