/*
 * Keeps the list of known devices and the one chosen from it, as bindable properties that notify
 * the screens when they change. App registers this class as a singleton, so every screen that gets
 * it from the locator shares this list and selection.
 */
using Configurator.Models;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace Configurator.Services
{
    /// <summary>
    /// The devices the configurator knows and the one in use.
    /// </summary>
    public class DeviceService : BindableBase
    {
        protected ObservableCollection<Device> _devices;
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

        protected Device _selectedDevice;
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

        public DeviceService()
        {
            // The list starts with a single PelnoNix entry, and SelectedDevice stays null until a
            // caller sets it.
            Devices = new ObservableCollection<Device> { new PelnoNix() { Name = "PelnoNix" } };
        }
    }
}
