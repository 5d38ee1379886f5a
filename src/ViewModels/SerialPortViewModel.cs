using Prism.Mvvm;
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Threading;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model for serial port ComboBox
    /// </summary>
    public class SerialPortViewModel : BindableBase
    {
        /// <summary>
        /// Serial port names
        /// </summary>
        protected string[] _serialPortNames;

        /// <summary>
        /// Selected serial port
        /// </summary>
        protected string _selected;

        /// <summary>
        /// Timer for updating serial port names
        /// </summary>
        protected DispatcherTimer _timer;

        /// <summary>
        /// Public property <see cref="SerialPortNames"/> to <see cref="_serialPortNames"/>
        /// </summary>
        public string[] SerialPortNames
        {
            get
            {
                return _serialPortNames;
            }
            set
            {
                SetProperty(ref _serialPortNames, value);
            }
        }

        /// <summary>
        /// Public property <see cref="Selected"/> to <see cref="_selected"/>
        /// </summary>
        public string Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                SetProperty(ref _selected, value);
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SerialPortViewModel()
        {
            _timer = new DispatcherTimer();

            _timer.Tick += OnTimerTick;

            _timer.Interval = new TimeSpan(0, 0, 0, 1);

            // Polling starts at construction. SerialPortNames and Selected stay null until the
            // first tick one second later.
            _timer.Start();
            //Initialization of port updater timer
        }

        /// <summary>
        /// Event handler for <see cref="_timer"/> who updates <see cref="_serialPortNames"/>
        /// </summary>
        /// <param name="sender">Object, from which event has been occured</param>
        /// <param name="e">Event arguments</param>
        protected void OnTimerTick(object sender, EventArgs e)
        {
            SerialPortNames = SerialPort.GetPortNames(); // Update serial port names
            // The first port is picked only when nothing is selected yet. A user's choice is kept
            // across refreshes, even after its port leaves the list.
            if (Selected == null && SerialPortNames.Length != 0)
            {
                Selected = SerialPortNames[0]; //Update selection of serial port
            }
        }
    }
}
