/*
 * Builds a shared map from types to objects: interfaces marked InjectRemote get an HTTP proxy from
 * RemoteProxy, and concrete classes marked InjectService get one instance each. After all
 * instances exist, each property marked InjectProperty on the newly created services is filled
 * from the same map. Init serializes rebuilds under a lock and publishes a finished copy, while
 * Get reads whichever map was last published, without locking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Valnetia.SDK.Inject.Annotation;
using Valnetia.SDK.Remote;

namespace Valnetia.SDK.Inject
{
    /// <summary>
    /// 注入容器：服务单例、远程代理与属性注入
    /// </summary>
    public static class InjectContainer
    {
        private static readonly object initLock = new object();

        private static Dictionary<Type, object> instances = new Dictionary<Type, object>();

        /// <summary>
        /// 扫描程序集，创建服务实例与远程代理并注入属性（再次调用时追加或替换所扫描程序集的类型）
        /// </summary>
        /// <param name="serverAddress">服务器地址</param>
        /// <param name="assemblies">要扫描的程序集</param>
        public static void Init(string serverAddress, params Assembly[] assemblies)
        {
            lock (initLock)
            {
                Register(serverAddress, assemblies);
            }
        }

        private static void Register(string serverAddress, Assembly[] assemblies)
        {
            // The copy keeps entries from earlier Init calls, and rescanned types overwrite them.
            // If GetTypes or a constructor throws, the exception escapes before the map is
            // published.
            var map = new Dictionary<Type, object>(instances);
            var created = new List<object>();
            foreach (Type type in assemblies.SelectMany(a => a.GetTypes()))
            {
                if (type.IsInterface && type.IsDefined(typeof(InjectRemoteAttribute), false))
                {
                    map[type] = RemoteProxy.Create(type, serverAddress);
                }
                else if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(InjectServiceAttribute), false))
                {
                    // The true argument lets a non-public parameterless constructor be used.
                    map[type] = Activator.CreateInstance(type, true);
                    created.Add(map[type]);
                }
            }
            // Injection runs only after the scan, so a service can receive any type found in this
            // call regardless of scan order. Proxies and instances from earlier calls are not
            // re-injected.
            foreach (object instance in created)
            {
                var properties = instance.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(p => p.IsDefined(typeof(InjectPropertyAttribute), true) && p.CanWrite);
                foreach (PropertyInfo property in properties)
                {
                    // When no entry matches, the property is set to null.
                    property.SetValue(instance, Find(map, property.PropertyType));
                }
            }
            instances = map;
        }

        /// <summary>
        /// 取得服务或远程代理
        /// </summary>
        public static T Get<T>()
        {
            return (T)Get(typeof(T));
        }

        /// <summary>
        /// 取得服务或远程代理
        /// </summary>
        public static object Get(Type type)
        {
            return Find(instances, type);
        }

        /// <summary>
        /// An exact key match wins. Otherwise the first value assignable to the type is returned,
        /// in the dictionary's enumeration order, so an interface implemented by two services can
        /// resolve to either. Null means no match.
        /// </summary>
        private static object Find(Dictionary<Type, object> map, Type type)
        {
            if (map.TryGetValue(type, out object instance))
            {
                return instance;
            }
            return map.Values.FirstOrDefault(type.IsInstanceOfType);
        }
    }
}
