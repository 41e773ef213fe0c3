using System.Windows;
namespace Valnetia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class ValnetiaApp : Application
    {
    }
}
