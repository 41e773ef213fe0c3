/*
 * Calls service methods with a blank or missing required value and checks that each returns a
 * BizVo with Flag false and the expected message. These services are built directly with no HTTP
 * interface injected, so the test passes only if each check runs before any remote call.
 */
using SeldaTro.Model.Remote.RBO;
using SeldaTro.Model.Vo;
using SeldaTro.Service;
using Xunit;

namespace Valnetia.Tests.SeldaTro
{
    /// <summary>
    /// 服务在调用服务器之前拒绝空白的必填项（HTTP 接口未注入，调用到它就会出错）
    /// </summary>
    public class InputCheckTests
    {
        [Fact]
        public void BlankRequiredFieldsAreRefusedBeforeAnyCall()
        {
            AssertRefused("标题不能为空", new NotepadService().AddNotepad(new NotepadVo { Title = " ", Content = "正文" }));
            AssertRefused("正文不能为空", new NotepadService().AddNotepad(new NotepadVo { Title = "标题" }));
            AssertRefused("农户名称不能为空", new FarmerService().AddFarmer(new FarmerVo { Phone = "13800000000" }));
            AssertRefused("类型模式不正确", new ExpenseConfigService().AddExpenseConfig("运费", 3, "icon"));
        }

        private static void AssertRefused(string mistake, BizVo bizVo)
        {
            Assert.False(bizVo.Flag);
            Assert.Equal(mistake, bizVo.Mistake);
        }
    }
}
