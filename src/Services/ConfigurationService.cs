using Configurator.Models;
using Prism.Mvvm;
using System.IO;

namespace Configurator.Services
{
    /// <summary>
    /// Holds the configuration the screens edit and the device reads and writes.
    /// </summary>
    public class ConfigurationService : BindableBase
    {
        protected Configuration _selectedConfiguration;
        public Configuration SelectedConfiguration
        {
            get
            {
                return _selectedConfiguration;
            }
            set
            {
                SetProperty(ref _selectedConfiguration, value);
            }
        }

        /// <summary>
        /// Reads a file in the JSON that Save writes and makes it the selected configuration.
        /// </summary>
        public PelnoNixConfiguration Load(string path)
        {
            var configuration = Newtonsoft.Json.JsonConvert.DeserializeObject<PelnoNixConfiguration>(File.ReadAllText(path));
            SelectedConfiguration = configuration;
            return configuration;
        }
    }
}
