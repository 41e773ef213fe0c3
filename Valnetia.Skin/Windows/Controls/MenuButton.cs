using System.Windows.Controls;

namespace Valnetia.Skin.Windows.Controls
{
    /// <summary>
    /// 菜单按钮：左侧菜单中的一项，点击触发 Click
    /// </summary>
    public class MenuButton : Button
    {
    }
}
