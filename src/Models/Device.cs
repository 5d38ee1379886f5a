using Prism.Mvvm;

namespace Configurator.Models
{
    /// <summary>
    /// Base of the devices the configurator can read and write.
    /// </summary>
    public class Device : BindableBase
    {
        protected string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, value);
            }
        }
    }
}
