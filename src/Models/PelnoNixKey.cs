/*
 * Models one configurable text entry of a device on a serial port: it exchanges framed read and
 * write commands and shows the text in a shared rich text editor with token coloring. Both request
 * builders take the device address from the Addresses entry whose key equals the selected
 * configuration's Number. ReadResponse returns null unless exactly 122 bytes are waiting. When
 * they are, it maps two-letter Latin codes to Cyrillic pairs, fills Data and Operators, and colors
 * each token in the editor. WriteRequest reads the editor text back, maps the pairs back to Latin
 * and pads the payload. WriteResponse then accepts only a 3-byte reply.
 */
using CommonServiceLocator;
using Configurator.Services;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Prism.Mvvm;
using Xceed.Wpf.Toolkit;

namespace Configurator.Models
{
    /// <summary>
    /// Data ends up holding whatever the editor's Text property returns after coloring, which can
    /// differ from the plain decoded string.
    /// </summary>
    public class PelnoNixKey: BindableBase
    {
        /// <summary>
        /// Each entry pairs a configuration number string at index 0 with a boxed long address at
        /// index 1; the unboxing cast to long in the request builders needs exactly that type.
        /// </summary>
        protected List<object[]> _addresses;
        protected string _data;
        /// <summary>
        /// Tokens found by ReadResponse, each with its start index in the editor's plain text;
        /// cleared and rebuilt on every decoded read of at least five characters.
        /// </summary>
        protected List<Operator> _operators;
        public PelnoNixKey()
        {
            Operators = new List<Operator>();
        }

        /// <summary>
        /// Inserted between "01" and '=' at the start of every write payload; ReadResponse does not
        /// set it.
        /// </summary>
        public string AbstractAddress;

        /// <summary>
        /// Plain setter: replacing the list raises no change notification, unlike Data and
        /// Operators.
        /// </summary>
        public List<object[]> Addresses
        {
            get
            {
                return _addresses;
            }
            set
            {
                _addresses = value;
            }
        }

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

        public List<Operator> Operators
        {
            get
            {
                return _operators;
            }
            set
            {
                SetProperty(ref _operators, value);
            }
        }

        /// <summary>
        /// Sends a read command (function byte 0x01) for the mapped address; if Write throws one of
        /// the caught exceptions, it logs to the console and returns false.
        /// </summary>
        public bool ReadRequest(SerialPort port)
        {
            // The selected configuration must be a PelnoNixConfiguration, and exactly one entry
            // must match its Number. SingleOrDefault throws if several match, and this lookup runs
            // outside the try block, so its exceptions reach the caller.
            var address =
                Addresses.SingleOrDefault(x => (((string) x[0]).Equals(((PelnoNixConfiguration)ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration).Number)))[1];
            // Splits the address into two characters, high byte first; for example 0x1234 gives
            // '\x12' then '\x34'.
            string request = "GT" + '\x01'+ (char)((long)address >> 8) + (char) ((long)address & 0x0FF);
            // The frame passes through CRC16.CRC_make before sending; replies are checked with
            // CRC16.CRC_check.
            request = CRC16.CRC_make(request);
            try
            {
                port.Write(request);
            }
            catch (InvalidOperationException)
            {
                Console.WriteLine("InvalidOperationException in PelnoNixKey ReadRequest");
                return false;
            }
            catch (ArgumentNullException)
            {
                Console.WriteLine("ArgumentNullException in PelnoNixKey ReadRequest");
                return false;
            }
            catch (TimeoutException)
            {
                Console.WriteLine("TimeoutException in PelnoNixKey ReadRequest");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns every window of the given length with its start index, in order; n characters
        /// yield n - length + 1 windows, none if the string is shorter. For example, length 2 on
        /// "a&amp;bc" gives ("a&amp;",0), ("&amp;b",1), ("bc",2).
        /// </summary>
        private List<object[]> GetSubstrings(int length, string str)
        {
            var substrings = new List<object[]>();
            for (var i = 0; i < str.Length; i++)
            {
                if (i + length <= str.Length)
                {
                    substrings.Add(new object[]{str.Substring(i, length), i});
                }
            }
            return substrings;
        }

        /// <summary>
        /// Steps pos times forward from the first insertion position after the document start, so
        /// pos counts caret positions rather than raw document offsets; pos 0 returns that first
        /// position. ReadResponse uses it to turn a token index into a selection bound.
        /// </summary>
        public TextPointer GetTextPoint(int pos, RichTextBox rich)
        {
            TextPointer tp = rich.Document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
            int x = 0;
            while (x != pos)
            {
                tp = tp.GetNextInsertionPosition(LogicalDirection.Forward);
                x++;
            }
            return tp;
        }

        public string ReadResponse(SerialPort port)
        {
            try
            {
                // Acts only when exactly 122 bytes are waiting; any other count, such as a reply
                // still arriving, returns null and leaves Data, Operators and the editor
                // unchanged.
                if (port.BytesToRead == 122)
                {
                    string response = port.ReadExisting();
                    // A failed check returns null with nothing updated.
                    if (CRC16.CRC_check(response))
                    {
                        // Drops the last two characters, turns NULs into spaces and trims trailing
                        // spaces, so a 122-character frame leaves at most 120 characters.
                        response = response.Remove(response.Length - 2, 2);
                        response = response.Replace('\0', ' ');
                        response = response.TrimEnd(new[] {' '});
                        // A shorter result is returned without touching Data, Operators or the
                        // editor.
                        if (response.Length >= 5)
                        {
                            Operators.Clear();
                            // Skips the first five characters and shows each two-letter Latin code
                            // as its Cyrillic pair; every pair keeps two characters, so the text
                            // length is unchanged.
                            Data = response.Substring(5)
                                .Replace("Fi", "Пж")
                                .Replace("Er", "Ош")
                                .Replace("Tr", "Тр")
                                .Replace("La", "Ла")
                                .Replace("Lb", "Лб")
                                .Replace("Ac", "Ак")
                                .Replace("Vk", "Вк")
                                .Replace("Vi", "Вы");
                            Data = Data.Replace('ÿ', ' ');
                            Data = Data.TrimEnd();
                            // Replaces the whole editor content with Data in 24-point white
                            // Consolas, the base style that the passes below recolor.
                            ServiceLocator.Current.GetInstance<RichTextBox>().SelectAll();
                            ServiceLocator.Current.GetInstance<RichTextBox>().Selection.Text = Data;
                            ServiceLocator.Current.GetInstance<RichTextBox>().Selection.ApplyPropertyValue(TextElement.FontSizeProperty, 24.0);
                            ServiceLocator.Current.GetInstance<RichTextBox>().Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.White);
                            ServiceLocator.Current.GetInstance<RichTextBox>().Selection.ApplyPropertyValue(TextElement.FontFamilyProperty,new FontFamily("Consolas"));

                            // From here, Data holds the editor's Text; each coloring pass writes
                            // it back into the editor before editing and reads it again
                            // afterwards.
                            Data = ServiceLocator.Current.GetInstance<RichTextBox>().Text;

                            ServiceLocator.Current.GetInstance<RichTextBox>().SelectAll();
                            // Tokens are searched in the selection's plain text, so their
                            // positions index that text.
                            var text = ServiceLocator.Current.GetInstance<RichTextBox>().Selection.Text;
                            var substrings1 = GetSubstrings(1, text);
                            var substrings2 = GetSubstrings(2, text);
                            var substrings4 = GetSubstrings(4, text);
                            // Two-letter Cyrillic codes become ConstOperator tokens.
                            substrings2.Where(x =>
                                x[0].Equals("Пж") ||
                                x[0].Equals("Вы") ||
                                x[0].Equals("Ош") ||
                                x[0].Equals("Тр") ||
                                x[0].Equals("Ла") ||
                                x[0].Equals("Лб") ||
                                x[0].Equals("Ак") ||
                                x[0].Equals("Вк")).ToList()
                                 .ForEach(y => Operators.Add(new Operator((string)y[0], (int)y[1],
                                    Operator.OperatorType.ConstOperator)));

                            // Single '&' and '^' characters become VarOperator tokens.
                            substrings1.Where(x => x[0].Equals("&") || x[0].Equals("^")).ToList()
                                .ForEach(y => Operators.Add(new Operator((string) y[0], (int) y[1],
                                    Operator.OperatorType.VarOperator)));

                            // Every window of four digits becomes a VarLimit4 token; windows
                            // overlap, so "12345" yields "1234" at 0 and "2345" at 1.
                            substrings4.Where(x => Regex.IsMatch((string) x[0], @"\d\d\d\d")).ToList()
                                .ForEach(y => Operators.Add(new Operator((string)y[0], (int)y[1],
                                    Operator.OperatorType.VarLimit4)));
                            // A literal "****" becomes VarLimitEmpty, and these windows overlap
                            // the same way.
                            substrings4.Where(x => x[0].Equals("****")).ToList()
                                .ForEach(y => Operators.Add(new Operator((string) y[0], (int) y[1],
                                    Operator.OperatorType.VarLimitEmpty)));


                            // GetType is compared with an OperatorType value, so it is Operator's
                            // own member, not object.GetType. For each token, the loop restores
                            // the editor from Data and selects the span from GetPosition to
                            // GetPosition plus GetLength through GetTextPoint. It then colors that
                            // span and saves the result into Data, so the next token builds on it.
                            Operators.Where(x => x.GetType() == Operator.OperatorType.ConstOperator).ToList()
                                .ForEach(y =>
                                {
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Text = Data;
                                    TextPointer tp1 = GetTextPoint(y.GetPosition(), ServiceLocator.Current.GetInstance<RichTextBox>());
                                    TextPointer tp2 = GetTextPoint(y.GetPosition() + y.GetLength(), ServiceLocator.Current.GetInstance<RichTextBox>());
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Selection.Select(tp1, tp2);
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.DodgerBlue);
                                    Data = ServiceLocator.Current.GetInstance<RichTextBox>().Text;
                                });

                            // Same loop for VarOperator tokens in lime; it starts from the Data
                            // left by the constant pass, so both colorings remain.
                            Operators.Where(x => x.GetType() == Operator.OperatorType.VarOperator).ToList()
                                .ForEach(y =>
                                {
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Text = Data;
                                    TextPointer tp1 = GetTextPoint(y.GetPosition(), ServiceLocator.Current.GetInstance<RichTextBox>());
                                    TextPointer tp2 = GetTextPoint(y.GetPosition() + y.GetLength(), ServiceLocator.Current.GetInstance<RichTextBox>());
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Selection.Select(tp1, tp2);
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Lime);
                                    Data = ServiceLocator.Current.GetInstance<RichTextBox>().Text;
                                });

                            // Limit tokens are colored white, the same as the base style.
                            Operators.Where(x => x.GetType() == Operator.OperatorType.VarLimit4 ||
                                                 x.GetType() == Operator.OperatorType.VarLimitEmpty).ToList()
                                .ForEach(y =>
                                {
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Text = Data;
                                    TextPointer tp1 = GetTextPoint(y.GetPosition(), ServiceLocator.Current.GetInstance<RichTextBox>());
                                    TextPointer tp2 = GetTextPoint(y.GetPosition() + y.GetLength(), ServiceLocator.Current.GetInstance<RichTextBox>());
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Selection.Select(tp1, tp2);
                                    ServiceLocator.Current.GetInstance<RichTextBox>().Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.White);
                                    Data = ServiceLocator.Current.GetInstance<RichTextBox>().Text;
                                });
                        }
                        // Returns the trimmed frame text with its first five characters, not Data;
                        // it is also returned when it was too short to decode.
                        return response;
                    }
                    return null;
                }
            }
            catch (InvalidOperationException)
            {
                // BytesToRead or ReadExisting throws InvalidOperationException on a closed port,
                // and that case is reported as null.
                return null;
            }
            return null;
        }

        /// <summary>
        /// Sends the given text as a write command (function byte 0x02); it first goes through the
        /// editor and is read back as plain selection text, so any formatting is dropped.
        /// </summary>
        public bool WriteRequest(SerialPort port, string data)
        {
            ServiceLocator.Current.GetInstance<RichTextBox>().Text = data;

            ServiceLocator.Current.GetInstance<RichTextBox>().SelectAll();
            var text = ServiceLocator.Current.GetInstance<RichTextBox>().Selection.Text;
            if (text.Length >= 2)
            {
                // The selection text can end with a line break; one trailing Environment.NewLine
                // is removed so it is not sent.
                if (text.Substring(text.Length - 2, 2).Equals(Environment.NewLine))
                {
                    text = text.Remove(text.Length - 2, 2);
                }
            }
            if (String.IsNullOrEmpty(text))
            {
                text = String.Empty;
            }
            // For AbstractAddress "05" and text "Пж&", the payload becomes "0105=Пж&".
            text = text.Insert(0, "01" + AbstractAddress + '=');
            // Pads with NULs to 120 characters; longer text is sent without shortening.
            while (text.Length < 120)
                text += "\x00";
            // Reverses ReadResponse's mapping. Each pair keeps two characters, so the
            // 120-character padding still holds, and the example becomes "0105=Fi&" plus 112 NULs.
            text = text.Replace("Пж", "Fi");
            text = text.Replace("Ош", "Er");
            text = text.Replace("Тр", "Tr");
            text = text.Replace("Ла", "La");
            text = text.Replace("Лб", "Lb");
            text = text.Replace("Ак", "Ac");
            text = text.Replace("Вк", "Vk");
            text = text.Replace("Вы", "Vi");
            // Same lookup rules as in ReadRequest: exactly one matching entry, and its exceptions
            // reach the caller.
            var address =
               Addresses.SingleOrDefault(x => (((string)x[0]).Equals(((PelnoNixConfiguration)ServiceLocator.Current.GetInstance<ConfigurationService>().SelectedConfiguration).Number)))[1];
            string request = "GT" + '\x02' + (char)((long)address >> 8) + (char)((long)address & 0x0FF) + text;
            request = CRC16.CRC_make(request);
            try
            {
                port.Write(request);
            }
            catch (InvalidOperationException)
            {
                Console.WriteLine("InvalidOperationException in PelnoNixKey WriteRequest");
                return false;
            }
            catch (ArgumentNullException)
            {
                Console.WriteLine("ArgumentNullException in PelnoNixKey WriteRequest");
                return false;
            }
            catch (TimeoutException)
            {
                Console.WriteLine("TimeoutException in PelnoNixKey WriteRequest");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the reply unchanged when exactly 3 bytes are waiting and CRC16.CRC_check passes;
        /// otherwise it returns null, as it also does when the port throws
        /// InvalidOperationException.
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
                Console.WriteLine("InvalidOperationException in PelnoNixKey WriteResponse");
                return null;
            }
            return null;
        }
    }
}
