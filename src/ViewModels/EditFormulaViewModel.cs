using Prism.Mvvm;
using Configurator.Models;
using CommonServiceLocator;
using Configurator.Services;

namespace Configurator.ViewModels
{
    /// <summary>
    /// Class of view model of edit formula window
    /// </summary>
    public class EditFormulaViewModel : BindableBase
    {
        /// <summary>
        /// Name of address which we want to edit
        /// </summary>
        protected PelnoNixAbstractAddress _address;

        /// <summary>
        /// Edited PelnoNix configuration
        /// </summary>
        protected PelnoNixConfiguration _configuration;

        /// <summary>
        /// <see cref="_address"/>
        /// </summary>
        public PelnoNixAbstractAddress Address
        {
            get
            {
                return _address;
            }
            set
            {
                SetProperty(ref _address, value);
            }
        }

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
        /// Constructor with parameter for initialization <see cref="_address"/>
        /// </summary>
        /// <param name="address"><see cref="Address"/></param>
        public EditFormulaViewModel(PelnoNixAbstractAddress address)
        {
            // The address and configuration are read once here; a later change of the selected
            // configuration does not reach this view model.
            Address = address;

            // The cast throws InvalidCastException unless the selected configuration is a
            // PelnoNixConfiguration, so this window needs one to be selected before it is created.
            Configuration = (PelnoNixConfiguration)ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration;

            //Initialization <see cref="_configuration"/> with current device configurator configuration
        }
    }
}
