using CommonServiceLocator;
using Configurator.Events;
using Configurator.Models;
using Configurator.Services;
using Configurator.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.Windows;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model of device selection user control
    /// </summary>
    public class SelectDeviceViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Devices in service <see cref="DeviceService"/>
        /// </summary>
        protected ObservableCollection<Device> _devices;
        
        /// <summary>
        /// <see cref="_devices"/>
        /// </summary>
        public ObservableCollection<Device> Devices
        {
            get
            {
                return _devices;
            }
            set
            {
                SetProperty(ref _devices, value);
            }
        }

        /// <summary>
        /// Command of a device's button in the list
        /// </summary>
        protected DelegateCommand<Device> _selectDeviceCommand;

        /// <summary>
        /// <see cref="_selectDeviceCommand"/>
        /// </summary>
        public DelegateCommand<Device> SelectDeviceCommand
        {
            get
            {
                return _selectDeviceCommand;
            }
            set
            {
                SetProperty(ref _selectDeviceCommand, value);
            }
        }

        /// <summary>
        /// Constructor with parameter for initialization <see cref="_devices"/>
        /// </summary>
        /// <param name="deviceService"><see cref="DeviceService"/></param>
        public SelectDeviceViewModel(DeviceService deviceService)
        {
            // This is the same collection instance as DeviceService.Devices, so items added to or
            // removed from it there appear in the list.
            Devices = deviceService.Devices;

            SelectDeviceCommand = new DelegateCommand<Device>(SelectDevice);
        }

        /// <summary>
        /// Method of <see cref="SelectDeviceCommand"/> handling: the picked device gets a new
        /// configuration read from the shipped template, which has no Path until Save As.
        /// </summary>
        /// <param name="device">Picked device</param>
        protected void SelectDevice(Device device)
        {
            ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice = device;

            ServiceLocator.Current.GetInstance<ConfigurationService>().Load(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Template.pelnonix"));

            ServiceLocator.Current.GetInstance<IRegionManager>().RequestNavigate("ContentRegion", "PelnoNixView");
        }

        #region InavigationAware's methods
        /// <summary>
        /// <see cref="INavigationAware.OnNavigatedTo(NavigationContext)"/>
        /// </summary>
        /// <param name="navigationContext"><see cref="NavigationContext"/></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The come-back button is shown only when the ContentRegion journal holds an earlier
            // entry; on the first view there is nowhere to go back to.
            if (navigationContext.NavigationService.Journal.CanGoBack)
            {
                // This event also makes LeftMenuViewModel re-read the selected configuration and
                // device, so it is published on every arrival even when the visibility is
                // unchanged.
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnComeBackButtonVisibilityChangedEvent>().Publish(Visibility.Visible);
            }
            else
            {
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnComeBackButtonVisibilityChangedEvent>().Publish(Visibility.Collapsed);
            }

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnOutputButtonVisibilityChangedEvent>().Publish(Visibility.Collapsed);

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnOutputVisibilityChangedEvent>().Publish(Visibility.Collapsed);

            // On device selection the left menu is shown and the head menu, output panel, output
            // button and save button are hidden. Prism's default subscription runs handlers
            // synchronously on the publishing thread, so every panel is updated before this method
            // returns.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnLeftMenuVisibilityChangedEvent>().Publish(Visibility.Visible);

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnHeadMenuVisibilityChangedEvent>().Publish(Visibility.Collapsed);

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnSaveButtonVisibilityChangedEvent>().Publish(Visibility.Collapsed);
            //Hide or show left and head menu, output control and come back button in main window.
            //<see cref="OnComeBackButtonVisibilityChangedEvent"/> handler in class <see cref="LeftMenuViewModel"/>'s method <see cref="OnComeBackButtonVisibilityChanged(Visibility)"/>
            //<see cref="OnOutputButtonVisibilityChangedEvent"/> handler in class <see cref="StatusBarViewModel"/>'s method <see cref="OnOutputButtonVisibilityChanged(Visibility)"/>
            //<see cref="OnHeadMenuVisibilityChangedEvent"/> handler in class <see cref="HeadMenuViewModel"/>'s method <see cref="OnHeadMenuVisibilityChanged(Visibility)"/>
            //<see cref="OnLeftMenuVisibilityChangedEvent"/> handler in class <see cref="LeftMenuViewModel"/>'s method <see cref="OnLeftMenuVisibilityChanged(Visibility)"/>
            //<see cref="OnOutputVisibilityChangedEvent"/> handler in class <see cref="OutputViewModel"/>'s method <see cref="OnOutputVisibilityChanged(Visibility)"/>
            //<see cref="OnSaveButtonVisibilityChangedEvent"/> handler in class <see cref="BottomMenuViewModel"/>'s method <see cref="OnSaveButtonVisibilityChanged(Visibility)"/>
        }

        /// <summary>
        /// <see cref="INavigationAware.IsNavigationTarget(NavigationContext)"/>
        /// </summary>
        /// <param name="navigationContext"><see cref="NavigationContext"/></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes Prism reuse this instance, so Devices is not rebuilt on each
            // visit.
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
