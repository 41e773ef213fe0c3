/*
 * Runs a loopback HttpListener that answers every request with a JSON Reply whose Data echoes the
 * method, raw URL, content type and body it received. Each test builds a RemoteProxy for an
 * annotated interface, calls one method and inspects the echo. This shows how the mapping turned
 * the parameters into a form body, a JSON body, a query string or a multipart upload, and how the
 * typed reply came back. xUnit makes a new instance per test, so each test gets its own listener,
 * started in the constructor and closed in Dispose. The last test points a proxy at a port nobody
 * listens on to get the null result.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Valnetia.SDK.Remote;
using Valnetia.SDK.Remote.Annotation;
using Xunit;

namespace Valnetia.Tests.SDK
{
    /// <summary>
    /// 远程代理：表单、JSON 正文、GET 查询、文件上传按映射发送，应答按声明类型返回；连不上时返回 null
    /// </summary>
    public class RemoteProxyTests : IDisposable
    {
        public class Reply<T>
        {
            public int Code { get; set; }
            public string Mistake { get; set; }
            public T Data { get; set; }
        }

        /// <summary>
        /// 服务器看到的请求
        /// </summary>
        public class Seen
        {
            public string Method { get; set; }
            public string Path { get; set; }
            public string ContentType { get; set; }
            public string Body { get; set; }
        }

        public class Item
        {
            public string Name { get; set; }
            public decimal Price { get; set; }
        }

        /// <summary>
        /// Request paths are the mapping prefix joined with the method mapping, so List goes to
        /// /Applet/Echo/list.
        /// </summary>
        [HttpMapping("Applet/Echo")]
        public interface EchoHttpService
        {
            [PostMapping("list")]
            RemoteResponse<Reply<Seen>> List(string keyword, int pageIndex, [ParamMapping("size")] int pageSize);

            [PostMapping("add", ContentType = ContentType.APPLICATION_JSON)]
            RemoteResponse<Reply<Seen>> Add(Item item);

            [GetMapping("view")]
            RemoteResponse<Reply<Seen>> View(string id, int? top);

            [PostMapping("upload")]
            RemoteResponse<Reply<Seen>> Upload([ParamMapping("imageFile", IsFile = true)] string imageFile);
        }

        /// <summary>
        /// Without an HttpMapping on the interface its paths sit directly under the base address,
        /// as /ping.
        /// </summary>
        public interface RootHttpService
        {
            [GetMapping("ping")]
            RemoteResponse<Reply<Seen>> Ping();
        }

        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Each test instance asks for its own free port for the listener prefix.
        /// </summary>
        private readonly string address = "http://127.0.0.1:" + FreePort() + "/";

        public RemoteProxyTests()
        {
            listener.Prefixes.Add(address);
            listener.Start();
            // A background thread so a GetContext that is still blocked cannot keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// Binding port 0 lets the OS choose a free port, which is read and then released so the
        /// listener, or in RefusedConnectionGivesNull nobody at all, can take it.
        /// </summary>
        private static int FreePort()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }

        /// <summary>
        /// 把看到的请求放进应答的 Data
        /// </summary>
        private void Serve()
        {
            // Loops until Dispose closes the listener; GetContext then throws and the thread
            // leaves through the catch.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var request = context.Request;
                var seen = new Seen
                {
                    Method = request.HttpMethod,
                    Path = request.RawUrl,
                    ContentType = request.ContentType,
                    Body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()
                };
                // Code 1000 is a known value the tests check to see that the answer was
                // deserialised into Reply<Seen>.
                byte[] answer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Reply<Seen> { Code = 1000, Data = seen }));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                // Closing the response ends the exchange so the proxy's call can return.
                context.Response.Close();
            }
        }

        [Fact]
        public void PostSendsFormFieldsNamedAfterParametersAndAnswersTyped()
        {
            var service = RemoteProxy.Create<EchoHttpService>(address);

            var response = service.List("苹果", 2, 30);

            Assert.True(response.StatusCode == 200);
            Assert.Equal(1000, response.Body.Code);
            Seen seen = response.Body.Data;
            Assert.Equal("POST", seen.Method);
            Assert.Equal("/Applet/Echo/list", seen.Path);
            Assert.StartsWith("application/x-www-form-urlencoded", seen.ContentType);
            // Fields come in parameter order; any '+' is turned into %20 so either space encoding
            // compares equal to EscapeDataString's form.
            Assert.Equal("keyword=" + Uri.EscapeDataString("苹果") + "&pageIndex=2&size=30", seen.Body.Replace("+", "%20"));
        }

        [Fact]
        public void JsonContentTypeSendsTheArgumentAsBody()
        {
            var service = RemoteProxy.Create<EchoHttpService>(address);

            Seen seen = service.Add(new Item { Name = "梨", Price = 2.5m }).Body.Data;

            Assert.Equal("/Applet/Echo/add", seen.Path);
            Assert.StartsWith("application/json", seen.ContentType);
            // The body is parsed back rather than compared as text, so property order and number
            // formatting do not matter.
            var item = JsonConvert.DeserializeObject<Item>(seen.Body);
            Assert.Equal("梨", item.Name);
            Assert.Equal(2.5m, item.Price);
        }

        [Fact]
        public void GetMappingSendsQueryStringWithoutNulls()
        {
            var service = RemoteProxy.Create<EchoHttpService>(address);

            // top is null and must be left out of the query, while "a b" must arrive escaped as
            // a%20b.
            Seen seen = service.View("a b", null).Body.Data;

            Assert.Equal("GET", seen.Method);
            Assert.Equal("/Applet/Echo/view?id=a%20b", seen.Path);
            Assert.Equal("/ping", RemoteProxy.Create<RootHttpService>(address).Ping().Body.Data.Path);
        }

        [Fact]
        public void FileParameterIsUploadedAsMultipart()
        {
            // A unique temp file name, deleted in finally, so no run sees another run's file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllText(file, "PNGDATA");
            try
            {
                Seen seen = RemoteProxy.Create<EchoHttpService>(address).Upload(file).Body.Data;

                Assert.StartsWith("multipart/form-data", seen.ContentType);
                // The multipart body must carry the field name, the file's own name and its
                // content.
                Assert.Contains("name=imageFile", seen.Body);
                Assert.Contains(Path.GetFileName(file), seen.Body);
                Assert.Contains("PNGDATA", seen.Body);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RefusedConnectionGivesNull()
        {
            // This port is fetched and released here without a listener, so the connection is
            // refused.
            var service = RemoteProxy.Create<EchoHttpService>("http://127.0.0.1:" + FreePort() + "/");

            // A refused connection gives null rather than an exception.
            Assert.Null(service.List("x", 1, 30));
        }
    }
}
