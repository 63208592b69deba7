namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// A value range.
    /// </summary>
    public sealed class DbValueRange
    {
        /// <summary>
        /// Both bounds are inclusive. The constructors do not check that Lo is at most Hi.
        /// </summary>
        private readonly int _valueLo;
        private readonly int _valueHi;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="value">single value for this range</param>
        public DbValueRange(int value)
        {
            // A single value is the range [value, value].
            _valueLo = value;
            _valueHi = value;
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="valueLo">lower value (inclusive) for this range</param>
        /// <param name="valueHi">high value (inclusive) for this range</param>
        public DbValueRange(int valueLo, int valueHi)
        {
            _valueLo = valueLo;
            _valueHi = valueHi;
        }

        /// <summary>
        /// Gets the lower value (inclusive) for this range.
        /// </summary>
        public int ValueLo
        {
            get { return _valueLo; }
        }

        /// <summary>
        /// Gets the high value (inclusive) for this range.
        /// </summary>
        public int ValueHi
        {
            get { return _valueHi; }
        }

        /// <summary>
        /// Clones this instance by value.
        /// </summary>
        public DbValueRange Clone()
        {
            return new DbValueRange(_valueLo, _valueHi);
        }
    }
}
