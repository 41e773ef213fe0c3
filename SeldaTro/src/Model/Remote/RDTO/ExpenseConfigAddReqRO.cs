/*
 * Request body for a new expense configuration: name, integer type and icon id.
 */
using System;

namespace SeldaTro.Model.Remote.RDTO
{
    public class ExpenseConfigAddReqRO
    {
        public string Name { get; set; }
        public int Type { get; set; }
        public string IconId { get; set; }
    }
}
