/*
 * Declares an injectable remote client whose one call uploads an image and returns a string
 * result.
 */
using SeldaTro.Model.Remote;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;

namespace SeldaTro.Service
{
    /// <summary>
    /// The parameter's ParamMapping sets IsFile, marking the string argument as a file field named
    /// imageFile.
    /// </summary>
    [HttpMapping("Main/Image")]
    [InjectRemote]
    public interface ImageHttpService
    {
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="imageFile"></param>
        /// <returns></returns>
        [PostMapping("upload")]
        RemoteResponse<HttpRemote<string>> Upload([ParamMapping("imageFile", IsFile = true)] string imageFile);
    }
}
