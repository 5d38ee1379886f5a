using System.Collections.ObjectModel;

namespace Configurator.Models
{
    /// <summary>
    /// A PelnoNix panel's configuration: its number, its config records and its addresses.
    /// </summary>
    public class PelnoNixConfiguration : Configuration
    {
        /// <summary>
        /// Two characters, such as "05"; the second is the digit the config record carries.
        /// </summary>
        protected string _number;
        public string Number
        {
            get
            {
                return _number;
            }
            set
            {
                SetProperty(ref _number, value);
            }
        }

        protected ObservableCollection<PelnoNixConfig> _configs = new ObservableCollection<PelnoNixConfig>();
        public ObservableCollection<PelnoNixConfig> Configs
        {
            get
            {
                return _configs;
            }
            set
            {
                SetProperty(ref _configs, value);
            }
        }

        protected ObservableCollection<PelnoNixAbstractAddress> _addresses = new ObservableCollection<PelnoNixAbstractAddress>();
        public ObservableCollection<PelnoNixAbstractAddress> Addresses
        {
            get
            {
                return _addresses;
            }
            set
            {
                SetProperty(ref _addresses, value);
            }
        }

        public override string Type => "pelnonix";

        public override System.Type DeviceType => typeof(PelnoNix);
    }
}
