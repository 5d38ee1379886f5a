using Newtonsoft.Json;

namespace Configurator.Models
{
    /// <summary>
    /// One token of a key formula: its text, its position in the formula and its type, one of the
    /// numbers in <see cref="OperatorType"/>. The fields are written to and read from
    /// configuration files.
    /// </summary>
    public class Operator
    {
        [JsonProperty("Name")]
        protected string _name;

        [JsonProperty("Position")]
        protected int _position;

        [JsonProperty("Type")]
        protected int _type;

        public Operator(string name, int position, int type)
        {
            _name = name;
            _position = position;
            _type = type;
        }

        public string GetName()
        {
            return _name;
        }

        public void SetName(string name)
        {
            _name = name;
        }

        public int GetPosition()
        {
            return _position;
        }

        public new int GetType()
        {
            return _type;
        }

        public void SetType(int type)
        {
            _type = type;
        }

        public int GetLength()
        {
            return _name.Length;
        }

        /// <summary>
        /// Token types, numbered as EditFormulaView numbers them.
        /// </summary>
        public static class OperatorType
        {
            public const int ConstOperator = 0;
            public const int VarOperator = 1;
            public const int VarLimitEmpty = 4;
            public const int VarLimit4 = 6;
        }
    }
}
