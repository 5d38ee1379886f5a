namespace Configurator.Models
{
    /// <summary>
    /// The panel's 121-character config record. Data is the configuration number it carries at
    /// offset 20, as decimal text: (char)5 there gives "5".
    /// </summary>
    public class PelnoNixConfig : PelnoNixRecord
    {
        protected override int Length => 121;

        protected override void Parse(string record)
        {
            Data = ((int)record[20]).ToString();
        }
    }
}
