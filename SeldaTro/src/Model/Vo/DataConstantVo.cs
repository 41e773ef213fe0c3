/*
 * A single name and value pair, both held as plain strings.
 */
namespace SeldaTro.Model.Vo
{
    public class DataConstantVo
    {
        public string DataName { get; set; }
        public string DataValue { get; set; }
    }
}
