/*
 * Holds a contact group: a nullable id and sequence, a name, and timestamps kept as plain strings.
 */
using System;

namespace SeldaTro.Model.Remote.RBO
{
    public class PhoneBookGroupRespRO
    {
        public long? Id { get; set; }
        public String Name { get; set; }
        public int? Sequence { get; set; }
        public String AddTime { get; set; }
        public String LastUpdateTime { get; set; }
    }
}
