namespace Configurator.Models
{
    /// <summary>
    /// Reads and writes a configuration over a serial port.
    /// </summary>
    public interface IDevice
    {
        IConfiguration Read(string serialPort);

        bool Write(IConfiguration configuration, string serialPort);

        bool StopRead();

        bool StopWrite();
    }
}
