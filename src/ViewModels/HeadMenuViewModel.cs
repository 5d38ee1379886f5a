using CommonServiceLocator;
using Configurator.Events;
using Configurator.Models;
using Configurator.Services;
using Configurator.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Linq;
using System.Windows;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model of head menu
    /// </summary>
    public class HeadMenuViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Flag for collapsing or visibling menu
        /// </summary>
        protected Visibility _menuVisibility;

        /// <summary>
        /// Button "Файл" (File) in some windows which opens standard OS file open window
        /// </summary>
        protected DelegateCommand _fileCommand;

        /// <summary>
        /// Device, which is selected by user in selection menu in head menu
        /// </summary>
        protected Device _device;

        /// <summary>
        /// Serial port view model
        /// </summary>
        protected SerialPortViewModel _serialPortViewModel;

        /// <summary>
        /// Command to write current device configuration to device via serial port
        /// </summary>
        protected DelegateCommand _writeCommand;

        /// <summary>
        /// Command to read current device configuration from device via serial port
        /// </summary>
        protected DelegateCommand _readCommand;

        /// <summary>
        /// <see cref="_menuVisibility"/>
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
        /// <see cref="_fileCommand"/>
        /// </summary>
        public DelegateCommand FileCommand
        {
            get
            {
                return _fileCommand;
            }
            set
            {
                SetProperty(ref _fileCommand, value);
            }
        }

        /// <summary>
        /// <see cref="_device"/>
        /// </summary>
        public Device Device
        {
            get
            {
                return _device;
            }
            set
            {
                SetProperty(ref _device, value);
            }
        }

        /// <summary>
        /// <see cref="_serialPortViewModel"/>
        /// </summary>
        public SerialPortViewModel SerialPortViewModel
        {
            get
            {
                return _serialPortViewModel;
            }
            set
            {
                SetProperty(ref _serialPortViewModel, value);
            }
        }

        /// <summary>
        /// <see cref="_writeCommand"/>
        /// </summary>
        public DelegateCommand WriteCommand
        {
            get
            {
                return _writeCommand;
            }
            set
            {
                SetProperty(ref _writeCommand, value);
            }
        }

        /// <summary>
        /// <see cref="_readCommand"/>
        /// </summary>
        public DelegateCommand ReadCommand
        {
            get
            {
                return _readCommand;
            }
            set
            {
                SetProperty(ref _readCommand, value);
            }
        }

        /// <summary>
        /// Constructor with parameters for subscribing to events and initialization <see cref="SerialPortViewModel"/>
        /// </summary>
        /// <param name="eventAggregator"><see cref="IEventAggregator"/></param>
        /// <param name="serialPortViewModel"><see cref="SerialPortViewModel"/></param>
        public HeadMenuViewModel(IEventAggregator eventAggregator, SerialPortViewModel serialPortViewModel)
        {
            FileCommand = new DelegateCommand(FileCommandExecute);

            SerialPortViewModel = serialPortViewModel;

            WriteCommand = new DelegateCommand(Write);

            ReadCommand = new DelegateCommand(Read);

            // Until the first OnHeadMenuVisibilityChangedEvent arrives, the menu uses the field's
            // default, Visibility.Visible, and Device stays null.
            eventAggregator.GetEvent<OnHeadMenuVisibilityChangedEvent>().Subscribe(OnHeadMenuVisibilityChanged);
        }

        /// <summary>
        /// Method for reading current device configuration from device via serial port
        /// </summary>
        protected void Read()
        {
            // Selected is null until SerialPortViewModel's first timer tick finds a port. A read
            // started within the first second, or with no port present, ends in the message
            // dialog.
            if(SerialPortViewModel.Selected != null)
            {
                if(ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice == null)
                {
                    // The match is on the exact runtime type, so a subclass of DeviceType does not
                    // count. The found device is stored in DeviceService, so later reads, writes
                    // and StopOperation use the same instance. SingleOrDefault throws if two
                    // devices share that type.
                    ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice = ServiceLocator.Current.GetInstance<DeviceService>().Devices.Where(x => x.GetType() == ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration.DeviceType).SingleOrDefault();
                    //If current device in configurator is null: set this device is null and finding device which type is the same with as device type in configuration
                }
                ((IDevice)ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice).Read(SerialPortViewModel.Selected);
                //Read
            }
            else
            {
                // Setting Owner to the main window keeps the dialog above it. ShowDialog blocks
                // this command until the user closes the dialog.
                new MessageView()
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = new MessageViewModel()
                    {
                        Title = "Не знайдено серійних портів",
                        Message = "Програмі не вдалось знайти жоден серійний порт"
                    }
                }.ShowDialog();
                //Show dialog with message "Програмі не вдалось знайти жоден серійний порт" (The program did not find any serial ports).
            }
        }

        /// <summary>
        /// Method for writing current device configuration to device via serial port
        /// </summary>
        protected void Write()
        {
            // The port check and device lookup are the same as in Read.
            if (SerialPortViewModel.Selected != null)
            {
                if(ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice == null)
                {
                    ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice = ServiceLocator.Current.GetInstance<DeviceService>().Devices.Where(x => x.GetType() == ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration.DeviceType).SingleOrDefault();
                    //If current device in configurator is null: set this device is null and finding device which type is the same with as device type in configuration
                }
                ((IDevice)ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice).Write(ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration, SerialPortViewModel.Selected);
                //Write
            }
            else
            {
                new MessageView()
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = new MessageViewModel()
                    {
                        Title = "Не знайдено серійних портів",
                        Message = "Програмі не вдалось знайти жоден серійний порт"
                    }
                }.ShowDialog();
            }
            //Show dialog with message "Програмі не вдалось знайти жоден серійний порт" (The program did not find any serial ports).
        }

        /// <summary>
        /// Method for executing command <see cref="_fileCommand"/>
        /// </summary>
        protected void FileCommandExecute()
        {
            // Only Visibility changes here; Message, Operation and Value keep whatever they held.
            ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
            //Hiding info about any process because program is brake if there is no opened and selected device.

            ServiceLocator.Current.GetInstance<IRegionManager>().RequestNavigate("ContentRegion", "SelectDeviceView");
            //Navigating to the view of devices selection (The SelectDeviceView). Parametr "ContentRegion" is a name of region, "selectDeviceView" is a name of the view.
        }

        /// <summary>
        /// Method for handler event <see cref="OnHeadMenuVisibilityChangedEvent"/>
        /// </summary>
        /// <param name="obj"></param>
        protected void OnHeadMenuVisibilityChanged(Visibility obj)
        {
            // Device is refreshed only when the menu is shown. Hiding the menu leaves the last
            // device bound.
            if(obj == Visibility.Visible)
            //If come a message for making head menu visible
            {
                Device = ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice;
                //Selecting current device in configurator
            }
            MenuVisibility = obj;
            //Making head menu visible if parametr come from event <see cref="OnHeadMenuVisibilityChangedEvent"/> is <see cref="Visibility.Visible"/> and not visible if this parametr is <see cref="Visibility.Collapsed"/>
        }

        #region INavigationAware's methods
        /// <summary>
        /// <see cref="INavigationAware.OnNavigatedTo(NavigationContext)"/>
        /// </summary>
        /// <param name="navigationContext"><see cref="NavigationContext"/></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// <see cref="INavigationAware.IsNavigationTarget(NavigationContext)"/>
        /// </summary>
        /// <param name="navigationContext"><see cref="NavigationContext"/></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets Prism reuse this instance for every navigation request instead
            // of creating a new one.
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
