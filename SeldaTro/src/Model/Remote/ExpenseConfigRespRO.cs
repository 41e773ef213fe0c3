/*
 * Holds one expense category with its selectable icons nested in ExpenseIconList; Serial and Sort
 * are nullable here, while ExpenseConfigVo declares Sort as a plain int, so a null Sort must be
 * given a value when copied across.
 */
using System.Collections.Generic;

namespace SeldaTro.Model.Remote
{
    public class ExpenseConfigRespRO
    {
        public int? Serial { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public int Type { get; set; }

        public int? Sort { get; set; }

        public bool IsSelected { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }

        public List<ExpenseIconRespRO> ExpenseIconList { get; set; }
    }
}
