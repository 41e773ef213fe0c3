using SeldaTro.Model.Vo;

namespace Valnetia.Support.DialogHandler
{
    /// <summary>
    /// 业务处理的Handler接口
    /// </summary>
    public interface IDialogHandler
    {
        /// <summary>
        /// 是否支持此Handler，如果支持就返回true，否则返回false
        /// </summary>
        bool Support(BizRemoteVo bizRemoteVo);

        /// <summary>
        /// 业务消息已经完成一个Handle，全局的状态重置，方便再次执行Handle。避免位置把control==null异常
        /// </summary>
        void ResetState();

        /// <summary>
        /// 业务处理，如果返回null，不往后传，否则会传递到下一个Handler
        /// </summary>
        BizRemoteVo Handle(BizRemoteVo bizRemoteVo);
    }
}
