/*
 * Pairs a document name with its URL, both kept as plain strings.
 */
namespace SeldaTro.Model.Vo
{
	public class DocUrlVO
	{
		public string DocName { get; set; }
		public string DocUrl { get; set; }
	}
}
