using CommonServiceLocator;
using Configurator.ViewModels;
using System.Windows.Controls;

namespace Configurator.Views
{
    /// <summary>
    /// Screen listing the devices to pick from.
    /// </summary>
    public partial class SelectDeviceView : UserControl
    {
        public SelectDeviceView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<SelectDeviceViewModel>();
        }
    }
}
