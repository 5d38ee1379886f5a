/*
 * Models a four-line, 20-column text block on a device at a fixed serial address, read and written
 * as 80-character frames. ReadRequest and WriteRequest send function byte 0x01 or 0x02 followed by
 * the two address characters. ReadResponse decodes only when exactly 82 bytes are waiting, and
 * WriteResponse only when exactly 3 are. Text travels as Windows-1251 bytes, one per character, so
 * both directions convert between that code page and Latin-1. ReadResponse splits the decoded text
 * into Line0 to Line3.
 */
using System;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Text;
using Prism.Mvvm;

namespace Configurator.Models
{
    public class PelnoNixLine: BindableBase
    {
        public PelnoNixLine() { }

        /// <summary>
        /// Sent as two characters, Address &gt;&gt; 8 and then the low byte; for 0x0102 these are
        /// '\x01' and '\x02'. The setter raises no change notification.
        /// </summary>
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

        /// <summary>
        /// The line fields start as empty strings before any read.
        /// </summary>
        protected string _line0 = String.Empty;
        public string Line0
        {   
            get
            {
                return _line0;
            }
            set
            {
                SetProperty(ref _line0, value);
            }
        }

        protected string _line1 = String.Empty;
        public string Line1
        {
            get
            {
                return _line1;
            }
            set
            {
                SetProperty(ref _line1, value);
            }
        }

        protected string _line2 = String.Empty;
        public string Line2
        {
            get
            {
                return _line2;
            }
            set
            {
                SetProperty(ref _line2, value);
            }
        }

        protected string _line3 = String.Empty;
        public string Line3
        {
            get
            {
                return _line3;
            }
            set
            {
                SetProperty(ref _line3, value);
            }
        }

        protected ObservableCollection<PelnoNixDetector> _detectors;
        public ObservableCollection<PelnoNixDetector> Detectors
        {
            get
            {
                return _detectors;
            }
            set
            {
                SetProperty(ref _detectors, value);
            }
        }

        /// <summary>
        /// Builds "GT", 0x01 and the address characters, passes the frame through CRC16.CRC_make
        /// and writes it; if Write throws a caught exception, it logs and returns false.
        /// </summary>
        public bool ReadRequest(SerialPort port)
        {
            string request = "GT" + '\x01' + (char)(Address >> 8) + (char)(Address & 0x0FF);
            request = CRC16.CRC_make(request);
            try
            {
                port.Write(request);
                return true;
            }
            catch (InvalidOperationException)
            {
                Console.WriteLine("InvalidOperationException in PelnoNixLine ReadRequest");
                return false;
            }
            catch (ArgumentNullException)
            {
                Console.WriteLine("ArgumentNullException in PelnoNixLine ReadRequest");
                return false;
            }
            catch (TimeoutException)
            {
                Console.WriteLine("TimeoutException in PelnoNixLine ReadRequest");
                return false;
            }
        }

        public string ReadResponse(SerialPort port)
        {
            try
            {
                // Only an exactly 82-byte buffer is decoded; any other count returns null without
                // touching the lines.
                if (port.BytesToRead == 82)
                {
                    string response = port.ReadExisting();
                    if (CRC16.CRC_check(response))
                    {
                        // Drops the last three characters, leaving 79 for the text.
                        response = response.Remove(response.Length - 3, 3);
                        // Latin-1 turns each character back into the byte it carried, and
                        // Windows-1251 decodes those bytes as Cyrillic; for example, byte 0xC0
                        // arrives as 'À' and becomes 'А'.
                        response = Encoding.GetEncoding(1251).GetString(
                            Encoding.GetEncoding(28591).GetBytes(
                                response.ToCharArray()));
                        response = response.Replace('\x00', ' ');

                        // Lines are 20-character slices at 0, 20 and 40, and the fourth takes only
                        // 19 because 79 characters remain; trailing spaces, including former NULs,
                        // are trimmed.
                        Line0 = response.Substring(0, 20).TrimEnd(new[] {' '});
                        Line1 = response.Substring(20, 20).TrimEnd(new[] {' '});
                        Line2 = response.Substring(40, 20).TrimEnd(new[] {' '});
                        Line3 = response.Substring(60, 19).TrimEnd(new[] {' '});
                        // Returns the whole converted text, with NULs already turned into spaces.
                        return response;
                    }
                    return null;
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            return null;
        }

        public bool WriteRequest(SerialPort port, string data)
        {
            // Reverse conversion: each character is encoded in Windows-1251 and each byte becomes
            // one Latin-1 character, so one text character stays one frame character. Characters
            // with no 1251 code go through the encoding's fallback.
            data = Encoding.GetEncoding(28591).GetString(Encoding.GetEncoding(1251).GetBytes(data.ToCharArray()));
            // Empty text is sent as 80 NULs.
            if (String.IsNullOrEmpty(data))
            {
                data = String.Empty;
                while (data.Length < 80)
                    data += "\x00";
                var req ="GT" + '\x02' + (char) (Address >> 8) + (char)(Address & 0x0FF) + data;
                req = CRC16.CRC_make(req);
                try
                {
                    port.Write(req);
                    return true;
                }
                catch (InvalidOperationException)
                {
                    Console.WriteLine("InvalidOperationException in PelnoNixLine WriteRequest");
                    return false;
                }
                catch (ArgumentNullException)
                {
                    Console.WriteLine("ArgumentNullException in PelnoNixLine WriteRequest");
                    return false;
                }
                catch (TimeoutException)
                {
                    Console.WriteLine("TimeoutException in PelnoNixLine WriteRequest");
                    return false;
                }
            }
            // Pads with NULs to 80 characters, so "ABC" becomes "ABC" plus 77 NULs; longer text is
            // sent as it is.
            while (data.Length < 80)
                data += "\x00";
            var request = "GT" + '\x02' + (char)(Address >> 8) + (char)(Address & 0x0FF) + data;
            request = CRC16.CRC_make(request);
            try
            {
                port.Write(request);
                return true;
            }
            catch (InvalidOperationException)
            {
                Console.WriteLine("InvalidOperationException in PelnoNixLine WriteRequest");
                return false;
            }
            catch (ArgumentNullException)
            {
                Console.WriteLine("ArgumentNullException in PelnoNixLine WriteRequest");
                return false;
            }
            catch (TimeoutException)
            {
                Console.WriteLine("TimeoutException in PelnoNixLine WriteRequest");
                return false;
            }

        }

        /// <summary>
        /// Returns the reply when exactly 3 bytes are waiting and CRC16.CRC_check passes;
        /// otherwise, or if the port throws InvalidOperationException, it returns null.
        /// </summary>
        public string WriteResponse(SerialPort port)
        {
            try
            {
                if (port.BytesToRead == 3)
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
