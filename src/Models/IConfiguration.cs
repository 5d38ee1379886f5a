namespace Configurator.Models
{
    /// <summary>
    /// A device's configuration, as <see cref="IDevice"/> reads and writes it.
    /// </summary>
    public interface IConfiguration
    {
    }
}
