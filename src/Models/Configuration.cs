using Prism.Mvvm;

namespace Configurator.Models
{
    /// <summary>
    /// Base of configurations: the file it was saved to or opened from, its file extension and the
    /// device it belongs to.
    /// </summary>
    public abstract class Configuration : BindableBase, IConfiguration
    {
        protected string _path;
        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                SetProperty(ref _path, value);
            }
        }

        /// <summary>
        /// File extension of saved configurations.
        /// </summary>
        public abstract string Type { get; }

        /// <summary>
        /// Type of the device this configuration is read from and written to.
        /// </summary>
        public abstract System.Type DeviceType { get; }
    }
}
