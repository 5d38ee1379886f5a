using CommonServiceLocator;
using Configurator.ViewModels;
using System.Windows.Controls;

namespace Configurator.Views
{
    /// <summary>
    /// Screen of a PelnoNix configuration: per address its display lines and key formula.
    /// </summary>
    public partial class PelnoNixView : UserControl
    {
        public PelnoNixView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<PelnoNixViewModel>();
        }
    }
}
