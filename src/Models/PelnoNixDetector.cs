namespace Configurator.Models
{
    /// <summary>
    /// A detector's 20-character record, NUL-padded on write and trimmed of NULs on read.
    /// </summary>
    public class PelnoNixDetector : PelnoNixRecord
    {
        protected override int Length => 20;

        protected override void Parse(string record)
        {
            Data = record.TrimEnd('\0');
        }

        public override bool WriteRequest(System.IO.Ports.SerialPort port, string data)
        {
            return base.WriteRequest(port, data.PadRight(Length, '\0'));
        }
    }
}
