using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Xunit;

namespace Configurator.Tests
{
    /// <summary>
    /// A serial line made of a pty pair from socat: Port is the configurator's end, Panel the end
    /// where a test plays the panel. Both carry one byte per character, as PelnoNix sets its port.
    /// </summary>
    public sealed class SerialLine : IDisposable
    {
        readonly Process _socat;

        public SerialPort Port { get; }

        public SerialPort Panel { get; }

        public SerialLine()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string folder = Directory.CreateTempSubdirectory("configurator-").FullName;
            string port = Path.Combine(folder, "configurator"), panel = Path.Combine(folder, "panel");
            _socat = Process.Start("socat", $"pty,raw,echo=0,link={port} pty,raw,echo=0,link={panel}");
            for (int i = 0; i < 100 && !(File.Exists(port) && File.Exists(panel)); i++)
                Thread.Sleep(50);
            Port = Open(port);
            Panel = Open(panel);
        }

        static SerialPort Open(string name)
        {
            var port = new SerialPort(name, 9600) { Encoding = Encoding.GetEncoding(28591), ReadTimeout = 2000 };
            port.Open();
            return port;
        }

        /// <summary>
        /// Waits until the configurator's end holds count characters.
        /// </summary>
        public void Arrived(int count)
        {
            for (int i = 0; i < 100 && Port.BytesToRead != count; i++)
                Thread.Sleep(20);
            Assert.Equal(count, Port.BytesToRead);
        }

        /// <summary>
        /// What the panel receives: count characters.
        /// </summary>
        public string Received(int count)
        {
            var buffer = new char[count];
            for (int read = 0; read < count;)
                read += Panel.Read(buffer, read, count - read);
            return new string(buffer);
        }

        /// <summary>
        /// Text as the panel's code page 1251 bytes, one character a byte.
        /// </summary>
        public static string Cp1251(string text)
        {
            return Encoding.Latin1.GetString(Encoding.GetEncoding(1251).GetBytes(text));
        }

        public void Dispose()
        {
            Port.Close();
            Panel.Close();
            _socat.Kill();
        }
    }

    [CollectionDefinition("serial line")]
    public class SerialLineCollection : ICollectionFixture<SerialLine>
    {
    }
}
