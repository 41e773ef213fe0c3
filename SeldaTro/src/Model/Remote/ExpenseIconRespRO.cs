/*
 * Holds one icon option for an expense category; its fields match ExpenseIconVo, which only adds
 * an IsChecked flag.
 */
namespace SeldaTro.Model.Remote
{
    public class ExpenseIconRespRO
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public int IconType { get; set; }

        public int Type { get; set; }

        public int Sort { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
