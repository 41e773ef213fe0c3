/*
 * Stores an account name as a LiteDB document.
 */
using LiteDB;
using System;

namespace SeldaTro.Model.Lite
{
    public class RememberNameLite
    {
        /// <summary>
        /// BsonId makes this Guid the document's key.
        /// </summary>
        [BsonId]
        public Guid Id { get; set; }

        public string AccountName { get; set; }
    }
}
