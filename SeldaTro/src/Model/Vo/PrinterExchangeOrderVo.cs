namespace SeldaTro.Model.Vo
{
    /// <summary>
    /// 打印机打印出货视图实体
    /// </summary>
    public class PrinterExchangeOrderVo
    {
    }
}
