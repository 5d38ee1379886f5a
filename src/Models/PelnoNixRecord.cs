using System;
using System.IO.Ports;
using Prism.Mvvm;

namespace Configurator.Models
{
    /// <summary>
    /// A fixed-length record of the panel at Address, read with command 0x01 and written with
    /// command 0x02 in frames like PelnoNixLine's.
    /// </summary>
    public abstract class PelnoNixRecord : BindableBase
    {
        protected long _address;
        public long Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        protected string _data = String.Empty;
        public string Data
        {
            get
            {
                return _data;
            }
            set
            {
                SetProperty(ref _data, value);
            }
        }

        /// <summary>
        /// Characters in the record, without the two check characters of its read reply.
        /// </summary>
        protected abstract int Length { get; }

        /// <summary>
        /// Sets Data from a record whose check passed.
        /// </summary>
        protected abstract void Parse(string record);

        public bool ReadRequest(SerialPort port)
        {
            // The address goes high byte first, as in PelnoNixLine.
            return Send(port, "GT" + '\x01' + (char)(Address >> 8) + (char)(Address & 0x0FF));
        }

        public string ReadResponse(SerialPort port)
        {
            string response = Receive(port, Length + 2);
            if (response != null)
            {
                response = response.Remove(Length);
                Parse(response);
            }
            return response;
        }

        public virtual bool WriteRequest(SerialPort port, string data)
        {
            return Send(port, "GT" + '\x02' + (char)(Address >> 8) + (char)(Address & 0x0FF) + data);
        }

        /// <summary>
        /// The 3-character acknowledgement, or null.
        /// </summary>
        public string WriteResponse(SerialPort port)
        {
            return Receive(port, 3);
        }

        private bool Send(SerialPort port, string request)
        {
            try
            {
                port.Write(CRC16.CRC_make(request));
                return true;
            }
            catch (Exception e) when (e is InvalidOperationException || e is ArgumentNullException || e is TimeoutException)
            {
                Console.WriteLine(e.GetType().Name + " in " + GetType().Name + " request");
                return false;
            }
        }

        /// <summary>
        /// Only a frame of exactly length characters is consumed, and returned when its check
        /// passes. Otherwise it returns null and an incomplete frame stays buffered.
        /// </summary>
        private string Receive(SerialPort port, int length)
        {
            try
            {
                if (port.BytesToRead == length)
                {
                    string response = port.ReadExisting();
                    return CRC16.CRC_check(response) ? response : null;
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            return null;
        }
    }
}
