/*
 * Checks that cancelling the top flag of a note from its detail sets Top back to 0 and moves the
 * note behind the other note in the list.
 */
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Support;
using Valnetia.Tests.Server;
using Xunit;

namespace Valnetia.Tests.MyApp
{
    /// <summary>
    /// 记事本：增删改查见 Server/NotepadTests，这里是详情框的“取消置顶”
    /// </summary>
    [Collection("Server")]
    public class NoteTests
    {
        private readonly ServerFixture _fixture;

        public NoteTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void TopNoteIsCancelledFromItsDetail()
        {
            _fixture.SignIn();
            var notes = GBiz.NotepadService;
            Assert.True(notes.AddNotepad(new NotepadVo { Title = "月底盘点", Content = "冷库", Top = 1 }).Flag);
            Assert.True(notes.AddNotepad(new NotepadVo { Title = "联系司机", Content = "周三" }).Flag);
            // Data[0] is expected to be the pinned note even though it was added first; the Top
            // check below confirms it.
            var id = notes.GetAllByPage(null).Data[0].Id;
            Assert.Equal(1, notes.GetDetail(id).Data.Top);

            Assert.True(notes.CancelTop(id).Flag);
            Assert.Equal(0, notes.GetDetail(id).Data.Top);
            // Once neither note is pinned, the cancelled note is listed second, behind the note
            // added after it.
            Assert.Equal(id, notes.GetAllByPage(null).Data[1].Id);
        }
    }
}
