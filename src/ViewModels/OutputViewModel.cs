using CommonServiceLocator;
using Configurator.Events;
using Configurator.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Linq;
using System.Windows;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model for user control for showing output data from any sources
    /// </summary>
    public class OutputViewModel : BindableBase
    {
        /// <summary>
        /// Visibility of output control
        /// </summary>
        protected Visibility _visibility;

        /// <summary>
        /// Service for writing output data
        /// </summary>
        protected OutputService _outputService;

        /// <summary>
        /// Command to clear all data in output control
        /// </summary>
        protected DelegateCommand _clearAllCommand;

        /// <summary>
        /// <see cref="_visibility"/>
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                SetProperty(ref _visibility, value);
            }
        }

        /// <summary>
        /// <see cref="_outputService"/>
        /// </summary>
        public OutputService OutputService
        {
            get
            {
                return _outputService;
            }
            set
            {
                SetProperty(ref _outputService, value);
            }
        }

        /// <summary>
        /// <see cref="_clearAllCommand"/>
        /// </summary>
        public DelegateCommand ClearAllCommand
        {
            get
            {
                return _clearAllCommand;
            }
            set
            {
                SetProperty(ref _clearAllCommand, value);
            }
        }

        /// <summary>
        /// Constructor with parameter <see cref="_outputService"/>
        /// </summary>
        /// <param name="outputService"><see cref="_outputService"/></param>
        public OutputViewModel(OutputService outputService)
        {
            OutputService = outputService;

            // The panel stays collapsed until OnOutputVisibilityChangedEvent brings Visible.
            // SelectDeviceViewModel collapses it again on every visit.
            Visibility = Visibility.Collapsed;

            ClearAllCommand = new DelegateCommand(ClearAll);

            // Prism's default Subscribe holds the handler by a weak reference, so the subscription
            // ends when this view model is collected.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<OnOutputVisibilityChangedEvent>().Subscribe(OnOutputVisibilityChanged);
        }

        /// <summary>
        /// Method of <see cref="_clearAllCommand"/> handling
        /// </summary>
        protected void ClearAll()
        {
            // All accumulated output text is removed at once; there is no partial clear.
            ServiceLocator.Current.GetInstance<OutputService>().Text = string.Empty;
            //Clear any data in output control
        }

        /// <summary>
        /// <see cref="OnOutputVisibilityChangedEvent"/> event handler
        /// </summary>
        /// <param name="obj">Visibility of object</param>
        protected void OnOutputVisibilityChanged(Visibility obj)
        {
            Visibility = obj;
            //Set visibility <see cref="Visibility"/>
        }
    }
}
