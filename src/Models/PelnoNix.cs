/*
 * Reads or writes a device configuration over a serial port, one record at a time, driven by
 * DispatcherTimer ticks. Read or Write builds a work list from the selected PelnoNixConfiguration:
 * its configs, then each checked address's line followed by that line's detectors. They then open
 * the port, send a start sequence and start a timer. Each ReadTick or WriteTick sends a request
 * for the current item once, then polls for its response. ProgressBarViewModel.Value, starting at
 * 1, is the cursor into that list, and the fields sent, timeout, count and auto carry state
 * between the entry methods and the ticks. A run ends when the cursor passes the end of the list,
 * after 24 timeouts, or through StopRead or StopWrite.
 */
using Configurator.ViewModels;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.IO.Ports;
using Prism;
using Prism.Commands;
using Prism.Mvvm;
using DelegateCommand = Prism.Commands.DelegateCommand;
using Configurator.Services;

namespace Configurator.Models
{
    public class PelnoNix : Device, IDevice
    {
        /// <summary>
        /// Work list for the current run, rebuilt by each Read and Write call. It is always indexed
        /// with ProgressBarViewModel.Value - 1.
        /// </summary>
        List<object> list;
        /// <summary>
        /// True once the request for the current item has gone out. It is cleared when a response
        /// arrives, so the next tick sends the next item's request.
        /// </summary>
        protected bool sent;
        /// <summary>
        /// Ticks left to wait for a reply. It is set to 7 when a request is sent, so a reply must
        /// arrive within seven further ticks: about 1.4 s when reading at 200 ms and 0.7 s when
        /// writing at 100 ms.
        /// </summary>
        protected int timeout;
        /// <summary>
        /// Timeouts counted in the current run. Read and Write zero it only when not called as an
        /// automatic restart; the 24th timeout ends the run.
        /// </summary>
        protected int count;
        /// <summary>
        /// True while a timeout restart is running. The restarted Read or Write then keeps count
        /// and skips the start message. It is cleared on completion, abort or a failed open.
        /// </summary>
        protected bool auto;

        /// <summary>
        /// Creates the two timers and one unopened port, all reused by every run; the port settings
        /// are applied later by Read and Write.
        /// </summary>
        public PelnoNix()
        {
            // Both are DispatcherTimers, so the tick handlers run on the dispatcher thread and can
            // update view models directly.
            this.ReadTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };
            this.WriteTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 100) };
            this.ReadTimer.Tick += new EventHandler(ReadTick);
            this.WriteTimer.Tick += new EventHandler(WriteTick);
            this.SerialPort = new SerialPort();
        }

        /// <summary>
        /// Sends a one-character command: "GT" plus the symbol, passed through CRC16.CRC_make,
        /// whose returned string is what gets written. An IOException is handled by hiding the
        /// progress bar and logging a device-not-found error. Other exceptions, such as writing to
        /// a closed port, reach the caller.
        /// </summary>
        public void WriteChar(SerialPort port, char symbol)
        {
            string request = "GT" + symbol;
            request = CRC16.CRC_make(request);
            try
            {
                port.Write(request);
            }
            catch (System.IO.IOException)
            {
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
                ServiceLocator.Current.GetInstance<OutputService>().AddLine("Помилка: Прилад не виявлено. Перевірте правильність вказаного серійного порту. Колектор інтерфейсу USB - UART має бути підключений до порту \"Блок 0\"");
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
            }
        }
        /// <summary>
        /// Write-side step, run on every WriteTimer tick. While no request is outstanding, it sends
        /// the current item's data. After that, it counts the reply window down, and on expiry
        /// either restarts the whole write or aborts. Every tick then polls the current item's
        /// WriteResponse; a non-null reply advances the cursor, and reaching list.Count + 1
        /// finishes the run.
        /// </summary>
        private void WriteTick(object sender, EventArgs e)
        {
            if (!sent)
            {
                timeout = 7;
                // Value is 1-based, so Value - 1 is the current list index; each check below
                // re-reads it from the view model.
                if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixConfig)
                {
                    string header = "4\u0012\0\0Ò\u0004â\u009C\u0014\0þ\0ÿ\0ÿÿÿÿÿÿ";
                    char number = (ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration as PelnoNixConfiguration).Number[1];
                    // Takes the second character of the selected configuration's Number and turns
                    // that digit into the char with the same code, so Number "05" inserts (char)5
                    // after the header. A non-digit character makes int.Parse throw.
                    number = (char)int.Parse(number.ToString());
                    (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixConfig).
                        WriteRequest(this.SerialPort, header + number.ToString() + "\0ÿÿ\u0001\0ÿÿ\0\0ÿÿ\u0001\0ÿÿÿÿÿÿÀ\0ÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿÿ");
                }
                if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixLine)
                {
                    var lines = new string[] {
                                            (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixLine).Line0,
                                            (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixLine).Line1,
                                            (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixLine).Line2,
                                            (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixLine).Line3
                    };
                    for (int i = 0; i < 4; i++)
                    {
                        if (i != 3)
                            while (lines[i].Length < 20)
                                lines[i] += " ";
                        else
                            while (lines[i].Length < 19)
                                lines[i] += " ";
                    }
                    (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixLine).WriteRequest(this.SerialPort, lines[0] + lines[1] + lines[2] + lines[3]);
                }
                // A detector sends its own Data property unchanged.
                if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixDetector)
                {
                    (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixDetector).WriteRequest(this.SerialPort, (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixDetector).Data);
                }
                // Set even when the item matched none of the three types.
                sent = true;
            }
            else
            {
                timeout -= 1;
                if (timeout == 0)
                {
                    // The timer is stopped before the restart so that Write can start it again.
                    WriteTimer.Stop();
                    count += 1;
                    // Timeouts 1 to 23 rerun Write with auto set, which rebuilds the list and
                    // restarts from the first item. The 24th timeout closes the port and reports
                    // that the device was not found.
                    if (count < 24)
                    {
                        auto = true;
                        this.Write(null, this.SerialPort.PortName);
                    }
                    else
                    {
                        ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
                        ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
                        auto = false;
                        this.SerialPort.Close();
                        ServiceLocator.Current.GetInstance<OutputService>().AddLine("Помилка: Прилад не виявлено. Перевірте правильність вказаного серійного порту. Колектор інтерфейсу USB - UART має бути підключений до порту \"Блок 0\"");
                    }
                }
            }
            // The response is polled on every tick, including the tick that sent the request.
            string result = string.Empty;
            if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixConfig)
            {
                result = (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixConfig).WriteResponse(this.SerialPort);
            }
            if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixLine)
            {
                result = (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixLine).WriteResponse(this.SerialPort);
            }
            if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixDetector)
            {
                result = (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixDetector).WriteResponse(this.SerialPort);
            }
            // A null result keeps the cursor on the same item for the next tick. Any non-null
            // result advances it and lets the next request go out, including the initial empty
            // string left when the item matches none of the three types.
            if (result != null)
            {
                sent = false;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value += 1;
            }

            // Value runs from 1 to list.Count, so list.Count + 1 means every item got a reply:
            // with 5 items, the run ends when the fifth reply lifts Value to 6. Two (char)4
            // commands are sent before the port closes.
            if (ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value == list.Count() + 1)
            {
                auto = false;
                ServiceLocator.Current.GetInstance<OutputService>().AddLine("Запис завершено. Записано " + list.Count().ToString() + " записів");
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;

                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
                WriteTimer.Stop();
                this.WriteChar(this.SerialPort, (char)4);
                this.WriteChar(this.SerialPort, (char)4);
                this.SerialPort.Close();
            }
        }

        /// <summary>
        /// Read-side counterpart of WriteTick on the 200 ms timer. It sends ReadRequest for the
        /// current item, counts the reply window down, and reruns Read on timeouts 1 to 23 or
        /// aborts on the 24th. It polls ReadResponse every tick, and a reply to a config item also
        /// updates the selected configuration's Number.
        /// </summary>
        private void ReadTick(object sender, EventArgs e)
        {
            if (!sent)
            {
                // Each new request gets a fresh window of 7 ticks.
                timeout = 7;
                if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixConfig)
                {
                    (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixConfig).ReadRequest(this.SerialPort);
                }
                if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixLine)
                {
                    (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixLine).ReadRequest(this.SerialPort);
                }
                if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixDetector)
                {
                    (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixDetector).ReadRequest(this.SerialPort);
                }
                sent = true;
            }
            else
            {
                timeout -= 1;
                if (timeout == 0)
                {
                    // The timer is stopped before the restart so that Read can start it again.
                    ReadTimer.Stop();
                    count += 1;
                    if (count < 24)
                    {
                        auto = true;
                        this.Read(this.SerialPort.PortName);
                    }
                    else
                    {
                        auto = false;
                        this.SerialPort.Close();
                        ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
                        ServiceLocator.Current.GetInstance<OutputService>().AddLine("Помилка: Прилад не виявлено. Перевірте правильність вказаного серійного порту. Колектор інтерфейсу USB - UART має бути підключений до порту \"Блок 0\"");
                        ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
                    }
                }
            }
            string result = string.Empty;
            if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixConfig)
            {
                result = (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixConfig).ReadResponse(this.SerialPort);
                // The number is stored as "0" followed by the config's Data, for example Data "5"
                // gives "05". WriteTick later parses its second character back.
                if (result != null)
                    (ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration as PelnoNixConfiguration).Number = "0" + (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixConfig).Data;
            }
            if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixLine)
            {
                result = (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixLine).ReadResponse(this.SerialPort);
            }
            if (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] is PelnoNixDetector)
            {
                result = (list[ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value - 1] as PelnoNixDetector).ReadResponse(this.SerialPort);
            }
            if (result != null)
            {
                sent = false;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value += 1;
            }

            // Same completion test as WriteTick, but here the timer stops and the port closes
            // before the log and progress bar are updated.
            if (ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value == list.Count() + 1)
            {
                auto = false;
                this.ReadTimer.Stop();
                this.WriteChar(this.SerialPort, (char)4);
                this.WriteChar(this.SerialPort, (char)4);
                this.SerialPort.Close();
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
                ServiceLocator.Current.GetInstance<OutputService>().AddLine("Зчитування завершено. Зчитано " + list.Count().ToString() + " записів");

                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
            }
        }

        DispatcherTimer _readTimer;
        public DispatcherTimer ReadTimer
        {
            get
            {
                return _readTimer;
            }
            set
            {
                _readTimer = value;
            }
        }

        DispatcherTimer _writeTimer;
        public DispatcherTimer WriteTimer
        {
            get
            {
                return _writeTimer;
            }
            set
            {
                _writeTimer = value;
            }
        }

        /// <summary>
        /// A single SerialPort instance is reconfigured by every run. SerialPort rejects a PortName
        /// change while open, which is why Read and Write close it before applying settings.
        /// </summary>
        SerialPort _serialPort;
        public SerialPort SerialPort
        {
            get
            {
                return _serialPort;
            }
            set
            {
                _serialPort = value;
            }
        }

        /// <summary>
        /// Starts an asynchronous read and returns null in every case; results arrive later through
        /// ReadTick, which updates the selected configuration and the output log. The selected
        /// configuration must be a PelnoNixConfiguration, otherwise the as-cast gives null and the
        /// loops throw.
        /// </summary>
        public IConfiguration Read(string serialPort)
        {
            // A call from outside starts the timeout count at zero; an automatic restart keeps it.
            if (!auto)
                count = 0;
            sent = false;
            timeout = 7;
            try
            {
                // Errors from checking or closing the port are ignored here.
                if (this.SerialPort.IsOpen)
                {
                    try
                    {
                        this.SerialPort.Close();
                    }
                    catch (System.IO.IOException)
                    {

                    }
                }
            }
            catch (SystemException)
            {

            }

            // Settings are applied on every call, so a different port name takes effect on the
            // next run.
            this.SerialPort.PortName = serialPort;
            this.SerialPort.Encoding = System.Text.Encoding.GetEncoding(28591);
            this.SerialPort.BaudRate = 9600;
            this.SerialPort.ReadTimeout = 10000;
            this.SerialPort.WriteTimeout = 10000;
            // The list is reused between runs; clearing it drops items left by an earlier or
            // aborted run.
            if (list == null)
                list = new List<object>();
            else
                list.Clear();
            // Order matters, because the ticks process items in list order: configs first, then
            // each checked address's line directly followed by that line's detectors.
            foreach (PelnoNixConfig config in (ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration as PelnoNixConfiguration).Configs)
            {
                list.Add(config);
            }
            foreach (PelnoNixAbstractAddress address in (ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration as PelnoNixConfiguration).Addresses.Where(x => x.IsChecked))
            {
                list.Add(address.Line);
                if(address.Line.Detectors != null)
                    list.AddRange(address.Line.Detectors);
            }
            // With an empty list, no timer starts and only an error is logged.
            if (list.Count() > 0)
            {
                // Progress starts at 1 because the tick handlers use Value as a 1-based index;
                // Maximum is the item count.
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value = 1;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = "Зчитування";
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().SerialPort = this.SerialPort.PortName;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Visible;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Maximum = list.Count();
                try
                {
                    this.SerialPort.Open();
                    // The framed "GT" plus (char)3 string is written four times, then four more
                    // frames go out through WriteChar. The timer starts only after this whole
                    // sequence.
                    string str = "GT" + (Char)3;
                    str = CRC16.CRC_make(str);
                    this.SerialPort.Write(str);
                    CRC16.CRC_make(str);
                    this.SerialPort.Write(str);
                    CRC16.CRC_make(str);
                    this.SerialPort.Write(str);
                    CRC16.CRC_make(str);
                    this.SerialPort.Write(str);
                    this.WriteChar(this.SerialPort, (char)3);
                    this.WriteChar(this.SerialPort, (char)3);
                    this.WriteChar(this.SerialPort, (char)3);
                    this.WriteChar(this.SerialPort, (char)3);

                    ReadTimer.Start();
                    // Automatic restarts do not log a second start message.
                    if (!auto)
                        ServiceLocator.Current.GetInstance<OutputService>().AddLine("Розпочато зчитування " + list.Count().ToString() + " записів");
                }
                catch (Exception)
                {
                    auto = false;
                    ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
                    ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
                    ServiceLocator.Current.GetInstance<OutputService>().AddLine("Помилка: Немає доступу до порту");
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<OutputService>().AddLine("Помилка: Не обрано жодного запису для зчитування");
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
            }
            return null;
        }

        /// <summary>
        /// Write counterpart of Read. The data comes from the selected configuration through the
        /// work list, and WriteTick's automatic restart passes null for configuration. It returns
        /// false in every case; progress and the outcome are reported only through the view model
        /// and the log.
        /// </summary>
        public bool Write(IConfiguration configuration, string serialPort)
        {
            if (!auto)
                count = 0;
            // timeout is not reset here because, with sent cleared, the first tick sets it to 7
            // when it sends.
            sent = false;
            try
            {
                this.SerialPort.Close();
            }
            catch (System.IO.IOException)
            {
                //ignore
            }
            catch (UnauthorizedAccessException)
            {
                //case when SerialPort is used by another app
            }
            this.SerialPort.PortName = serialPort;
            this.SerialPort.Encoding = System.Text.Encoding.GetEncoding(28591);
            this.SerialPort.BaudRate = 9600;
            this.SerialPort.ReadTimeout = 10000;
            this.SerialPort.WriteTimeout = 10000;
            if (list == null)
                list = new List<object>();
            else
                list.Clear();
            foreach (PelnoNixConfig config in (ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration as PelnoNixConfiguration).Configs)
            {
                list.Add(config);
            }
            foreach (PelnoNixAbstractAddress address in (ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration as PelnoNixConfiguration).Addresses.Where(x => x.IsChecked))
            {
                list.Add(address.Line);
                if (address.Line.Detectors != null)
                    list.AddRange(address.Line.Detectors);
            }
            if (list.Count() > 0)
            {
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Value = 1;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = "Запис";
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().SerialPort = this.SerialPort.PortName;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Visible;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Maximum = list.Count();

                try
                {
                    // As in Read, a failure is reported as no access to the port.
                    this.SerialPort.Open();
                    // Only the four WriteChar frames come before the write timer; the raw frames
                    // Read writes first are not sent here.
                    this.WriteChar(this.SerialPort, (char)3);
                    this.WriteChar(this.SerialPort, (char)3);
                    this.WriteChar(this.SerialPort, (char)3);
                    this.WriteChar(this.SerialPort, (char)3);
                    WriteTimer.Start();
                    if (!auto)
                        ServiceLocator.Current.GetInstance<OutputService>().AddLine("Розпочато запис " + list.Count().ToString() + " записів");

                }
                catch (Exception)
                {
                    auto = false;
                    ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
                    ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
                    ServiceLocator.Current.GetInstance<OutputService>().AddLine("Помилка: Немає доступу до порту");
                }
            }
            else
            {
                ServiceLocator.Current.GetInstance<OutputService>().AddLine("Помилка: Не обрано жодного запису");
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
                ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
            }
            return false;
        }

        /// <summary>
        /// Cancels a running read. Clearing auto prevents any further restart, then the timer
        /// stops, two (char)4 commands are sent and the port closes. If the port is already closed,
        /// the exception from writing reaches the caller, because WriteChar catches only
        /// IOException.
        /// </summary>
        public bool StopRead()
        {
            this.auto = false;
            ReadTimer.Stop();
            this.WriteChar(this.SerialPort, (char)4);
            this.WriteChar(this.SerialPort, (char)4);
            this.SerialPort.Close();
            ServiceLocator.Current.GetInstance<OutputService>().AddLine("Зчитування перервано");
            ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
            ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
            return true;
        }
        /// <summary>
        /// Same steps as StopRead, applied to the write timer.
        /// </summary>
        public bool StopWrite()
        {
            this.auto = false;
            WriteTimer.Stop();
            this.WriteChar(this.SerialPort, (char)4);
            this.WriteChar(this.SerialPort, (char)4);
            this.SerialPort.Close();
            ServiceLocator.Current.GetInstance<OutputService>().AddLine("Запис перервано");
            ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Visibility = Visibility.Collapsed;
            ServiceLocator.Current.GetInstance<ProgressBarViewModel>().Operation = string.Empty;
            return true;
        }
    }
}
