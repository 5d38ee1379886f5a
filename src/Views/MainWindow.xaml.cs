/*
 * Builds the main window: each fixed panel gets its view model from the service locator, and the
 * ContentRegion control is registered as the region App navigates to just after creating this
 * window, so that registration has to happen here first.
 */
using CommonServiceLocator;
using Configurator.ViewModels;
using Prism.Regions;
using System.Windows;

namespace Configurator.Views
{
    /// <summary>
    /// Main window: head menu, left menu, the "ContentRegion" screens, output panel and status bar.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            HeadMenu.DataContext = ServiceLocator.Current.GetInstance<HeadMenuViewModel>();
            LeftMenu.DataContext = ServiceLocator.Current.GetInstance<LeftMenuViewModel>();
            OutputPanel.DataContext = ServiceLocator.Current.GetInstance<OutputViewModel>();
            StatusBarPanel.DataContext = ServiceLocator.Current.GetInstance<StatusBarViewModel>();

            ServiceLocator.Current.GetInstance<IRegionManager>().Regions["ContentRegion"] = new Region(ContentRegion);
        }
    }
}
