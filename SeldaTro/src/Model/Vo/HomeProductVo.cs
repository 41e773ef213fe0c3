/*
 * Minimal product reference carrying only a string id and a name.
 */
namespace SeldaTro.Model.Vo
{
	public class HomeProductVo
	{
		public string Id { get; set; }

		public string Name { get; set; }
	}
}
