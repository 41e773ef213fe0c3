/*
 * Holds one notepad entry and matches NotepadVo property for property; Myself and Top are nullable
 * ints, not bools, so null is a third state.
 */
namespace SeldaTro.Model.Remote.RBO
{
    public class NotepadRespRO
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public int? Myself { get; set; }

        public int? Top { get; set; }

        public string UserId { get; set; }

        public string UserName { get; set; }

        public string AddTime { get; set; }

        public string LastUpdateTime { get; set; }
    }
}
