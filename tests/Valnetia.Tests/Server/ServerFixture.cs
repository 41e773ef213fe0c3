/*
 * A single ServerFixture is shared by every class in the Server collection; xUnit creates it once
 * for the collection. It starts the in-process server on the port of the ServerAddress setting,
 * points LiteDB at a fresh temp folder and runs GBiz.Init as the application does. Tests use
 * NewPhone and SignIn to get accounts no earlier test touched, and read SMS codes through Server.
 * Dispose stops the server and deletes the folder once the collection is done.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using SeldaTro.Support;
using SeldaTro.Utils;
using ValnetiaServer;
using Xunit;

namespace Valnetia.Tests.Server
{
    /// <summary>
    /// 共享夹具：进程内的后端服务器替身开在测试设置 ServerAddress 的端口上，GBiz.Init 与应用启动相同，LiteDB 数据目录在临时文件夹
    /// </summary>
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Static and bumped with Interlocked, so each call in the process gets a new number,
        /// padded to four digits: 1 becomes 0001.
        /// </summary>
        private static int _lastPhone;

        public StandInServer Server { get; }

        public string DataDir { get; }

        public ServerFixture()
        {
            // Started before GBiz.Init so the server is already listening when the services are
            // set up.
            Server = new StandInServer(new Uri(ConfigurationManager.AppSettings["ServerAddress"]).Port).Start();
            DataDir = Path.Combine(Path.GetTempPath(), "valnetia-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            // DataDir is set before GBiz.Init so the services open their LiteDB files in the temp
            // folder.
            DbCenterUtils.DataDir = DataDir;
            GBiz.Init();
        }

        /// <summary>
        /// 未用过的手机号
        /// </summary>
        public string NewPhone()
        {
            return "1390000" + Interlocked.Increment(ref _lastPhone).ToString("0000");
        }

        /// <summary>
        /// 在本机注册一个新账号并用密码登录（密码按注册页、登录页加密），返回手机号
        /// </summary>
        public string SignIn(string password = "pw")
        {
            var phone = NewPhone();
            var auth = GBiz.AuthorityService;
            Assert.True(auth.SendRegisterCode(phone).Flag);
            var ticket = auth.Register(phone, Server.SmsCode(phone));
            Assert.True(ticket.Flag, ticket.Mistake);
            Assert.True(auth.RegisterPassword(ticket.Data, DESUtils.EncryptDES(password, "CHANGEME"), DESUtils.EncryptDES(password, "CHANGEME")).Flag);
            var login = auth.Login(phone, AESUtils.EncodeAES(password));
            Assert.True(login.Flag, login.Mistake);
            return phone;
        }

        public void Dispose()
        {
            Server.Stop();
            Directory.Delete(DataDir, true);
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
