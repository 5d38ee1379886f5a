using CommonServiceLocator;
using Configurator.Events;
using Configurator.Models;
using Configurator.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model this left menu
    /// </summary>
    public partial class LeftMenuViewModel : BindableBase
    {
        /// <summary>
        /// Visibility of device logotype and if invisible left menu
        /// </summary>
        protected Visibility _logotypeVisibility;

        /// <summary>
        /// Visibility of left menu
        /// </summary>
        protected Visibility _menuVisibility;

        /// <summary>
        /// Visibility of button "Назад"
        /// </summary>
        protected Visibility _comeBackButtonVisibility;

        /// <summary>
        /// Command of come back button
        /// </summary>
        protected DelegateCommand _comeBackButtonCommand;

        /// <summary>
        /// Selected device in configurator
        /// </summary>
        protected Device _selectedDevice;

        /// <summary>
        /// Current configurator configurator
        /// </summary>
        protected Configuration _configuration;

        /// <summary>
        /// Command to save configuration like...
        /// </summary>
        protected DelegateCommand _saveAsCommand;

        /// <summary>
        /// Commadn to save configuration
        /// </summary>
        protected DelegateCommand _saveCommand;

        /// <summary>
        /// Command to open configuration
        /// </summary>
        protected DelegateCommand _openCommand;

        /// <summary>
        /// Public property <see cref="LogotypeVisibility"/> of <see cref="_logotypeVisibility"/>
        /// </summary>
        public Visibility LogotypeVisibility
        {
            get
            {
                return _logotypeVisibility;
            }
            set
            {
                SetProperty(ref _logotypeVisibility, value);
            }
        }

        /// <summary>
        /// Public property <see cref="MenuVisibility"/> of <see cref="_menuVisibility"/>
        /// </summary>
        public Visibility MenuVisibility
        {
            get
            {
                return _menuVisibility;
            }
            set
            {
                SetProperty(ref _menuVisibility, value);
            }
        }

        /// <summary>
        /// Public property <see cref="ComeBackButtonVisibility"/> of <see cref="_comeBackButtonVisibility"/>
        /// </summary>
        public Visibility ComeBackButtonVisibility
        {
            get
            {
                return _comeBackButtonVisibility;
            }
            set
            {
                SetProperty(ref _comeBackButtonVisibility, value);
            }
        }

        /// <summary>
        /// Public property <see cref="ComeBackButtonCommand"/> of <see cref="_comeBackButtonCommand"/>
        /// </summary>
        public DelegateCommand ComeBackButtonCommand
        {
            get
            {
                return _comeBackButtonCommand;
            }
            set
            {
                SetProperty(ref _comeBackButtonCommand, value);
            }
        }

        /// <summary>
        /// Public property <see cref="SelectedDevice"/> of <see cref="_selectedDevice"/>
        /// </summary>
        public Device SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                SetProperty(ref _selectedDevice, value);
            }
        }

        /// <summary>
        /// Pubic property <see cref="Configuration"/> of <see cref="_configuration"/>
        /// </summary>
        public Configuration Configuration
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
        /// Public property <see cref="SaveAsCommand"/> of <see cref="_saveAsCommand"/>
        /// </summary>
        public DelegateCommand SaveAsCommand
        {
            get
            {
                return _saveAsCommand;
            }
            set
            {
                SetProperty(ref _saveAsCommand, value);
            }
        }

        /// <summary>
        /// Public property <see cref="SaveCommand"/> of <see cref="_saveCommand"/>
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                return _saveCommand;
            }
            set
            {
                SetProperty(ref _saveCommand, value);
            }
        }

        /// <summary>
        /// Public property <see cref="OpenCommand"/> of <see cref="_openCommand"/>
        /// </summary>
        public DelegateCommand OpenCommand
        {
            get
            {
                return _openCommand;
            }
            set
            {
                SetProperty(ref _openCommand, value);
            }
        }

        /// <summary>
        /// Constructor with parameters for subscribing to events and initialization of selected device and configuration
        /// </summary>
        /// <param name="eventAgregator">Event <see cref="IEventAggregator"/></param>
        /// <param name="deviceService">Service for working with devices <see cref="Services.DeviceService"/></param>
        /// <param name="configurationService">Service for working with configurations <see cref="Services.ConfigurationService"/></param>
        public LeftMenuViewModel(IEventAggregator eventAgregator, DeviceService deviceService, ConfigurationService configurationService)
        {
            // Configuration and SelectedDevice set below are only starting values. They are
            // refreshed in OnComeBackButtonVisibilityChanged, which SelectDeviceViewModel
            // publishes on every arrival.
            ComeBackButtonCommand = new DelegateCommand(ComeBack);

            Configuration = configurationService.SelectedConfiguration;

            SaveAsCommand = new DelegateCommand(SaveAs);

            OpenCommand = new DelegateCommand(Open);

            SaveCommand = new DelegateCommand(Save);

            SelectedDevice = deviceService.SelectedDevice;
            //Initialization <see cref="_selectedDevice"/> with selected device from <see cref="DeviceService"/>

            eventAgregator.GetEvent<OnLeftMenuVisibilityChangedEvent>().Subscribe(OnLeftMenuVisibilityChanged);
            //Subscribe handler <see cref="OnLeftMenuVisibilityChanged(Visibility)"/> to <see cref="OnLeftMenuVisibilityChangedEvent"/>
            eventAgregator.GetEvent<OnComeBackButtonVisibilityChangedEvent>().Subscribe(OnComeBackButtonVisibilityChanged);
            //Subscribe handler <see cref="OnComeBackButtonVisibilityChanged(Visibility)"/> to <see cref="OnComeBackButtonVisibilityChangedEvent"/>
        }

        /// <summary>
        /// Metod for hanlder commando <see cref="_saveCommand"/>
        /// </summary>
        protected void Save()
        {
            // File.WriteAllText creates or replaces the file at the configuration's Path, so Path
            // has to be set first, for example by Save As.
            File.WriteAllText(ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration.Path, Newtonsoft.Json.JsonConvert.SerializeObject(ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration));
            // ProgressBarViewModel's timer clears this status message 10 seconds later.
            ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Message = "Збережено";
        }

        /// <summary>
        /// Metod for hanlder commando <see cref="_saveAsCommand"/>
        /// </summary>
        protected void SaveAs()
        {
            // The filter lists only .pelnonix files. DefaultExt comes from the configuration's Type
            // and is added when the user types a name without an extension.
            Microsoft.Win32.SaveFileDialog saveFileDialog =
                new Microsoft.Win32.SaveFileDialog
                {
                    DefaultExt = ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration.Type,
                    Filter = "PelnoNix Configuration Files (.pelnonix)|*.pelnonix"
                };

            var result = saveFileDialog.ShowDialog();

            // ShowDialog returns false or null on cancel; in that case neither Path nor any file
            // changes.
            if (result == true)
            {
                // The new Path stays on the selected configuration, and a later Save writes to
                // this file.
                ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration.Path = saveFileDialog.FileName;

                File.WriteAllText(saveFileDialog.FileName, Newtonsoft.Json.JsonConvert.SerializeObject(ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration));
            }
        }

        /// <summary>
        /// Metod for hanlder commando <see cref="_openCommand"/>
        /// </summary>
        protected void Open()
        {
            Microsoft.Win32.OpenFileDialog openFileDialog =
                new Microsoft.Win32.OpenFileDialog
                {
                    Filter = "PelnoNix Configuration Files (.pelnonix)|*.pelnonix"
                };

            // On cancel the selected configuration stays as it was.
            if (openFileDialog.ShowDialog() == true)
            {
                // Path is set so that a later Save writes back to the opened file.
                ServiceLocator.Current.GetInstance<ConfigurationService>().Load(openFileDialog.FileName).Path = openFileDialog.FileName;

                ServiceLocator.Current.GetInstance<IRegionManager>().RequestNavigate("ContentRegion", "PelnoNixView");
            }
        }

        /// <summary>
        /// Method of <see cref="ComeBackButtonCommand"/> handling
        /// </summary>
        protected void ComeBack()
        {
            // This steps the ContentRegion back one journal entry. SelectDeviceViewModel shows the
            // button only when the journal's CanGoBack is true.
            ServiceLocator.Current.GetInstance<IRegionManager>().Regions["ContentRegion"].NavigationService.Journal.GoBack();
        }

        /// <summary>
        /// <see cref="OnComeBackButtonVisibilityChangedEvent"/> event handler
        /// </summary>
        /// <param name="obj">Object of Visibility with information if we want to show "logotype or come back button"</param>
        private void OnComeBackButtonVisibilityChanged(Visibility obj)
        {
            ComeBackButtonVisibility = obj;
            // The configuration and device are re-read here because this event is published on
            // navigation, which keeps the left menu in step with the services.
            Configuration = ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration;

            SelectedDevice = ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice;

            // The logotype and the come-back button are shown alternately. Visibility.Hidden
            // matches no case and leaves the logotype as it was.
            switch (obj)
            {
                case Visibility.Visible:
                    LogotypeVisibility = Visibility.Collapsed; //Hiding logotype
                    break;
                //If recieve message from event for showing come back button: hide logotype

                case Visibility.Collapsed:
                    LogotypeVisibility = Visibility.Visible; //Showing logotype
                    break;
                    //If recieve message from event for hiding come back button: show logotype
            }
        }

        /// <summary>
        /// <see cref="OnLeftMenuVisibilityChangedEvent"/> event handler
        /// </summary>
        /// <param name="obj">Object of type <see cref="System.Windows.Visibility"/> with information to visible or hide left menu in main window which has button "Назад" and device logotype</param>
        private void OnLeftMenuVisibilityChanged(Visibility obj)
        {
            MenuVisibility = obj; //Making left menu visible or hiding
        }
    }
}
