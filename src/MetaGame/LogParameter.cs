/*
 * Struct pairing a name with a value of any type, both held in public mutable fields.
 */
namespace MetaGame
{
    public struct LogParameter
    {
        public string _name;
        public object _paramValue;

        public LogParameter(string name, object paramValue)
        {
            _name = name;
            _paramValue = paramValue;
        }
    }
}
