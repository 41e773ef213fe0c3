/*
 * Ends the chain. Support accepts every result, and there is no state to reset. Handle shows the
 * result's Mistake text as an error toast, or a fixed retry message when Mistake is null, empty or
 * whitespace, then returns null.
 */
using SeldaTro.Model.Vo;
using Valnetia.Skin.Windows.Controls;

namespace Valnetia.Support.DialogHandler
{
    /// <summary>
    /// 链的最后一个：其他失败都提示它的错误信息
    /// </summary>
    public class MistakeDialogHandler : IDialogHandler
    {
        public bool Support(BizRemoteVo bizRemoteVo)
        {
            return true;
        }

        public void ResetState()
        {
        }

        public BizRemoteVo Handle(BizRemoteVo bizRemoteVo)
        {
            Growl.Error(string.IsNullOrWhiteSpace(bizRemoteVo.Mistake) ? "操作失败，请稍后重试" : bizRemoteVo.Mistake);
            return null;
        }
    }
}
