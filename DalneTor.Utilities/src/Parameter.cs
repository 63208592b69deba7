namespace DalneTor.Utilities
{
    /// <summary>
    /// One parameter definition held by ParameterStore: a key, the name it is written under, its
    /// type and the value used until one is set or loaded.
    /// </summary>
    public sealed class Parameter
    {
        readonly int _key;
        readonly string _name;
        readonly ParameterType _type;
        readonly object _defaultValue;

        public Parameter(int key, string name, ParameterType type, object defaultValue)
        {
            _key = key;
            _name = name;
            _type = type;
            _defaultValue = defaultValue;
        }

        public int Key { get { return _key; } }
        public string Name { get { return _name; } }
        public ParameterType Type { get { return _type; } }
        public object DefaultValue { get { return _defaultValue; } }
    }
}
