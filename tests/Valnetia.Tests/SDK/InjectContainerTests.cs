/*
 * Initialises the container over this test assembly and checks that a chain of [InjectProperty]
 * members is filled in. The outer service gets the container's inner service, and the inner
 * service gets the container's remote proxy for the HTTP interface. The assertions compare by
 * reference, so they pass only if Get hands out one shared instance per type.
 */
using Valnetia.SDK.Inject;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using Xunit;

namespace Valnetia.Tests.SDK
{
    /// <summary>
    /// 容器：服务唯一实例，[InjectProperty] 链（服务的属性是另一服务，其属性是远程代理）被接上
    /// </summary>
    public class InjectContainerTests
    {
        [InjectRemote]
        [HttpMapping("Applet/Chain")]
        public interface ChainHttpService
        {
            [PostMapping("ping")]
            RemoteResponse<string> Ping();
        }

        [InjectService]
        public class ChainInnerService
        {
            [InjectProperty]
            public ChainHttpService ChainHttpService { get; set; }
        }

        [InjectService]
        public class ChainOuterService
        {
            [InjectProperty]
            public ChainInnerService ChainInnerService { get; set; }
        }

        [Fact]
        public void InjectPropertyChainsAreWired()
        {
            // The loopback address on port 1 is only the base address for building the proxy; the
            // test never calls Ping, so nothing has to listen there.
            InjectContainer.Init("http://127.0.0.1:1/", typeof(InjectContainerTests).Assembly);

            var outer = InjectContainer.Get<ChainOuterService>();

            Assert.Same(InjectContainer.Get<ChainInnerService>(), outer.ChainInnerService);
            Assert.NotNull(outer.ChainInnerService.ChainHttpService);
            Assert.Same(InjectContainer.Get<ChainHttpService>(), outer.ChainInnerService.ChainHttpService);
        }
    }
}
