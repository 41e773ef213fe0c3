/*
 * Turns calls on an interface into HTTP requests. Create builds one runtime type per interface,
 * under a lock. Each method of that type packs its arguments into an object array and calls Invoke
 * on the RemoteProxy held by the instance, passing the method's position in the interface's
 * GetMethods order. Invoke chooses GET or POST from the mapping attributes and encodes the
 * arguments as a query, form, multipart or JSON body. It sends the request synchronously on one
 * shared HttpClient and fills a RemoteResponse<T> from the status, reason phrase and JSON body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Valnetia.SDK.Remote.Annotation;

namespace Valnetia.SDK.Remote
{
    /// <summary>
    /// 远程接口的HTTP代理：按映射发送请求，并把应答解析为声明的类型
    /// </summary>
    public class RemoteProxy
    {
        #region 静态成员

        /// <summary>
        /// 访问令牌；返回非空值时作为请求头 AccessToken 发送
        /// </summary>
        public static Func<string> AccessToken;

        /// <summary>
        /// One client serves every proxy. A timeout surfaces as TaskCanceledException, which Invoke
        /// turns into a null result.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Cache from interface to generated type, accessed only under its own lock. Its Count also
        /// numbers the generated type names.
        /// </summary>
        private static readonly Dictionary<Type, Type> proxyTypes = new Dictionary<Type, Type>();

        /// <summary>
        /// Created on first use inside BuildProxyType, which runs only while the proxyTypes lock is
        /// held.
        /// </summary>
        private static ModuleBuilder moduleBuilder;

        #endregion

        /// <summary>
        /// Server address plus interface prefix, with no trailing slash.
        /// </summary>
        private readonly string baseUrl;

        /// <summary>
        /// Indexed by the slot number baked into each generated method, so it must list methods in
        /// the same order as the GetMethods call in BuildProxyType.
        /// </summary>
        private readonly MethodInfo[] methods;

        private RemoteProxy(string baseUrl, MethodInfo[] methods)
        {
            this.baseUrl = baseUrl;
            this.methods = methods;
        }

        #region 创建代理

        /// <summary>
        /// 为远程接口创建代理
        /// </summary>
        public static T Create<T>(string serverAddress)
        {
            return (T)Create(typeof(T), serverAddress);
        }

        /// <summary>
        /// 为远程接口创建代理
        /// </summary>
        public static object Create(Type type, string serverAddress)
        {
            Type proxyType;
            lock (proxyTypes)
            {
                if (!proxyTypes.TryGetValue(type, out proxyType))
                {
                    proxyType = BuildProxyType(type);
                    proxyTypes[type] = proxyType;
                }
            }
            // An interface without HttpMapping uses the server address alone as its base.
            string mapping = type.GetCustomAttribute<HttpMappingAttribute>()?.Value ?? string.Empty;
            // Example: "srv/" with prefix "/api/user/" gives "srv" + "/" + "api/user" =
            // "srv/api/user". With no prefix, "srv/" is trimmed to "srv". A null serverAddress
            // throws here.
            string baseUrl = (serverAddress.TrimEnd('/') + "/" + mapping.Trim('/')).TrimEnd('/');
            // The generated constructor takes the handler, so each Create call gets its own base
            // URL while sharing the cached type.
            return Activator.CreateInstance(proxyType, new RemoteProxy(baseUrl, type.GetMethods()));
        }

        /// <summary>
        /// 生成实现接口的类型：每个方法把参数交给 Invoke
        /// </summary>
        private static Type BuildProxyType(Type type)
        {
            if (moduleBuilder == null)
            {
                var assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Valnetia.SDK.RemoteProxies"), AssemblyBuilderAccess.Run);
                moduleBuilder = assemblyBuilder.DefineDynamicModule("Valnetia.SDK.RemoteProxies");
            }
            // The name is unique because the count grows only after the type is stored, so the
            // first interface IUser becomes "RemoteProxy0_IUser".
            TypeBuilder typeBuilder = moduleBuilder.DefineType("RemoteProxy" + proxyTypes.Count + "_" + type.Name, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Class, typeof(object), new[] { type });
            FieldBuilder handlerField = typeBuilder.DefineField("handler", typeof(RemoteProxy), FieldAttributes.Private | FieldAttributes.InitOnly);

            // The constructor first calls object's constructor, then stores its single argument in
            // the handler field.
            ConstructorBuilder ctor = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(RemoteProxy) });
            ILGenerator il = ctor.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, typeof(object).GetConstructor(Type.EmptyTypes));
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, handlerField);
            il.Emit(OpCodes.Ret);

            MethodInfo invoke = typeof(RemoteProxy).GetMethod(nameof(Invoke));
            MethodInfo[] methods = type.GetMethods();
            for (int i = 0; i < methods.Length; i++)
            {
                MethodInfo method = methods[i];
                Type[] parameterTypes = method.GetParameters().Select(p => p.ParameterType).ToArray();
                MethodBuilder methodBuilder = typeBuilder.DefineMethod(method.Name,
                    MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    method.ReturnType, parameterTypes);
                il = methodBuilder.GetILGenerator();
                // Each generated method pushes the handler, its own index i and a new object array
                // as the arguments of Invoke.
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, handlerField);
                il.Emit(OpCodes.Ldc_I4, i);
                il.Emit(OpCodes.Ldc_I4, parameterTypes.Length);
                il.Emit(OpCodes.Newarr, typeof(object));
                for (int j = 0; j < parameterTypes.Length; j++)
                {
                    il.Emit(OpCodes.Dup);
                    il.Emit(OpCodes.Ldc_I4, j);
                    // Argument 0 is this, so parameter j is loaded from slot j + 1. Value types
                    // are boxed so they fit in the object array.
                    il.Emit(OpCodes.Ldarg, j + 1);
                    if (parameterTypes[j].IsValueType)
                    {
                        il.Emit(OpCodes.Box, parameterTypes[j]);
                    }
                    il.Emit(OpCodes.Stelem_Ref);
                }
                il.Emit(OpCodes.Call, invoke);
                // Invoke always returns a value, so void methods discard it.
                if (method.ReturnType == typeof(void))
                {
                    il.Emit(OpCodes.Pop);
                }
                else
                {
                    // For a reference return type this acts as a cast that lets null through. A
                    // value-type return type needs a non-null result.
                    il.Emit(OpCodes.Unbox_Any, method.ReturnType);
                }
                il.Emit(OpCodes.Ret);
                // Binds the new method to the interface member; Final and NewSlot make it a
                // sealed, non-overridable implementation.
                typeBuilder.DefineMethodOverride(methodBuilder, method);
            }
            return typeBuilder.CreateType();
        }

        #endregion

        #region 调用

        /// <summary>
        /// 发送接口方法对应的请求；连接失败返回 null
        /// </summary>
        /// <param name="index">方法序号</param>
        /// <param name="args">参数</param>
        public object Invoke(int index, object[] args)
        {
            MethodInfo method = methods[index];
            var postMapping = method.GetCustomAttribute<PostMappingAttribute>();
            var getMapping = method.GetCustomAttribute<GetMappingAttribute>();
            // The path comes from PostMapping first, then GetMapping, then the method name.
            // Example: base "srv/api/user" with GetMapping("/find/") gives "srv/api/user/find".
            string url = baseUrl + "/" + (postMapping?.Value ?? getMapping?.Value ?? method.Name).Trim('/');
            ParameterInfo[] parameters = method.GetParameters();

            HttpRequestMessage request;
            // Only GetMapping yields GET. Every other method, even one with no mapping attribute,
            // is sent as POST.
            if (getMapping != null)
            {
                var fields = Fields(parameters, args);
                // Keys and values are percent-encoded. Null arguments produce no field, and when
                // no field remains the "?" is left out. Example: id = 5 adds "?id=5".
                string query = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)));
                request = new HttpRequestMessage(HttpMethod.Get, query.Length == 0 ? url : url + "?" + query);
            }
            else
            {
                request = new HttpRequestMessage(HttpMethod.Post, url);
                if (string.Equals(postMapping?.ContentType, ContentType.APPLICATION_JSON, StringComparison.OrdinalIgnoreCase))
                {
                    // Only the first argument becomes the JSON body and any others are ignored. A
                    // method without parameters sends the JSON text null.
                    request.Content = new StringContent(JsonConvert.SerializeObject(args.FirstOrDefault()), Encoding.UTF8, ContentType.APPLICATION_JSON);
                }
                else if (parameters.Any(p => p.GetCustomAttribute<ParamMappingAttribute>()?.IsFile == true))
                {
                    request.Content = Multipart(parameters, args);
                }
                else
                {
                    request.Content = new FormUrlEncodedContent(Fields(parameters, args));
                }
            }
            // The delegate is called on every request, so a refreshed token is picked up without
            // recreating proxies.
            string token = AccessToken?.Invoke();
            if (!string.IsNullOrWhiteSpace(token))
            {
                request.Headers.Add("AccessToken", token);
            }

            int statusCode;
            string description, text;
            try
            {
                // Blocks the calling thread until the response and its whole body are read. Error
                // statuses such as 404 do not throw and are returned like any other status.
                using (HttpResponseMessage response = httpClient.SendAsync(request).GetAwaiter().GetResult())
                {
                    statusCode = (int)response.StatusCode;
                    description = response.ReasonPhrase;
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            finally
            {
                // Runs on every path and also disposes the request content.
                request.Dispose();
            }

            Type returnType = method.ReturnType;
            // Any return type other than RemoteResponse<T>, void included, gets null even though
            // the request was sent.
            if (!returnType.IsGenericType || returnType.GetGenericTypeDefinition() != typeof(RemoteResponse<>))
            {
                return null;
            }
            object remoteResponse = Activator.CreateInstance(returnType);
            returnType.GetProperty(nameof(RemoteResponse<object>.StatusCode)).SetValue(remoteResponse, new HttpStatus(statusCode));
            returnType.GetProperty(nameof(RemoteResponse<object>.Description)).SetValue(remoteResponse, description);
            try
            {
                // T is the generic argument of the declared return type, so a
                // RemoteResponse<UserInfo> parses the body as UserInfo.
                returnType.GetProperty(nameof(RemoteResponse<object>.Body)).SetValue(remoteResponse, JsonConvert.DeserializeObject(text, returnType.GetGenericArguments()[0]));
            }
            catch (JsonException)
            {
            }
            return remoteResponse;
        }

        /// <summary>
        /// 参数转为字段：简单值按参数名（或 ParamMapping 名），对象展开为其公开属性
        /// </summary>
        private static List<KeyValuePair<string, string>> Fields(ParameterInfo[] parameters, object[] args)
        {
            var fields = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < parameters.Length; i++)
            {
                var paramMapping = parameters[i].GetCustomAttribute<ParamMappingAttribute>();
                // Null arguments and file parameters add no field; Multipart adds the files
                // separately.
                if (args[i] == null || paramMapping?.IsFile == true)
                {
                    continue;
                }
                // Strings, numbers, enums, dates and any collection become one field. Its name is
                // the ParamMapping name when given, otherwise the parameter name.
                if (IsSimple(args[i].GetType()) || args[i] is IEnumerable)
                {
                    fields.Add(new KeyValuePair<string, string>(paramMapping?.Value ?? parameters[i].Name, Format(args[i])));
                    continue;
                }
                // Other objects are flattened into one field per readable, non-indexed public
                // property, named after the property, so the ParamMapping name is not used.
                // Example: an argument with Name "a" and Age 3 yields Name=a and Age=3.
                foreach (PropertyInfo property in args[i].GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                {
                    object value = property.GetValue(args[i]);
                    // Null property values are skipped rather than sent as empty fields.
                    if (value != null)
                    {
                        fields.Add(new KeyValuePair<string, string>(property.Name, Format(value)));
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// 含文件的表单：文件按字段名上传，其余参数作为普通字段
        /// </summary>
        private static MultipartFormDataContent Multipart(ParameterInfo[] parameters, object[] args)
        {
            var content = new MultipartFormDataContent();
            // Plain fields come first, followed by the file parts.
            foreach (var field in Fields(parameters, args))
            {
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            }
            for (int i = 0; i < parameters.Length; i++)
            {
                var paramMapping = parameters[i].GetCustomAttribute<ParamMappingAttribute>();
                // A file parameter is sent only when its argument is a string naming an existing
                // file. Other file arguments are skipped silently, and each file is read fully
                // into memory.
                if (paramMapping?.IsFile == true && args[i] is string path && File.Exists(path))
                {
                    content.Add(new ByteArrayContent(File.ReadAllBytes(path)), paramMapping.Value ?? parameters[i].Name, Path.GetFileName(path));
                }
            }
            return content;
        }

        private static bool IsSimple(Type type)
        {
            // Unwrapping Nullable<T> makes int? count as simple, like int.
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Types such as Guid or TimeSpan are not simple, so Fields flattens them into their
            // properties.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        private static string Format(object value)
        {
            switch (value)
            {
                // String must be tested before IEnumerable, because a string is also enumerable
                // and would otherwise be JSON-quoted.
                case string text:
                    return text;
                case DateTime time:
                    // Dates use this fixed pattern with no time zone, for example "2000-01-02
                    // 13:04:05".
                    return time.ToString("yyyy-MM-dd HH:mm:ss");
                case IEnumerable _:
                case object _ when !IsSimple(value.GetType()):
                    // Collections and complex values are sent as JSON text, for example an int
                    // array of 1 and 2 becomes "[1,2]".
                    return JsonConvert.SerializeObject(value);
                default:
                    // Remaining simple values use invariant culture, so 1.5 is always "1.5". Enums
                    // give their name, and bools give "True" or "False".
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        #endregion
    }
}
