namespace Valnetia.ViewModels.MyApp.Tally
{
    /// <summary>
    /// 付款记录视图模型（字段同收款记录）
    /// </summary>
    public class TallyPayerViewModel : TallyPayeeViewModel
    {
    }
}
