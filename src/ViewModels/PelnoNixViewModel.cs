using CommonServiceLocator;
using Configurator.Events;
using Configurator.Models;
using Configurator.Services;
using Configurator.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model of the PelnoNix configuration screen
    /// </summary>
    public class PelnoNixViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Configuration shown on the screen
        /// </summary>
        protected PelnoNixConfiguration _configuration;

        /// <summary>
        /// Command of an address's formula button
        /// </summary>
        protected DelegateCommand<PelnoNixAbstractAddress> _editFormulaCommand;

        /// <summary>
        /// <see cref="_configuration"/>
        /// </summary>
        public PelnoNixConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                SetProperty(ref _configuration, value);
            }
        }

        /// <summary>
        /// <see cref="_editFormulaCommand"/>
        /// </summary>
        public DelegateCommand<PelnoNixAbstractAddress> EditFormulaCommand
        {
            get
            {
                return _editFormulaCommand;
            }
            set
            {
                SetProperty(ref _editFormulaCommand, value);
            }
        }

        public PelnoNixViewModel()
        {
            EditFormulaCommand = new DelegateCommand<PelnoNixAbstractAddress>(EditFormula);
        }

        /// <summary>
        /// Opens the formula editor of the address's key over the main window; its Save writes the
        /// formula back to the key.
        /// </summary>
        /// <param name="address">Address whose key is edited</param>
        protected void EditFormula(PelnoNixAbstractAddress address)
        {
            new EditFormulaView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = new EditFormulaViewModel(address)
            }.ShowDialog();
        }

        #region INavigationAware's methods
        /// <summary>
        /// <see cref="INavigationAware.OnNavigatedTo(NavigationContext)"/>
        /// </summary>
        /// <param name="navigationContext"><see cref="NavigationContext"/></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            Configuration = (PelnoNixConfiguration)ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration;

            // As on device selection, this also makes LeftMenuViewModel re-read the configuration
            // and device.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnComeBackButtonVisibilityChangedEvent>().Publish(navigationContext.NavigationService.Journal.CanGoBack ? Visibility.Visible : Visibility.Collapsed);

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnHeadMenuVisibilityChangedEvent>().Publish(Visibility.Visible);

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnOutputButtonVisibilityChangedEvent>().Publish(Visibility.Visible);

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnLeftMenuVisibilityChangedEvent>().Publish(Visibility.Visible);
        }

        /// <summary>
        /// <see cref="INavigationAware.IsNavigationTarget(NavigationContext)"/>
        /// </summary>
        /// <param name="navigationContext"><see cref="NavigationContext"/></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// <see cref="INavigationAware.OnNavigatedFrom(NavigationContext)"/>
        /// </summary>
        /// <param name="navigationContext"><see cref="NavigationContext"/></param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
        #endregion
    }
}
