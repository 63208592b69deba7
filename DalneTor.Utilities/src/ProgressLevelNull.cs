using System;

namespace DalneTor.Utilities
{
    /// <summary>
    /// Provides an implementation of IProgressLevel interface that performs no action.
    /// </summary>
    /// <remarks>
    /// The class may be constructed with a parent IProgress that may allow and respond to cancellations,
    /// in which case the AllowCancel and Cancelled properties will operate as is.
    /// Otherwise, AllowCancel will always return false and Cancelled will always return false.
    /// </remarks>
    public sealed class ProgressLevelNull : IProgressLevel 
    {
        /// <summary>
        /// Optional; when null, cancellation is reported as neither allowed nor requested.
        /// </summary>
        readonly IProgress _parent;
        ProgressMode _mode;
        /// <summary>
        /// Value, Text, Maximum and Mode are only stored; nothing is displayed.
        /// </summary>
        int _value = 0;
        string _text = "Loading...";
        int _maximum = 100;

        public ProgressLevelNull() { }

        public ProgressLevelNull(IProgress parent)
        {
            _parent = parent;
        }

        public ProgressMode Mode 
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }

        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public bool AllowCancel
        {
            get { return _parent == null ? false : _parent.AllowCancel; }
        }

        public bool Cancelled
        {
            get { return _parent == null ? false : _parent.Cancelled; }
        }
    }
}
