using Prism.Mvvm;
using System;
using System.Windows;
using System.Windows.Threading;

namespace Configurator.ViewModels
{
    /// <summary>
    /// View model of progress bar user control
    /// </summary>
    public class ProgressBarViewModel : BindableBase
    {
        /// <summary>
        /// Maximum of numbers in progress bar
        /// </summary>
        protected long _maximum;

        /// <summary>
        /// Messages, wich we want to show in progress bar user control in main window
        /// </summary>
        protected string _message;

        /// <summary>
        /// Minimum numbers in progress bar
        /// </summary>
        protected long _minimum;

        /// <summary>
        /// Current value of progress bar user control
        /// </summary>
        protected int _value;

        /// <summary>
        /// Visibility of progress bar user control in main window <see cref="Visibility"/>
        /// </summary>
        protected Visibility _visibility = Visibility.Collapsed;

        /// <summary>
        /// Name of operation, if device or configurator want to show message with progress to user
        /// </summary>
        protected string _operation = string.Empty;

        /// <summary>
        /// Name of serial port used in current operation
        /// </summary>
        protected string _serialPort;

        /// <summary>
        /// Timer for disappearing messages
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Constructor of the view model
        /// </summary>
        public ProgressBarViewModel()
        {
            // The timer is created here but not started; the first non-empty Message starts it.
            timer = new DispatcherTimer();
            timer.Tick += TimerTick;
            //Initialization <see cref="timer"/>'s Tick event's handler: method <see cref="TimerTick(object, EventArgs)"/>
            timer.Interval = new TimeSpan(0, 0, 10);
            //Initialization interval for timer, in which messages will disappear on progress bar user control
        }

        /// <summary>
        /// Event handler of <see cref="timer"/>
        /// </summary>
        /// <param name="sender">Object, in which event has been taken place</param>
        /// <param name="e">Arguments of event</param>
        private void TimerTick(object sender, EventArgs e)
        {
            // The timer is not stopped here. It keeps ticking every 10 seconds, and each tick sets
            // the empty string again.
            Message = string.Empty;
            //Clear message
        }

        /// <summary>
        /// Public property <see cref="Maximum"/> to <see cref="_maximum"/>
        /// </summary>
        public long Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                SetProperty(ref _maximum, value);
            }
        }

        /// <summary>
        /// Public property <see cref="Message"/> to <see cref="_message"/>
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                SetProperty(ref _message, value);

                // Any non-empty message restarts the 10-second countdown. For example, a message
                // set at 0 s followed by another at 7 s is cleared at 17 s. An empty message
                // leaves the timer as it is.
                if (!value.Equals(string.Empty))
                {
                    if (timer.IsEnabled)
                    {
                        // Calling Stop before Start makes the countdown begin again from this
                        // message instead of from the earlier one.
                        timer.Stop();
                        timer.Start();
                    }
                    else
                    {
                        timer.Start();
                    }

                }
            }
        }

        /// <summary>
        /// Public property <see cref="Minimum"/> to <see cref="_minimum"/>
        /// </summary>
        public long Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                SetProperty(ref _minimum, value);
            }
        }

        /// <summary>
        /// Public property <see cref="Value"/> to <see cref="_value"/>
        /// </summary>
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetProperty(ref _value, value);
            }
        }

        /// <summary>
        /// Public property <see cref="Visibility"/> to <see cref="_visibility"/>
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
        /// Public property <see cref="Operation"/> to <see cref="_operation"/>
        /// </summary>
        public string Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                // StatusBarViewModel.StopOperation compares this value with fixed strings. The
                // initial empty string matches none of them.
                SetProperty(ref _operation, value);
            }
        }

        /// <summary>
        /// Public property <see cref="SerialPort"/> to <see cref="_serialPort"/>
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
    }
}
