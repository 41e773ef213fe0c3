/*
 * Signs in a fresh account and walks its notepad through add, list, keyword search, detail, edit
 * and remove on the in-process server. The list comes newest first, so list[1] is the earlier
 * note. After removal only the other note is listed, and asking for the removed note's detail
 * gives Flag false.
 */
using System.Linq;
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Support;
using Xunit;

namespace Valnetia.Tests.Server
{
    [Collection("Server")]
    public class NotepadTests
    {
        private readonly ServerFixture _fixture;

        public NotepadTests(ServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void NotesAreAddedListedEditedViewedAndDeleted()
        {
            _fixture.SignIn();
            var notes = GBiz.NotepadService;
            Assert.True(notes.AddNotepad(new NotepadVo { Title = "买种子", Content = "十斤" }).Flag);
            Assert.True(notes.AddNotepad(new NotepadVo { Title = "卖苹果", Content = "二十箱" }).Flag);
            var list = notes.GetAllByPage(null).Data;
            Assert.Equal(new[] { "卖苹果", "买种子" }, list.Select(n => n.Title));
            // A keyword filters by title, so only the note whose title contains it is returned.
            Assert.Equal("买种子", notes.GetAllByPage("种子").Data.Single().Title);

            var note = notes.GetDetail(list[1].Id).Data;
            note.Title = "买化肥";
            note.Content = "五袋";
            Assert.True(notes.EditNotepad(note).Flag);
            Assert.Equal("五袋", notes.GetDetail(note.Id).Data.Content);

            Assert.True(notes.Remove(note.Id).Flag);
            Assert.Equal("卖苹果", notes.GetAllByPage(null).Data.Single().Title);
            Assert.False(notes.GetDetail(note.Id).Flag);
        }
    }
}
