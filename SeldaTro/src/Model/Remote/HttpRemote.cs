/*
 * Generic response envelope with a Code, a Mistake and typed Data. The non-generic HttpRemote
 * fixes the type of Data to Object.
 */
using System;

namespace SeldaTro.Model.Remote
{
    public class HttpRemote<TRemoteEntity>
    {
        public int Code { get; set; }

        public string Mistake { get; set; }

        public TRemoteEntity Data { get; set; }
    }

    public class HttpRemote : HttpRemote<Object>
    { }
}
