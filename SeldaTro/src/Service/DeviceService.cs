/*
 * Returns a device identifier and keeps it in a static cache. It first tries a platform-derived
 * machine code. If that is blank, it reads an AES-encoded ID from a file under the
 * application-data folder, or generates and saves a new one when nothing usable is there.
 */
using System;
using System.IO;
using System.Text;
using SeldaTro.Utils;
using Valnetia.SDK.Inject.Annotation;
using NLog;

namespace SeldaTro.Service
{
    [InjectService]
    public class DeviceService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private const string DEVICE_FILE_NAME = "valnetiaSn.txt";
        /// <summary>
        /// Static, so all instances share one value; once it is non-blank, later calls return it
        /// without touching the platform or the file.
        /// </summary>
        private static String CacheDeviceId = string.Empty;

        public string GetDeviceId()
        {
            if (!string.IsNullOrWhiteSpace(CacheDeviceId))
                return CacheDeviceId;


            //1、根据当前平台信息获取
            CacheDeviceId = MachineCodeUtils.MacId();

            //2、获取不到则通过生成的机器码
            if (string.IsNullOrWhiteSpace(CacheDeviceId))
            {
                string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string DeviceSNFilePath = Path.Combine("galrivel", Path.Combine(AppDataPath, DEVICE_FILE_NAME));
                log.Info("机器号存放位置：" + DeviceSNFilePath);
                if (File.Exists(DeviceSNFilePath))
                {
                    string deviceEncodeId = File.ReadAllText(DeviceSNFilePath);
                    if (!string.IsNullOrWhiteSpace(deviceEncodeId))
                    {
                        CacheDeviceId = AESUtils.DecodeAES(deviceEncodeId);
                    }
                }
                // Reached when the file is missing, empty or decodes to blank. The new ID is
                // stored encoded so that the next run without a machine code reads it back.
                if (string.IsNullOrWhiteSpace(CacheDeviceId))
                {
                    CacheDeviceId = IdUtils.SimpleGuid();
                    string encodeString = AESUtils.EncodeAES(CacheDeviceId);
                    File.WriteAllText(DeviceSNFilePath, encodeString, Encoding.UTF8);
                }
            }
            return CacheDeviceId;
        }
    }
}
