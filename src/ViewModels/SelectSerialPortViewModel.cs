using Prism.Commands;
using Prism.Mvvm;
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model of serial port which could be selected when record or read device configuration process started
    /// </summary>
    public class SelectSerialPortViewModel : BindableBase
    {
        /// <summary>
        /// Serial port names
        /// </summary>
        protected string[] _serialPortNames;

        /// <summary>
        /// Index of serial port choosen by user
        /// </summary>
        protected long _selectedIndex;

        /// <summary>
        /// Choosen serial port
        /// </summary>
        protected string _serialPort;

        /// <summary>
        /// Command for close window
        /// </summary>
        protected DelegateCommand<object> _closeCommand;

        /// <summary>
        /// Timer which is update every 1 second to check for new serial ports
        /// </summary>
        private readonly DispatcherTimer _timer;

        /// <summary>
        /// <see cref="_serialPortNames"/>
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
        /// <see cref="_selectedIndex"/>
        /// </summary>
        public long SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                SetProperty(ref _selectedIndex, value);
            }
        }

        /// <summary>
        /// <see cref="_serialPort"/>
        /// </summary>
        public string SerialPort
        {
            get
            {
                return _serialPort;
            }
            set
            {
                SetProperty(ref _serialPort, value);
            }
        }

        /// <summary>
        /// <see cref="_closeCommand"/>
        /// </summary>
        public DelegateCommand<object> CloseCommand
        {
            get
            {
                return _closeCommand;
            }
            set
            {
                SetProperty(ref _closeCommand, value);
            }
        }

        /// <summary>
        /// Constructor without parameters
        /// </summary>
        public SelectSerialPortViewModel()
        {
            // This first list is the baseline the first tick compares against.
            SerialPortNames = System.IO.Ports.SerialPort.GetPortNames(); // Init serial port names

            _timer = new DispatcherTimer()
            {
                Interval = new TimeSpan(0, 0, 1)
            }; // Init timer
            _timer.Tick += Tick; // Add handleer for timer

            // Polling starts at construction, once per second, and stops when the window is closed
            // through CloseCommand.
            _timer.Start(); // Start the timer

            CloseCommand = new DelegateCommand<object>(Close); //Init close command
        }

        /// <summary>
        /// Hendler for <see cref="_closeCommand"/>
        /// </summary>
        /// <param name="obj"></param>
        private void Close(object obj)
        {
            _timer.Stop();
            ((Window)obj).Close();
            //Close window
        }

        /// <summary>
        /// Hendler for <see cref="_timer"/>
        /// </summary>
        /// <param name="sender">Object, from which event has been occured</param>
        /// <param name="e">Event arguments</param>
        private void Tick(object sender, EventArgs e)
        {
            // The new list is compared with the old one before the old one is replaced.
            // SequenceEqual is order sensitive, so the same names in another order also count as a
            // change. Any change moves the selection to index 0.
            if (!System.IO.Ports.SerialPort.GetPortNames().SequenceEqual(_serialPortNames))
            {
                SelectedIndex = 0;
            }

            SerialPortNames = System.IO.Ports.SerialPort.GetPortNames();
            //Check for new serial ports
        }
    }
}
