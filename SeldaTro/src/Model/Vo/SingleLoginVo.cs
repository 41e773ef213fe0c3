/*
 * Carries a numeric login status with the login time as text.
 */
namespace SeldaTro.Model.Vo
{
    public class SingleLoginVo
    {
        public int Status { get; set; }

        public string LoginTime { get; set; }
    }
}
