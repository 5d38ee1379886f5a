using CommonServiceLocator;
using Configurator.Events;
using Configurator.Models;
using Configurator.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Windows;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model for status bar user control
    /// </summary>
    public class StatusBarViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Visibility of output button
        /// </summary>
        protected Visibility _outputButtonVisibility;

        /// <summary>
        /// Is this window open
        /// </summary>
        protected bool _isOpened;

        /// <summary>
        /// View model of progress bar user control
        /// </summary>
        protected ProgressBarViewModel _progressBarViewModel;

        /// <summary>
        /// Command to stop operation
        /// </summary>
        protected DelegateCommand _stopOperationCommand;

        /// <summary>
        /// <see cref="_outputButtonVisibility"/>
        /// </summary>
        public Visibility OutputButtonVisibility
        {
            get
            {
                return _outputButtonVisibility;                
            }
            set
            {
                SetProperty(ref _outputButtonVisibility, value);                
            }
        }

        /// <summary>
        /// <see cref="_isOpened"/>
        /// </summary>
        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            set
            {
                SetProperty(ref _isOpened, value);
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnOutputVisibilityChangedEvent>().Publish(value ? Visibility.Visible : Visibility.Collapsed);
            }
        }

        /// <summary>
        /// <see cref="_progressBarViewModel"/>
        /// </summary>
        public ProgressBarViewModel ProgressBarViewModel
        {
            get
            {
                return _progressBarViewModel;
            }
            set
            {
                SetProperty(ref _progressBarViewModel, value);
            }
        }

        /// <summary>
        /// <see cref="_stopOperationCommand"/>
        /// </summary>
        public DelegateCommand StopOperationCommand
        {
            get
            {
                return _stopOperationCommand;
            }
            set
            {
                SetProperty(ref _stopOperationCommand, value);
            }
        }

        /// <summary>
        /// Constructor of the view model
        /// </summary>
        public StatusBarViewModel(ProgressBarViewModel progressBarViewModel)
        {
            StopOperationCommand = new DelegateCommand(StopOperation);

            ProgressBarViewModel = progressBarViewModel;

            // The output button starts hidden until OnOutputButtonVisibilityChangedEvent brings
            // Visible.
            OutputButtonVisibility = Visibility.Collapsed;

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnOutputButtonVisibilityChangedEvent>().Subscribe(OnOutputButtonVisibilityChanged);
            //Subscribing method <see cref="OnOutputButtonVisibilityChanged(Visibility)"/> to <see cref="OnOutputButtonVisibilityChangedEvent"/>
        }

        /// <summary>
        /// This stops the operation named in the progress bar. The device comes from
        /// DeviceService.SelectedDevice and is cast to IDevice, so that cast throws for a device
        /// that does not implement it.
        /// </summary>
        private void StopOperation()
        {
            switch (ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation)
            {
                // These literals must exactly match the Operation strings set during reading and
                // writing. Any other value, including the initial empty string, does nothing.
                case "Зчитування":
                    ((IDevice)ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice).StopRead();
                    break;

                case "Запис":
                    ((IDevice)ServiceLocator.Current.GetInstance<DeviceService>().SelectedDevice).StopWrite();
                    break;
            }
        }

        /// <summary>
        /// Handles <see cref="OnOutputButtonVisibilityChangedEvent"/>
        /// </summary>
        /// <param name="obj"></param>
        private void OnOutputButtonVisibilityChanged(Visibility obj)
        {
            if(obj == Visibility.Visible)
            //If we need to visible button
            {
                // Showing the button resets IsOpened, so the output window starts closed each time
                // the button reappears. Hiding the button leaves IsOpened unchanged.
                IsOpened = false; //Set opened <see cref="_isOpened"/> window false
            }
            OutputButtonVisibility = obj; //Making button visible and invisible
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
            // Returning true makes Prism reuse this instance for every navigation request.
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
